/*
 * Creates new projects from the new-app wizard, and example apps from the app store. NewProject
 * shows the two-form wizard and, when it is confirmed, either builds an empty project from the
 * embedded template or hands a layout app to the app store download. Template projects are built
 * by a progress process whose steps run in order: an optional remote create step, loading the
 * template from a temporary file, initializing and saving it, then optional import steps. The
 * shared NewProjectState carries the project and the wizard's choices between these steps.
 * GetUniqueProjectDirectory picks an unused folder for example apps.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.WindowsShell.AppStoreService;
using Zenranix.Modeler.AppStoreIntegration;

namespace Zenranix.Modeler.Main {
    static class ProjectCreator {
        /// <summary>
        /// The app-name form leads to the settings form through NextForm, and the wizard starts on
        /// the first form. The result is read inside the using block, before the form is disposed;
        /// only OK goes on to creation.
        /// </summary>
        internal static void NewProject(ISprintrProject sprintrProject = null, bool forceTeamserver = false) {
            var createAppForm = new CreateAppForm(sprintrProject.Apply(sp => sp.Name, "App"));
            var createAppSettingsForm = new NewProject.CreateAppSettingsForm(createAppForm, sprintrProject, forceTeamserver);
            createAppForm.NextForm = createAppSettingsForm;
            var wizard = new NewProject.CreateAppWizard();
            wizard.SetForm(createAppForm);
            DialogResult dialogResult;
            using (var form = new FormsForm(wizard))
            {
                form.Width = 710;
                dialogResult = form.ShowDialog();
            }

            if (dialogResult == DialogResult.OK) CreateProject(createAppForm, createAppSettingsForm);
        }

        private static void CreateProject(CreateAppForm createAppForm, NewProject.CreateAppSettingsForm createAppSettingsForm)
        {
            // A blank layout builds the project locally from the embedded template; any other
            // layout is downloaded as an app.
            if (createAppForm.BlankLayoutSelected) 
                CreateEmptyProject(createAppForm, createAppSettingsForm);
            else 
                CreateLayoutProject(createAppForm, createAppSettingsForm);
        }

        private static void CreateEmptyProject(CreateAppForm createAppForm, NewProject.CreateAppSettingsForm createAppSettingsForm)
        {
            // A project directory that is not empty, is versioned or cannot be created stops
            // creation; it is checked before the current project closes.
            if (!createAppSettingsForm.ProjectDirFormPart.BeforeCommit()) return;
            // Repeats the layout test, so this method does nothing if it is reached for a
            // non-blank layout.
            if (!createAppForm.BlankLayoutSelected) return;
            // The open project must be closed first; if CloseProject returns false, nothing is
            // created.
            if (!ModelerGui.Instance.CloseProject(false)) return;

            bool isSprintrProject = createAppSettingsForm.ProjectType == ProjectType.Sprintr;
            // Projects of the Sprintr type need a signed-in account; if sign-in does not succeed,
            // creation stops before any step runs.
            if (isSprintrProject && !ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false)) return;

            var state = new NewProjectState(createAppForm.AppName, createAppSettingsForm.ProjectDirectory, createAppSettingsForm.DefaultLanguage, createAppSettingsForm.Configurations);
            // With ForceTeamserver the project is not created remotely but imported from the trunk
            // location of the given project, so ImportLocation is set here and
            // createSprintrProject is passed false below.
            if (createAppSettingsForm.ForceTeamserver) state.ImportLocation = createAppSettingsForm.SprintrProject.Apply(p => p.GetRevLocation(RevLine.Trunk()), null);
            DoCreateAndImportProject(state, isSprintrProject && !createAppSettingsForm.ForceTeamserver, isSprintrProject);
        }

        private static void CreateLayoutProject(CreateAppForm createAppForm, NewProject.CreateAppSettingsForm createAppSettingsForm)
        {
            // The signed-in account's credentials are passed to the app store service; an app id
            // that yields null ends creation without a message.
            var mx = new authentication {username = WindowsModeler.Container.MxID.UserName , password = WindowsModeler.Container.MxID.Password};
            var appStoreDataManager = new AppStoreDataManager(mx, ModelerGui.Instance.AppStoreServiceName, (int)AppType.MyFirstApp);
            var app = appStoreDataManager.GetApp(createAppForm.SelectedAppId);            
            if (app == null) return;

            // The project file is named after the app name entered in the wizard and sits directly
            // in the chosen project directory.
            var mprFile = Path.Combine(createAppSettingsForm.ProjectDirectory, createAppForm.AppName + ".mpr");
            var manager = new AppStoreAccountManager(PluginBase<AppStoreContainer>.Instance, appStoreDataManager);
            
            var info = new HandlerInfo();
            info.Name = app.Name;
            info.DownloadId = app.AppId;
            info.AppId = app.AppId;
            info.Type = AppType.MyFirstApp;
            info.FrameworkVersion = app.FrameworkVersion;
            info.AppFileName = mprFile;
            info.SkipConfirm = true;
            
            // A Sprintr-type project enables team server; NewTeamServer is set unless the wizard
            // forces team server.
            if(createAppSettingsForm.ProjectType == ProjectType.Sprintr) info.EnableTeamServer = true;
            if(!createAppSettingsForm.ForceTeamserver) info.NewTeamServer = true;

            manager.Download(info);
        }

        public static void CreateExampleProject(string appId)
        {
            var mx = new authentication { username = WindowsModeler.Container.MxID.UserName, password = WindowsModeler.Container.MxID.Password };            
            var appStoreDataManager = new AppStoreDataManager(mx, ModelerGui.Instance.AppStoreServiceName, (int)AppType.MyFirstApp);
            var app = appStoreDataManager.GetApp(appId);
            if (app == null) return;

            // Example apps go under the Zenranix folder inside the user's documents folder, in a
            // directory that is not yet used.
            var defaultProjectsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Zenranix");
            string projectDirectory = GetUniqueProjectDirectory(defaultProjectsDir, app.Name);
            var mprFile = Path.Combine(projectDirectory, app.Name + ".mpr");

            var manager = new AppStoreAccountManager(PluginBase<AppStoreContainer>.Instance, appStoreDataManager);

            var info = new HandlerInfo();
            info.Name = app.Name;
            info.DownloadId = app.AppId;
            info.AppId = app.AppId;
            info.Type = AppType.ExampleApp;
            info.FrameworkVersion = app.FrameworkVersion;
            info.AppFileName = mprFile;
            // Team server is enabled unless experimental features are on and NewProjectsLocal is
            // set; with experimental features off, Settings is not read.
            info.EnableTeamServer = !ModelerGui.Instance.IncludeExperimentalFeatures || !ModelerGui.Instance.Settings.NewProjectsLocal;
            info.NewTeamServer = true; //always
            info.SkipConfirm = true;

            manager.Download(info);
        }

        private static void DoCreateAndImportProject(NewProjectState state, bool createSprintrProject, bool importSprintrProject)
        {
            // Steps are added in execution order: the load step is the one that sets
            // state.Project, and the template must be loaded and saved before the import steps use
            // it.
            var process = new Zenranix.Modeler.Utility.Progress.Process("New Project", false);
            
            // first create mpr
            if (createSprintrProject) {
                RevImporter.AddCreateSprintrProjectStep(process, state);
            }

            // then import trunk (to validate mpr file)
            AddLoadNewProjectMprStep(process, state);

            AddSaveNewProjectStep(process, state);

            if (importSprintrProject) {
                RevImporter.AddImportProjectSteps(process, state);
            }
            // When Run returns false, the new project is not opened.
            if(!ProgressUtil.Run(process)) return;

            ModelerGui.Instance.SetProject(state.Project);
            
            // Expands the last user module in the project explorer; a project with no user modules
            // leaves the explorer as it is.
            var lastUserModule = ModelerGui.Instance.Project.UserModules.LastOrDefault();
            if (lastUserModule != null) ModelerGui.Instance.MainForm.ProjectExplorerControl.ExpandNodeOf(lastUserModule);            
        }

        private static void AddLoadNewProjectMprStep(Zenranix.Modeler.Utility.Progress.Process process, NewProjectState state)
        {
            process.AddStep("Load project template", true, info =>
                {
                    info.ReportMessage("Loading project template...");
                    // The embedded template bytes are written to a temp file because the loader
                    // takes a path; the finally block deletes that file whether loading succeeds
                    // or not.
                    var tempFile = Path.GetTempFileName();
                    try {
                        File.WriteAllBytes(tempFile, MainResources.NewProject);
                        var result = Loader30.DoLoad(info, tempFile);
                        state.Project = result.Project;
                        // The loaded project is pointed at the target file path right away, before
                        // the save step uses it.
                        state.Project.FilePath = state.ProjectFilePath;
                    } catch(Exception e) {
                        Dialogs.Error("Opening the project template failed.", e.ToString());
                        info.Cancelled = true;
                    } finally {
                        File.Delete(tempFile);
                    }
                });
        }

        /// <summary>
        /// Called from the save step, after the file-system structure is created and before saving.
        /// Security is set to check nothing with an empty admin password. A fresh GUID gives each
        /// project made from the shared template its own ID. Each chosen configuration is then
        /// applied in list order.
        /// </summary>
        private static void InitNewProject(NewProjectState state) {
            IProject project = state.Project;
            ApplyLanguage(project, state.DefaultLanguage);

            project.Security.SecurityLevel = Projects.Security.SecurityLevel.CheckNothing;
            project.Security.AdminPassword = "";

            project.FilePath = state.ProjectFilePath;
            project.ID = Guid.NewGuid();

            foreach(var config in state.Configurations) {
                config.ApplyToProject(state);
            }
        }

        /// <summary>
        /// Replaces all project languages with the chosen one and makes it the default. For any
        /// code other than en_US and nl_NL, English texts are copied into the new language; e.g.
        /// for de_DE, each text with an en_US translation and no de_DE one gets the English text.
        /// </summary>
        private static void ApplyLanguage(IProject project, Language language) {
            Settings.IProjectSettings settings = project.Settings;
            settings.ClearLanguages();
            settings.AddLanguage(new Language(settings, language.Code, language.Description));
            settings.DefaultLanguageCode = language.Code;
            if(language.Code != "en_US" && language.Code != "nl_NL") {
                CopyLanguage(project, "en_US", language.Code);
            }
        }

        private static void CopyLanguage(IProject project, string srcLanguageCode, string dstLanguageCode) {
            foreach(var occurrence in project.CollectTexts(false).Occurrences) {
                var text = occurrence.Text;
                // DO NOT CHECK WHETHER TRANSLATION IS EMPTY TO PRESERVE HISTORICAL BEHAVIOR
                var srcTranslation = text.FindTranslation(srcLanguageCode);
                var dstTranslation = text.FindTranslation(dstLanguageCode);
                // Only missing translations are filled: an existing destination translation is
                // kept, and texts without a source translation are skipped.
                if(srcTranslation != null && dstTranslation == null)
                {
                    text.Set(dstLanguageCode, srcTranslation.Text);
                }
            }
        }

        private static void AddSaveNewProjectStep(Zenranix.Modeler.Utility.Progress.Process process, NewProjectState state) {
            process.AddStep("Save new project", true, info => {
                info.ReportMessage("Saving new project...");

                // Creating a directory that already exists does nothing, so an existing empty
                // directory chosen in the wizard is reused.
                Directory.CreateDirectory(state.ProjectDirectory);
                PluginBase<FileSystemPluginRegistry>.Instance.CreateFileSystemStructure(state.Project);
                InitNewProject(state);
                Result result = Saver.DoSave(state.Project, state.ProjectFilePath, info);
                // A failed result shows its exception; any unsuccessful result, with or without a
                // dialog, cancels the step before the lock is taken.
                if (result.Failed) Dialogs.Error("An error occurred while saving the new project: " + result.Exception.Message, result.Exception.ToString());
                if (!result.Successful)
                {
                    info.Cancelled = true;
                    return;
                }
                // The project file is locked only after a successful save.
                FileLocker.AcquireLock(state.ProjectFilePath);
            });
        }

        /// <summary>
        /// Returns the first candidate that does not exist or is empty, trying name, name_2, name_3
        /// and so on. Example: if "Shop" holds files and "Shop_2" is missing, "Shop_2" is returned.
        /// A null or empty name is replaced by "Project".
        /// </summary>
        public static string GetUniqueProjectDirectory(string defaultProjectsDir, string projectName)
        {
            var baseProjectName = String.IsNullOrEmpty(projectName) ? "Project" : projectName;
            var projectDir = Path.Combine(defaultProjectsDir, baseProjectName);
            int nextNum = 2;
            while (Directory.Exists(projectDir) && Directory.GetFileSystemEntries(projectDir).Length != 0)
            {
                projectDir = Path.Combine(defaultProjectsDir, baseProjectName + "_" + (nextNum++));
            }
            return projectDir;
        }
    }
}
