/*
 * Creates new apps either from a chosen template or straight from an App Store app. NewProject
 * first turns away App Store templates made with a newer Modeler, offering the download page
 * instead; otherwise it asks for app settings and branches. A blank template goes to the
 * empty-project creator, after closing the open project and signing in when Team Server is chosen.
 * Any other template is fetched from the production App Store, downloaded as a package and
 * imported. CreateAppStoreProject skips the dialog and derives name, directory and Team Server
 * choice from global settings. The dialog-based paths hook ProjectCreated to apply the chosen
 * language and build the file-system structure.
 */
using System;
using System.IO;
using System.Linq;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Packages;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Collections;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsGui.ProjectManagement;

namespace Zenranix.Modeler.WindowsGui {
    [Service]
    internal class ProjectCreatorUI : IProjectCreatorUI {
        private readonly IEmptyProjectCreator emptyProjectCreator;
        private readonly IProjectPackageImporter packageImporter;
        private readonly ISignInManager signInManager;
        private readonly IAppStoreDataManagerFactory appStoreDataManagerFactory;
        private readonly IModelerVersionProvider modelerVersionProvider;

        public ProjectCreatorUI([NotNull] IEmptyProjectCreator emptyProjectCreator, [NotNull] IProjectPackageImporter packageImporter, [NotNull] ISignInManager signInManager, [NotNull] IAppStoreDataManagerFactory appStoreDataManagerFactory, [NotNull] IModelerVersionProvider modelerVersionProvider) {
            if (emptyProjectCreator == null) {
                throw new ArgumentNullException("emptyProjectCreator");
            }
            if (packageImporter == null) {
                throw new ArgumentNullException("packageImporter");
            }
            if (signInManager == null) {
                throw new ArgumentNullException("signInManager");
            }
            if (appStoreDataManagerFactory == null) {
                throw new ArgumentNullException("appStoreDataManagerFactory");
            }
            if (modelerVersionProvider == null) {
                throw new ArgumentNullException("modelerVersionProvider");
            }
            this.emptyProjectCreator = emptyProjectCreator;
            this.packageImporter = packageImporter;
            this.signInManager = signInManager;
            this.appStoreDataManagerFactory = appStoreDataManagerFactory;
            this.modelerVersionProvider = modelerVersionProvider;
        }

        public void NewProject(AppTemplate template) {
            // Runs before the settings dialog so the user is not asked for settings that cannot be
            // used; the && keeps blank templates away from AppZenranixVersion, which would throw
            // for them.
            if (template.IsAppStoreTemplate && modelerVersionProvider.IsTooNew(template.AppZenranixVersion)) {
                ShowDownloadLatestModelerDialog(template);
                return;
            }

            // "App" is the initial app name, from which the dialog derives its first suggested
            // project name.
            var appSettingsDialog = new AppSettingsDialog("App");
            if (appSettingsDialog.ShowDialog()) {
                CreateProject(template, appSettingsDialog.AppSettings);
            }
        }

        private void ShowDownloadLatestModelerDialog(AppTemplate template) {
            string templateTypeName = template.TemplateTypeName;
            Dialogs.Info(
                string.Format("This {0} was created with version {1} of the Modeler, ", templateTypeName, template.AppZenranixVersion) +
                string.Format("which is newer than the Modeler version you are currently using.{0}{1}", Environment.NewLine, Environment.NewLine) +
                string.Format("If you want to create a new app using this {0}, ", templateTypeName) +
                "we recommend that you download the latest Modeler version.",

                "Download the latest Modeler",
                OpenLatestModelerDownloadPage
            );
        }

        private void OpenLatestModelerDownloadPage() {
            // Keeps the scheme and host of the production App Store location and replaces only the
            // path with /link/modeler.
            var builder = new UriBuilder(appStoreDataManagerFactory.Create(AppStoreVersion.Prod).AppStoreLocation) { Path = "/link/modeler" };
            BrowserUtil.OpenUrlWithModelerQuery(builder.Uri.ToString());
        }

        private void CreateProject(AppTemplate template, AppSettings settings) {
            if (template.IsBlankTemplate) {
                CreateEmptyProject(settings);
            } else {
                CreateLayoutProject(template.AppId, settings);
            }
        }

        private void CreateEmptyProject(AppSettings settings) {
            // Stops if the open project is not closed; nothing has been created yet.
            if (!ModelerGui.Instance.CloseProject()) {
                return;
            }
            // Team Server projects need a signed-in user, so a failed sign-in aborts before any
            // creation starts.
            if (settings.IsSprintrProject && !signInManager.SignIn()) {
                return;
            }
            Main.CreateProjectConfig config = CreateCreateProjectConfig(settings);
            // The handler resets security and applies the chosen language to the created project.
            config.ProjectCreated += (project, sprintrProject) => InitNewProject(project, settings.DefaultLanguage);
            var processRunner = new ProcessRunner(new Process("Create New App"));
            // On false there is no new project to show, so the explorer step below is skipped.
            if (!emptyProjectCreator.CreateEmptyProject(config, processRunner)) {
                return;
            }

            // Expands the explorer on the last user module, if there is one; the cast requires the
            // GUI instance to be a ModelerCore.
            IModule lastModule = ((ModelerCore) ModelerGui.Instance).Project.UserModules.LastOrDefault();
            if (lastModule != null) {
                ModelerGui.Instance.MainForm.ProjectExplorerControl.ExpandNodeOf(lastModule);
            }
        }

        private static Main.CreateProjectConfig CreateCreateProjectConfig(AppSettings settings) {
            // Local projects pass null instead of Team Server info.
            CreateSprintrProjectInfo sprintrProjectInfo = settings.IsSprintrProject ? new CreateSprintrProjectInfo(settings.AppName) : null;
            return new Main.CreateProjectConfig(settings.AppName, settings.ProjectDirectory, sprintrProjectInfo);
        }

        private static void InitNewProject(IProject project, Language language) {
            // Applied only to blank projects: security checks are disabled and the admin password
            // becomes empty.
            project.Security.SecurityLevel = SecurityLevel.CheckDisabled;
            project.Security.AdminPassword = "";
            InitProject(project, language);
        }

        private static void InitProject(IProject project, Language language) {
            ApplyLanguage(project, language);
            // Shared by both dialog-based paths: language first, then the file-system structure.
            PluginBase<FileSystemPluginRegistry>.Instance.CreateFileSystemStructure(project);
        }

        private void CreateLayoutProject(string appId, AppSettings settings) {
            string packageFilePath = GetAppFromAppStore(appId).Apply(GetPackageFromAppStore);
            // A null path ends creation without importing; a failed lookup has already been
            // reported to the user.
            if (packageFilePath == null) {
                return;
            }

            Main.CreateProjectConfig config = CreateCreateProjectConfig(settings);
            config.ProjectCreated += (project, sprintrProject) => InitProject(project, settings.DefaultLanguage);
            packageImporter.ImportProject(packageFilePath, config, "Create New App", true);
        }

        /// <summary>
        /// Creates a project from an App Store app without the settings dialog; returns silently
        /// once the lookup or download yields null.
        /// </summary>
        public void CreateAppStoreProject(string appId) {
            MxApp app = GetAppFromAppStore(appId);
            if (app == null) {
                return;
            }

            string packageFilePath = GetPackageFromAppStore(app);
            if (packageFilePath == null) {
                return;
            }

            // Team Server unless experimental features are on and new projects are set to be
            // local, the same rule the settings dialog uses for its initial choice.
            bool isSprintrProject = !ModelerGui.Instance.IncludeExperimentalFeatures || !ModelerGui.Instance.Settings.NewProjectsLocal;
            CreateSprintrProjectInfo sprintrProjectInfo = isSprintrProject ? new CreateSprintrProjectInfo(app.Name) : null;
            // Team Server projects get a -main suffix: app "Shop" gives "Shop-main", a local one
            // stays "Shop".
            string projectName = string.Format("{0}{1}", app.Name, isSprintrProject ? "-main" : "");
            string projectDir = ProjectDirectoryFormPart.GetUniqueProjectDirectory(ModelerGui.Instance.Settings.DefaultProjectsDirectory, projectName);
            Main.CreateProjectConfig config = new Main.CreateProjectConfig(app.Name, projectDir, sprintrProjectInfo);
            packageImporter.ImportProject(packageFilePath, config, "Create App From App Store", true);
        }

        private MxApp GetAppFromAppStore(string appId) {
            try {
                // Fetches the app while showing a progress message; a null result means no app has
                // this ID, which is reported to the user.
                MxApp app = ProgressUtil.Do("Connecting to App Store...", () => GetDataManager().GetApp(appId));
                if (app == null) {
                    Dialogs.Info("Could not find App Store app.", string.Format("App ID: {0}", appId));
                }
                return app;
            } catch (Exception ex) {
                Dialogs.Info("An error occurred while connecting to the App Store.", ex.ToString());
                return null;
            }
        }

        private string GetPackageFromAppStore(MxAppOverview app) {
            return new AppStoreDownloader(PluginBase<AppStoreAppImporter>.Instance, GetDataManager()).DownloadToFile(app.AppId, app.Name);
        }

        /// <summary>
        /// Every App Store call in this class goes to the production store.
        /// </summary>
        private AppStoreDataManager GetDataManager() {
            return appStoreDataManagerFactory.Create(AppStoreVersion.Prod);
        }

        private static void ApplyLanguage(IProject project, Language language) {
            ILanguageSettings languageSettings = project.Settings.LanguageSettings;
            // Replaces the whole language list with just the chosen language, added as a new
            // Language bound to this project's language settings, and makes it the default.
            languageSettings.Languages.Clear();
            languageSettings.Languages.Add(new Language(languageSettings, language.Code, language.Description));
            languageSettings.DefaultLanguageCode = language.Code;

            const string englishLanguageCode = "en_US";
            const string dutchLanguageCode = "nl_NL";
            // en_US and nl_NL need no copied translations.
            if (language.Code == englishLanguageCode || language.Code == dutchLanguageCode) {
                return;
            }

            // Some components work with English and Dutch texts, so copy en_US translations for all other languages.
            CopyLanguage(project, englishLanguageCode, language.Code);
        }

        private static void CopyLanguage(IProject project, string srcLanguageCode, string dstLanguageCode) {
            DefaultList<TextOccurrence> textOccurrences = ProjectUtil.CollectTexts(project, false).Occurrences;
            foreach (TextOccurrence occurrence in textOccurrences) {
                Texts.Text text = occurrence.Text;
                Translation srcTranslation = text.FindTranslation(srcLanguageCode);
                Translation dstTranslation = text.FindTranslation(dstLanguageCode);

                // Only fills gaps: an existing target translation is never overwritten, and texts
                // without an en_US translation are left as they are.
                if (srcTranslation != null && dstTranslation == null) {
                    text.Set(dstLanguageCode, srcTranslation.Text);
                }
            }
        }
    }
}
