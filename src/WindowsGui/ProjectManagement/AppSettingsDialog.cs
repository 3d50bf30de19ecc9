/*
 * Form spec for the dialog that gathers app name, default language, Team Server choice and disk
 * location, handed back as an AppSettings snapshot. Controls bind through Get/Set lambdas to
 * private fields. Changing the name or the Team Server choice recomputes the suggested project
 * name passed to the directory part. OK first lets the directory part commit and only then runs
 * the base handling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UIFramework.Specs;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.WindowsGui.ProjectManagement {
    internal class AppSettingsDialog : DefaultFormSpec {
        /// <summary>
        /// Owns the disk-location controls and the chosen directory; it receives the suggested name
        /// from UpdateSuggestedProjectName.
        /// </summary>
        private readonly ProjectDirectoryFormPart projectDirFormPart;

        private string appName;
        private ProjectType projectType;
        private Language defaultLanguage;

        public AppSettingsDialog(string appName) {
            projectDirFormPart = new ProjectDirectoryFormPart("");
            this.appName = appName;
            // Defaults to Team Server unless experimental features are on and settings ask for
            // local new projects.
            projectType = ModelerGui.Instance.IncludeExperimentalFeatures && ModelerGui.Instance.Settings.NewProjectsLocal ? ProjectType.LocalProject : ProjectType.SprintrProject;
            defaultLanguage = Language.FromCode("en_US");
            // Seeds the suggestion before the form is shown, e.g. "App-main" for the initial "App"
            // with Team Server.
            UpdateSuggestedProjectName();
        }

        public override string Title { get { return ""; } }
        public override int Width { get { return 710; } }
        public override string HelpPageName { get { return "App+Settings+Dialog"; } }

        /// <summary>
        /// Builds a fresh snapshot on each read from the current fields and the directory part.
        /// </summary>
        public AppSettings AppSettings {
            get {
                return new AppSettings {
                    AppName = appName,
                    IsSprintrProject = projectType == ProjectType.SprintrProject,
                    ProjectDirectory = projectDirFormPart.ProjectDirectory,
                    DefaultLanguage = defaultLanguage
                };
            }
        }

        public override IEnumerable<FormButtonSpec> GetButtons(IUIFrameworkForm form) {
            yield return new OkButton("Create app", true, false, true);
            yield return new CancelButton();
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm) {
            AddBanner(grp, "App Settings");

            // Every edit stores the name and refreshes the suggested directory name; validation
            // rejects empty names and names that are not valid file names.
            grp.AddGroupBox("Name").AddTextBox("App name").Get(() => appName).Set(v => {
                appName = v;
                UpdateSuggestedProjectName();
            }).Validate(ValidateProjectName);

            GroupBoxSpec languageCountryGroup = grp.AddGroupBox("Language");
            // The combo lists only the predefined languages; a null selection is an error.
            languageCountryGroup.AddComboBox("Default language", Language.PredefinedLanguages, l => l.Description).Get(() => defaultLanguage).Set(v => defaultLanguage = v).Validate(() => {
                if (defaultLanguage == null) {
                    return new Validation(ValidationType.Error, "No default language selected.");
                }
                return null;
            });
            languageCountryGroup.AddLabel("The default language is the language of the end-user interface. You can always add other languages later on.").IndentControlMargin();

            GroupBoxSpec teamServerGroup = grp.AddGroupBox("Team Server");
            // Yes maps to a Team Server project, No to a local one; toggling adds or drops the
            // -main suffix of the suggested name.
            teamServerGroup.AddRadioButtonsBool("Enable Team Server", "Yes", "No").Get(() => projectType == ProjectType.SprintrProject).Set(v => {
                projectType = v ? ProjectType.SprintrProject : ProjectType.LocalProject;
                UpdateSuggestedProjectName();
            });
            teamServerGroup.AddLabel("Team Server projects offer version control and collaboration.").IndentControlMargin();
            teamServerGroup.AddLinkLabel("Frequently asked questions about the Team Server", () => HelpUtil.OpenHelpPage("Team+Server+FAQ")).IndentControlMargin();

            GroupBoxSpec diskLocationGroup = grp.AddGroupBox("Disk location");
            projectDirFormPart.CollectControls(diskLocationGroup);
        }

        private void AddBanner(IGroup grp, string text) {
            // A blue full-width panel with 18-point white text as the dialog heading.
            grp.AddPanel().Padding(4)
                .Margin(0, 0, 12, 0)
                .BackColor(Color.FromArgb(0, 121, 195))
                .BorderWidth(0)
                .AddLabel(text).FontSize(18).TextColor(Color.White);
        }

        private void UpdateSuggestedProjectName() {
            // Blank or whitespace-only names fall back to "App"; names are trimmed, so " Shop "
            // with Team Server suggests "Shop-main".
            string suggestedProjectName = appName.Trim() == "" ? "App" : appName.Trim();
            if (projectType == ProjectType.SprintrProject) {
                suggestedProjectName += "-main";
            }
            projectDirFormPart.SetSuggestedProjectName(suggestedProjectName);
        }

        private Validation ValidateProjectName() {
            if (appName.Trim() == string.Empty) {
                return new Validation(ValidationType.Error, "The app name cannot be empty.");
            }
            // Checks the trimmed name as a file name and separately rejects any semicolon.
            if (!FileSystemUtil.IsValidFileName(appName.Trim()) || appName.Contains(";")) {
                return new Validation(ValidationType.Error, "The app name is not a valid file name.");
            }
            return null;
        }

        public override bool OnOKPressed() {
            // If the directory part refuses to commit, the dialog stays open.
            if (!projectDirFormPart.BeforeCommit()) {
                return false;
            }
            return base.OnOKPressed();
        }
    }
}
