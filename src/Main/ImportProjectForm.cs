/*
 * Collects the settings for importing a project package or downloading an App Store project, and
 * decides whether the import may go ahead. The constructor seeds defaults from the suggested name
 * and the download flag. ShowDialog hosts this object in a FormsForm, and CollectControls builds
 * the Common and Team Server group boxes, which are bound to the fields here through Get/Set
 * lambdas. Once the dialog appears, OnShown may preselect an existing Team Server project, and
 * BeforeCommit gates the OK result. After OK, callers read ProjectDirectory, UploadToTeamServer,
 * CreateNewSprintrProject, ProjectName and ImportLocation.
 */
using System;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Main
{
    public class ImportProjectForm : FormObject
    {
        /// <summary>
        /// Fixed for the dialog's lifetime; it picks the title and allows the single-project
        /// preselection in OnShown.
        /// </summary>
        private readonly bool isDownloadFromAppStore;
        private readonly ProjectDirectoryFormPart projectDirFormPart;
        private bool uploadToTeamServer;

        public ImportProjectForm(string suggestedProjectName, bool isDownloadFromAppStore)
        {
            this.isDownloadFromAppStore = isDownloadFromAppStore;
            // Team Server starts on for App Store downloads and off for package imports.
            uploadToTeamServer = isDownloadFromAppStore;
            projectDirFormPart = new ProjectDirectoryFormPart(suggestedProjectName);
            CreateNewSprintrProject = true;
            ProjectName = suggestedProjectName;
        }

        public bool UploadToTeamServer
        {
            get { return uploadToTeamServer; }
            set { uploadToTeamServer = value; }
        }

        public string ProjectDirectory
        {
            get { return projectDirFormPart.ProjectDirectory; }
            set { projectDirFormPart.ProjectDirectory = value; }
        }

        public bool CreateNewSprintrProject { get; set; }

        /// <summary>
        /// Stays null until OnShown preselects a project or the user picks one in the choice
        /// control; ImportLocation depends on it.
        /// </summary>
        public ISprintrProject existingSprintrProject;
        public string ProjectName { get; private set; }

        public IRevLocation ImportLocation
        {
            get
            {
                // Yields the trunk revision location of the chosen project, with null passed as
                // the result to use when no project is set.
                return existingSprintrProject.Apply(p => p.GetRevLocation(RevLine.Trunk()), null);
            }
        }

        /// <summary>Returns whether the dialog was closed with OK.</summary>
        public bool ShowDialog()
        {
            string title = isDownloadFromAppStore ? "Download App Store Project": "Import Project Package";
            using (FormsForm form = new FormsForm(title, this, new PropertiesFormConfig { ShownAction = OnShown }))
                return form.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        private void OnShown()
        {
            ReadOnlyList<ISprintrProject> projects = ModelerGui.Instance.SprintrConnector.Projects;
            // Preselection runs only for App Store downloads with exactly one Team Server project
            // whose trunk remote directory reports empty; a failed check (Successful false) leaves
            // the defaults as they were.
            if (isDownloadFromAppStore && projects.Count == 1)
            {
                Result<bool> empty = projects[0].GetRevLocation(RevLine.Trunk()).GetRemoteDirectoryEmpty();
                if (empty.Successful && empty.Value)
                {
                    CreateNewSprintrProject = false;
                    existingSprintrProject = projects[0];
                    // Raised only after both fields have changed, so the form sees the switch to
                    // an existing repository and the chosen project together.
                    RaiseControlValuesChanged();
                }
            }
        }

        private void UpdateSuggestedProjectName()
        {
            string name = CreateNewSprintrProject ? ProjectName : this.existingSprintrProject.Apply(p => p.Name, "");
            // Example: ProjectName " Shop " with upload on gives "Shop-main"; a blank name gives
            // "Project", or "Project-main" with upload on.
            var suggestedProjectName = name.Trim() == "" ? "Project" : name.Trim();
            if (uploadToTeamServer)
                suggestedProjectName += "-main";
            projectDirFormPart.SetSuggestedProjectName(suggestedProjectName);
        }

        public override void CollectControls(Zenranix.Modeler.Utility.Forms.FormSpec form)
        {
            // Refreshes the directory part's suggested name from the current name, project choice
            // and upload flag before its controls are collected.
            UpdateSuggestedProjectName();

            GroupBoxSpec groupBox = form.AddGroupBox("Common");
            projectDirFormPart.CollectControls(groupBox);
            CollectTeamServerControls(form);
        }

        private void CollectTeamServerControls(FormSpec form)
        {
            GroupBoxSpec groupBox = form.AddGroupBox("Team Server");

            groupBox.AddRadioButtonsBool("Enable Team Server", "Yes", "No")
                .Get(() => uploadToTeamServer).Set(v => uploadToTeamServer = v);
            groupBox.AddRadioButtonsBool("Upload to", "New repository", "Existing repository")
                .Get(() => CreateNewSprintrProject).Set(v => CreateNewSprintrProject = v).Editable(uploadToTeamServer);

            // The branch is chosen when the controls are collected, so only the project-name box
            // or the project chooser exists, matching CreateNewSprintrProject at that moment; both
            // are read-only while Team Server is off.
            if (CreateNewSprintrProject)
            {
                groupBox.AddTextBox("Project name").Get(() => ProjectName).Set(v => ProjectName = v).Editable(uploadToTeamServer)
                    .Validate(() => (ProjectName.Trim() == "") ? Validation.BlockingError("The project name cannot be empty.") : null);
            }
            else
            {
                groupBox.AddChoiceControl("Team Server project", ModelerGui.Instance.SprintrConnector.Projects, (ISprintrProject sp) => sp.Name,
                    new ComboBoxAndButtonEditController<ISprintrProject>("Refresh", () => ModelerGui.Instance.SprintrConnector.RefreshProjects(true)))
                    .Get(()=> existingSprintrProject).Set(v => existingSprintrProject = v).Editable(uploadToTeamServer)
                    .Validate(() => (existingSprintrProject == null) ? new Validation(ValidationType.BlockingError, "Please select a Team Server project.") : null);
            }
            groupBox.AddLinkLabel("Frequently asked questions about the Team Server", () => HelpUtil.OpenHelpPage("Team+Server+FAQ")).IndentControlMargin();
        }

        public override bool BeforeCommit()
        {
            // Returns false, which blocks the OK result, on the first failing check: the directory
            // part, then sign-in, then for an existing repository a non-empty remote trunk
            // directory. With Team Server off, only the directory part is checked.
            if (!projectDirFormPart.BeforeCommit())
                return false;
            if (uploadToTeamServer)
            {
                if (!ModelerGui.Instance.MxIDConnector.IsUserSignedIn)
                    return false;
                if (!CreateNewSprintrProject && !ImportLocation.CheckRemoteDirectoryEmpty())
                    return false;
            }
            return true;
        }
    }
}
