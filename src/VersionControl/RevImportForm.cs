/*
 * Dialog model for uploading the open project to the Team Server. The user either creates a new
 * repository, which defaults to the current project's name, or picks an existing project from the
 * connector's list. Validation blocks an empty name or a missing selection. Before commit, an
 * existing target must have an empty remote directory. After OK, the caller reads
 * CreateNewSprintrProject, ProjectName and ImportLocation to build the upload steps.
 */
using System;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.VersionControl
{
    public class RevImportForm : FormObject
    {
        /// <summary>
        /// Set only through the combo box in existing-repository mode; it stays null while
        /// uploading to a new repository.
        /// </summary>
        private ISprintrProject existingSprintrProject;

        public RevImportForm()
        {
            CreateNewSprintrProject = true;
            ProjectName = ModelerGui.Instance.Project.Name;
            existingSprintrProject = null;
        }

        public bool CreateNewSprintrProject { get; private set; }
        public string ProjectName { get; private set; }

        public IRevLocation ImportLocation
        {
            // Resolves to the trunk line of the selected existing project.
            get { return existingSprintrProject.Apply(p => p.GetRevLocation(RevLine.Trunk())); }
        }

        public bool ShowDialog()
        {
            var formConfig = new PropertiesFormConfig { HelpPageName = "Upload+To+Team+Server+Dialog" };
            using (var dialog = new FormsForm("Upload Project to Team Server", this, formConfig) { Width = 600 })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        public override void CollectControls(FormSpec form)
        {
            var group = form.AddGroupBox("Team Server");

            var mode = group
                .AddRadioButtonsBool("Upload to", 
                                     "New repository", "Existing repository")
                .Get(() => CreateNewSprintrProject)
                .Set(v => CreateNewSprintrProject = v);

            // Only one of the two inputs is added, chosen by the mode value at the time the
            // controls are collected.
            if (CreateNewSprintrProject)
            {
                group.AddTextBox("Project name")
                    .Get(() => ProjectName)
                    .Set(v => ProjectName = v)
                    .Validate(() => ProjectName.Trim() == ""
                        ? Validation.BlockingError("The project name cannot be empty.")
                        : null);
            }
            else
            {
                group.AddChoiceControl<ISprintrProject>("Team Server project",
                        ModelerGui.Instance.SprintrConnector.Projects, sp => sp.Name,
                        new ComboBoxAndButtonEditController<ISprintrProject>("Refresh", () => ModelerGui.Instance.SprintrConnector.RefreshProjects(true)))
                    .Get(() => existingSprintrProject)
                    .Set(v => existingSprintrProject = v)
                    .Validate(() =>
                        existingSprintrProject == null
                        ? new Validation(ValidationType.BlockingError, "Please select a Team Server project.")
                        : null);
            }
            
            group.AddLinkLabel("Frequently asked questions about the Team Server", () => HelpUtil.OpenHelpPage("Team+Server+FAQ")).IndentControlMargin();
        }

        public override bool BeforeCommit()
        {
            // A new repository skips the remote check. An existing one must pass
            // CheckRemoteDirectoryEmpty, which shows a progress dialog and tells the user when the
            // directory is not empty.
            return CreateNewSprintrProject
                || ImportLocation.CheckRemoteDirectoryEmpty();
        }
    }
}
