/*
 * Uploads an unversioned project to the Team Server. Import runs the guards: documents saved, user
 * signed in, project not already versioned in any way, and errors accepted by the user. It then
 * shows RevImportForm and builds a Process whose steps run in the order they are added: optionally
 * create the Team Server project, import the directory, then the silent first-commit steps from
 * RevCommitter. The shared ImportState carries the project, name, created project and import
 * location between steps. Any step can stop the run by setting info.Cancelled.
 */
using System;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.VersionControl
{
    public static class RevImporter
    {
        public static void Import()
        {
            if (!ModelerGui.Instance.CheckAllDocumentsSaved())
                return;

            if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false))
                return;

            var project = ModelerGui.Instance.Project;

            // Check for existing project
            if (project.IsVersioned)
            {
                Dialogs.Info("This already is a Team Server project.");
                return;
            }

            // Team Server projects were ruled out above, so this catches a working copy of some
            // other SVN repository.
            if (SvnUtil.IsVersioned(project.FilePath))
            {
                Dialogs.Info("This project is already under version control but is not a Team Server project. If you would like to upload it to the Team Server, first make an unversioned export of the project using TortoiseSVN and upload that instead.");
                return;
            }

            // Check errors
            var hasErrors = true;
            // hasErrors starts true, so if the background check does not finish and assign it, the
            // project is treated as having errors and the user is asked.
            Dialogs.ProgressDo("Checking for errors...", () => hasErrors = ModelerGui.Instance.MainForm.ErrorListControl.HasErrorsBackground());
            if (hasErrors && !Dialogs.AskWarning("The project contains errors. Do you still want to upload it?"))
                return;

            // Show form
            var form = new RevImportForm();
            if (!form.ShowDialog())
                return;

            // Add import actions to process
            var process = new Process("Upload Project to Team Server", false);
            var state = AddImportSteps(process, project,
                form.CreateNewSprintrProject, form.ProjectName, form.ImportLocation);

            if (!ProgressUtil.Run(process))
                return;

            // After a successful upload the project is reopened from the same file path.
            new ProjectOpener().OpenProject(project.FilePath, false);
            Dialogs.Info("The project has successfully been uploaded to the " + state.ImportLocation.Caption);
        }

        /// <summary>
        /// Returns the state the steps share. For a new project it holds only the name and project
        /// until the create step runs. For an existing one the import location is filled in at
        /// once.
        /// </summary>
        public static ImportState AddImportSteps(Process process, IProject project,
            bool createNewTeamServerProject, string projectNameIfNew, IRevLocation importLocationIfExisting)
        {
            ImportState state;

            if (createNewTeamServerProject)
            {
                state = new ImportState(projectNameIfNew) { Project = project };
                AddCreateSprintrProjectStep(process, state);
            }
            else
            {
                state = new ImportState { Project = project, ImportLocation = importLocationIfExisting };
            }

            AddImportProjectSteps(process, state);

            return state;
        }

        // Creates a new Team Server project
        public static void AddCreateSprintrProjectStep(Process process, ImportState state)
        {
            // Any failure sets Cancelled, which stops the later import and commit steps.
            process.AddStep("Create Team Server project", false, info =>
            {
                info.ReportMessage("Creating Team Server project...");

                try
                {
                    var sprintrProject = ModelerGui.Instance.SprintrConnector.CreateProject(state.ProjectName, "This project was created by the Zenranix Business Modeler.");

                    // The created project is stored on the shared state before the later steps
                    // read it, then registered with the connector.
                    state.SprintrProject = sprintrProject; 
                    ModelerGui.Instance.SprintrConnector.AddProject(state.SprintrProject);
                }
                catch (Sprintr.NoSprintrAccountException)
                {
                    HandleNoSprintrAccount(info);
                }
                catch (Exception ex)
                {
                    HandleMiscError(info, ex);
                }
            });
        }

        private static void HandleNoSprintrAccount(IProgressInfo info)
        {
            // The user is sent to sign up in the browser only on SignUp. The step is cancelled
            // either way, because no project was created.
            var answer = Dialogs.AskInfo("You are trying to create a Team Server project, but it appears that you do not have a Zenranix account. Do you wish to sign up now?", SignUpAnswer.SignUp);
            if (answer == SignUpAnswer.SignUp)
                BrowserUtil.OpenUrlWithModelerQuery("https://portal.example/");
            info.Cancelled = true;
        }

        private static void HandleMiscError(IProgressInfo info, Exception exception)
        {
            Dialogs.Error("Unable to create a Team Server project.\r\n\r\nError message: " + exception.Message);
            info.Cancelled = true;
        }

        // Imports files to the Team Server project and does the first commit
        public static void AddImportProjectSteps(Process process, ImportState state)
        {
            // If the SVN import fails the step cancels, so the property and commit steps do not
            // run.
            process.AddStep("Add project directory", false, info =>
                {
                    info.ReportMessage("Adding project directory...");
                    if (!SvnUtil.ImportDirectory(state.Project.ProjectDir, state.ImportLocation.Url, "Add project directory."))
                    {
                        info.Cancelled = true;
                        return;
                    }

                    if (RevLocationUtil.IsSprintrProject(state.ImportLocation))
                    {
                        // SVN is used directly to set the property because we're not using the standard commit mechanism.
                        SvnUtil.ClientDo(c => c.SetProperty(state.Project.ProjectDir, "mx:sprintr-project-id", RevLocationUtil.GetSprintrProject(state.ImportLocation).ProjectID));
                    }
                });

            RevCommitter.AddSilentCommitSteps(process, state);
        }

        private enum SignUpAnswer
        {
            /// <summary>
            /// The Description attribute gives the SignUp value the text "Sign up".
            /// </summary>
            [System.ComponentModel.Description("Sign up")]
            SignUp,
            Cancel
        }
    }
}
