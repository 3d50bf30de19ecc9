/*
 * Shows a dialog that lists the branch lines of a remote project with their last commit time, and
 * lets the user create or delete them. ShowDialog first makes sure the user is signed in and fills
 * the project list if it is empty. It then takes the project from the given project's location and
 * loads that project's branch lines before the form opens. The branches list is shared state.
 * RetrieveProjectInfo replaces it whenever the selected project changes, DeleteBranch removes a
 * row only after the remote delete succeeds, and CreateBranch appends a row after a successful
 * branch operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.VersionControl.Branches
{
    internal class BranchManagerForm : DefaultFormSpec
    {
        /// <summary>
        /// The selected remote project, which is null until one is chosen; grid editability,
        /// DeleteBranch and CreateBranch all depend on it.
        /// </summary>
        private ISprintrProject sprintrProject;
        /// <summary>
        /// Rows of the grid; RetrieveProjectInfo replaces this list, and DeleteBranch and
        /// CreateBranch edit it in place.
        /// </summary>
        private List<RevLineWithDate> branches;

        private BranchManagerForm(ISprintrProject sprintrProject)
        {
            this.sprintrProject = sprintrProject;
        }

        public static void ShowDialog(IProject project)
        {
            // Nothing is shown when sign-in cannot be ensured.
            if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false)) return;

            // The project list is refreshed only when it is empty, so the combo box has choices
            // without a refresh on every opening.
            if (!ModelerGui.Sprintr.Projects.Any()) ModelerGui.Sprintr.RefreshProjects(true);

            // With no project or no location, the form opens with no selection and the user must
            // pick a project.
            var sprintrProject = project != null && project.RevLocation != null
                                     ? project.RevLocation.GetSprintrProject()
                                     : null;
            var form = new BranchManagerForm(sprintrProject);
            // Branch lines are loaded before the dialog opens, so the grid starts filled for the
            // preselected project.
            if (sprintrProject != null) form.RetrieveProjectInfo();
            form.ShowDialog();
        }

        public override string Title
        {
            get { return "Branch Line Manager"; }
        }

        public override string HelpPageName
        {
            get { return "Branch+Manager+Dialog"; }
        }

        public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
        {
            yield return new CancelButton("Close");
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            var infoGroup = grp.AddGroupBox("Information");
            infoGroup.AddLabel("A branch line is a copy of your project at a certain point in time that you can modify independently of the main line. For example, you can create a branch line of the project as it is running in production. You can apply fixes to this branch line without interfering with the main line where you are developing new functionality.");

            var sourceGroup = grp.AddGroupBox("Source");
            // Choosing a project goes through SetSprintrProject, which reloads the branch lines;
            // the Refresh button reloads the project list itself.
            sourceGroup.AddChoiceControl("Team Server project", ModelerGui.Sprintr.Projects, sp => sp.Name, 
                    new ComboBoxAndButtonEditController<ISprintrProject>("Refresh", () => ModelerGui.Sprintr.RefreshProjects(true)))
                .Get(() => sprintrProject)
                .Set(SetSprintrProject)
                .Validate(() =>
                {
                    if (sprintrProject != null) return null;
                    return new Validation(ValidationType.BlockingError, "Please select a Team Server project.");
                });

            // The grid is editable only if a project was selected when the controls were
            // collected; its new and delete buttons call CreateBranch and DeleteBranch.
            grp.AddGroupBox("Branch lines")
                .AddGrid<RevLineWithDate>("Branch lines", () => branches, delegate(GridConfig<RevLineWithDate> config)
                                         {
                                             config.AddTextColumn("Name", 150, branch => branch.BranchName);
                                             // Shows the last change in local time: the date text
                                             // from RevHistoryForm.ShowDate, a space, then the
                                             // short time.
                                             config.AddTextColumn("Last Commit", 200, erl =>
                                             {
                                                 var date = erl.LastChanged.ToLocalTime();
                                                 return RevHistoryForm.ShowDate(date) + " " + date.ToShortTimeString();
                                             });
                                             config.AddToolNewButton(() => CreateBranch(uiForm));
                                             config.AddToolDeleteButton(DeleteBranch);
                                         }, 300).ShowLabel(false).Editable(sprintrProject != null);
        }

        private void DeleteBranch(RevLineWithDate revLine)
        {
            // Cancel is passed as the default answer, and only an explicit Delete answer
            // continues.
            var doDelete = Dialogs.AskWarning(string.Format("You are about to delete the branch line '{0}' from the Team Server repository of project '{1}'. ", revLine.BranchName, sprintrProject.Name) +
                "This operation cannot be undone. Existing downloads of this branch will be unable to keep using version control. Are you sure you want to delete this branch line?",
                DeleteBranchEnum.Cancel) == DeleteBranchEnum.Delete;
            if (!doDelete) return;

            // The remote URL is built by plain concatenation of the project location and the
            // branch's relative URL, so the two must join without an extra separator.
            var result = Dialogs.ProgressDo("Deleting branch line...", () => SvnUtil.RemoteDelete(new Uri(sprintrProject.SvnLocation + revLine.RelativeUrl), string.Format("Deleted branch '{0}'.", revLine.BranchName)));
            // The row is removed only on success; on failure the grid keeps it and the error shows
            // the message plus the full exception text.
            if (result.Successful)
                branches.Remove(revLine);
            else
                Dialogs.Error(string.Format("An error occurred while deleting branch line '{0}'.", revLine.BranchName) + Environment.NewLine + result.Exception.Message, result.Exception.ToString());
        }

        /// <summary>
        /// Answers for the delete confirmation; only a result equal to Delete goes ahead.
        /// </summary>
        private enum DeleteBranchEnum { Delete, Cancel }

        /// <summary>
        /// Returns the new row, or null when the create dialog is closed without OK or the branch
        /// operation is cancelled or fails.
        /// </summary>
        private RevLineWithDate CreateBranch(IUIFrameworkForm uiForm)
        {
            var form = new CreateBranchForm(sprintrProject);
            if (!form.ShowDialog())
                return null;

            var result = Dialogs.ProgressDo("Creating branch line...", () => SvnUtil.Branch(form.SourceUri, form.SourceLogItem, form.SourceDescription, form.TargetLocation, form.NewBranchName));
            // A true result from ShowErrorDialog is treated as failure, so creation ends without a
            // row.
            if (result.Cancelled || result.ShowErrorDialog())
                return null;

            // The last-commit time is set to the current time because the new line's date is not
            // fetched from the repository here.
            var newBranchLine = new RevLineWithDate(RevLineType.Branch, form.NewBranchName, DateTime.Now);
            if (Dialogs.AskQuestion(string.Format("The branch line was successfully created.{0}{0}Do you want to download and open the branch line?", Environment.NewLine)))
            {
                // Choosing to open closes this dialog first, then starts the checkout of the new
                // location asynchronously on the main form.
                uiForm.Cancel();
                ModelerGui.Instance.MainForm.ExecuteAsync(() => RevCheckouter.Checkout(form.TargetLocation));
            }
            branches.Add(newBranchLine);
            return newBranchLine;
        }

        private void SetSprintrProject(ISprintrProject value)
        {
            sprintrProject = value;
            // Changing the project reloads its branch lines, so the grid no longer shows the
            // previous project's lines.
            RetrieveProjectInfo();
        }

        private void RetrieveProjectInfo()
        {
            // The list is reset before loading, so a null project, a cancelled step or a failed
            // retrieval leaves an empty grid instead of old rows.
            branches = new List<RevLineWithDate>();
            if (sprintrProject == null) return;

            var process = new Process("Retrieve Information");
            process.AddStep("Retrieve branch lines", false, info =>
                          {
                              info.ReportMessage("Retrieving branch lines...");
                              var result = SvnUtil.GetBranchesWithDate(new RevSprintrRepository(sprintrProject));
                              // Cancelling or an error marks the step as cancelled and leaves the
                              // list empty.
                              if (result.Cancelled || result.ShowErrorDialog())
                              {
                                  info.Cancelled = true;
                                  return;
                              }
                              branches = result.Value;
                          });
            // Runs the process with progress reporting; the step assigns branches only when
            // retrieval succeeds.
            ProgressUtil.Run(process);
        }
    }
}
