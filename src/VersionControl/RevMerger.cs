/*
 * Drives a Subversion merge of a revision range from a branch line into the project's working
 * copy, or a reversed merge that undoes committed revisions on the project's own line. Merge
 * passes several guards first: all documents saved, sign-in for Sprintr projects, and the project
 * file conflict check. It then runs a prerequisites process and a dialog that fills a
 * RevMergeState, then the merge process, and finally reports the outcome. The state object is
 * shared by every step, since the dialogs and early steps write into it and later steps read from
 * it. Any failed guard or cancelled step ends the flow quietly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Utility.Units;
using System.Collections.ObjectModel;
using SharpSvn;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.VersionControl
{
	public static class RevMerger
	{
		public static void Merge(IProject project, MergeType mergeType)
		{
			if (!ModelerGui.Instance.CheckAllDocumentsSaved())
			{
				return;
			}

			if (RevLocationUtil.IsSprintrProject(project.RevLocation))
			{
				if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false))
				{
					return;
				}
			}

			// The session is saved here so that ReportSuccess can restore it after the project
			// structure has changed.
			ModelerGui.Instance.SaveSession();

			if (!RevUtil.CheckProjectFileConflicted(project))
			{
				return;
			}

			RevMergeState state = new RevMergeState(project, mergeType);
			if (!CheckPrerequisites(state))
			{
				return;
			}

			if (!ShowForm(state))
			{
				return;
			}

			if (DoMerge(state))
			{
				ReportSuccess(state);
			}
		}

		/// <summary>
		/// Fills Branch and the revision range from the dialog for the merge type. A normal merge
		/// lets the user pick from the branches retrieved during the prerequisites, while a
		/// reversed merge always targets the project's current line. Returns false when the dialog
		/// is dismissed, leaving the state unchanged.
		/// </summary>
		private static bool ShowForm(RevMergeState state)
		{
			if (state.MergeType == MergeType.Normal)
			{
				RevMergeForm form = new RevMergeForm(state.Project, state.Branches);

				if (!form.ShowDialog())
				{
					return false;
				}

				state.Branch = form.Branch;
				state.StartRevision = form.StartRevision.Revision;
				state.EndRevision = form.EndRevision.Revision;
			}
			else
			{
				RevRevertCommittedChangesForm form = new RevRevertCommittedChangesForm(state.Project);
				if (!FormSpecUtil.ShowDialog(form, "Revert Committed Changes", "", 640))
				{
					return false;
				}

				state.Branch = state.Project.RevLocation.Line;
				state.StartRevision = form.StartRevision.Revision;
				state.EndRevision = form.EndRevision.Revision;
			}
			return true;
		}

		private static void ReportSuccess(RevMergeState state)
		{
			state.Project.RaiseStructureChanged();

			ModelerGui.Instance.RestoreSession();

			// For example, start 5 and end 5 give "revision 5", and start 5 and end 8 give
			// "revisions 5 to 8".
			string changedRevisionDescription = state.StartRevision == state.EndRevision
				? "revision " + state.StartRevision
				: "revisions " + state.StartRevision + " to " + state.EndRevision;
			// Starts empty so the message ends cleanly when nothing conflicts; the project-file
			// notice and the file list can both be appended.
			string conflictMessage = "";
			if (state.IsProjectFileConflicted)
			{
				conflictMessage += "\r\n" +
								   "\r\n" +
								   "The project contains conflicts. Please see the Changes dock for more information.";
			}
			if (state.ConflictedFilePaths.Count > 0)
			{
				conflictMessage += "\r\n" +
								   "\r\n" +
								   "The following files are conflicted:" +
								   "\r\n" +
								   "\r\n" +
								   EnumerableUtil.NewlineSeparated(state.ConflictedFilePaths);
			}
			if (state.MergeType == MergeType.Normal)
			{
				Dialogs.Info(string.Format("Successfully merged {0} of {1} to {2}.{3}", changedRevisionDescription, state.Branch.Caption.LowerCaseFirst(), state.Project.ProjectDir, conflictMessage));
			}
			else
			{
				Dialogs.Info(string.Format("Successfully reverted {0}.{1}", changedRevisionDescription, conflictMessage));
			}
		}

		/// <summary>
		/// Refuses to start while the status cache already reports conflicts. It then runs a
		/// cancellable process that checks the working copy and, for a normal merge only, loads the
		/// branch lines that ShowForm offers. Returns false if any step cancels.
		/// </summary>
		private static bool CheckPrerequisites(RevMergeState state)
		{
			if (state.Project.RevStatusCache.HasConflicts())
			{
				Dialogs.Info("You cannot merge while there are conflicts in your project. Please resolve all conflicts using the Changes dock first.");
				return false;
			}

			Process process = new Process("Check Prerequisites", true);
			AddCheckWorkingCopyStep(process, state);
			if (state.MergeType == MergeType.Normal)
			{
				AddRetrieveBranchNamesStep(process, state);
			}
			return ProgressUtil.Run(process);
		}

		private static void AddCheckWorkingCopyStep(Process process, RevMergeState state)
		{
			process.AddStep("Check working copy", false, delegate(IProgressInfo info)
			{
				info.ReportMessage("Checking working copy...");

				// Try getting the working copy status

				Result<Collection<SvnStatusEventArgs>> r = SvnUtil.GetStatuses(state.Project.ProjectDir, false);
				if (r.Cancelled || r.ShowErrorDialog())
				{
					info.Cancelled = true;
					return;
				}

				// Any status entry counts as a local change. Only an explicit "Proceed" continues;
				// any other answer cancels.
				if (r.Value.Count > 0)
				{
					// Working copy contains changes - warn the user

					string ret = Dialogs.AskWarning(
						"The project contains changes that have not been committed yet. It is recommended to commit or revert" +
						" those changes before merging.\r\n\r\n" +
						"Proceeding with the merge will combine the local changes with the changes that you are merging. If you later on would like to revert the merge, you will also revert the local changes.",
						new[] { "Proceed", "Cancel" }, "Cancel");
					if (ret != "Proceed")
					{
						info.Cancelled = true;
					}
				}
			});
		}

		private static void AddRetrieveBranchNamesStep(Process process, RevMergeState state)
		{
			process.AddStep("Retrieve branch lines", false, delegate(IProgressInfo info)
			{
				info.ReportMessage("Retrieving branch lines...");

				// Try getting branch names

				Result<IEnumerable<IRevLine>> r = SvnUtil.GetBranches(state.Project.RevLocation.Repository);
				if (r.Cancelled || r.ShowErrorDialog())
				{
					info.Cancelled = true;
					return;
				}
				state.Branches.AddRange(r.Value);

				// With no branches the normal merge form would have nothing to choose from, so the
				// process is cancelled here.
				if (state.Branches.Count == 0)
				{
					Dialogs.Info("There are no branch lines to merge from.");
					info.Cancelled = true;
				}
			});
		}

		/// <summary>
		/// The steps run in order. Both revisions are checked against the branch location, and the
		/// project file is backed up and the base MPR read before Subversion touches the working
		/// copy. The conflict copies are converted and merged afterwards, and the project and
		/// status cache are refreshed last.
		/// </summary>
		private static bool DoMerge(RevMergeState state)
		{
			Process process = new Process("Merge", false);

			RevUpdater.AddCheckVersionStep(process, state, state.BranchLocation, state.StartRevision, true, "start");
			RevUpdater.AddCheckVersionStep(process, state, state.BranchLocation, state.EndRevision, false, "end");

			RevUpdater.AddBackupProjectStep(process, state.Project.FilePath);
			RevUpdater.AddReadBaseMprStep(process, state);

			AddSvnMergeStep(process, state);
			// The paths are passed as lambdas so each step reads them when it runs, after the
			// Subversion merge step has set them.
			RevUpdater.AddConvertFileStep(process, state, s => s.ConflictBaseFilePath, "start revision");
			RevUpdater.AddConvertFileStep(process, state, s => s.ConflictHeadFilePath, "end revision");
			RevUpdater.AddMergeProjectFileStep(process, state);

			if (state.MergeType == MergeType.Reversed)
			{
				AddConvertProjectStep(process, state);
			}

			RevUpdater.AddCheckFileConflictsStep(process, state);

			RevUpdater.AddRefreshProjectStep(process, state);
			state.Project.RevStatusCache.AddRefreshStep(process);

			return ProgressUtil.Run(process);
		}

		private static void AddConvertProjectStep(Process process, RevMergeUpdateState state)
		{
			process.AddStep("Convert project", true, info =>
			{
				info.ReportMessage("Converting project...");
				RevUtil.SilentlyConvertIfNeeded(info, state.Project.FilePath);
			});
		}

		private static void AddSvnMergeStep(Process process, RevMergeState state)
		{
			process.AddStep("Merge changes", false, delegate(IProgressInfo info)
			{
				info.ReportMessage("Merging changes...");

				Result r = SvnMerge(state, info);
				if (r.Cancelled || r.ShowErrorDialog())
				{
					info.Cancelled = true;
					return;
				}
			});
		}

		/// <summary>
		/// Runs the merge at full depth, forwarding progress and conflict callbacks. Subversion
		/// ranges exclude their start, so merging revisions 5 to 8 uses the range 4 to 8, and
		/// reverting 5 to 8 uses 8 to 4, which applies those changes backwards.
		/// </summary>
		private static Result SvnMerge(RevMergeState state, IProgressInfo info)
		{
			IProject project = state.Project;
			string wc = project.ProjectDir;

			try
			{
				SvnMergeArgs args = new SvnMergeArgs { Depth = SvnDepth.Infinity };
				args.Progress += delegate(object s, SvnProgressEventArgs e)
				{
					info.ReportProgress(e.Progress, e.TotalProgress);
				};
				args.Conflict += delegate(object s, SvnConflictEventArgs e) { RevUpdater.HandleConflict(state, e); };
				long svnStart = state.MergeType == MergeType.Normal ? state.StartRevision - 1 : state.EndRevision;
				long svnEnd = state.MergeType == MergeType.Normal ? state.EndRevision : state.StartRevision - 1;
				SvnUtil.ClientDo(c =>
					c.Merge(wc, state.BranchLocation.Url, new SvnRevisionRange(svnStart, svnEnd), args));
				// Fills the conflict copy paths that the later convert steps read.
				state.DetermineConflictedFilePaths();
				return Result.Success();
			}
			catch (SvnException e)
			{
				// An out-of-date working copy is reported to the user and returned as a cancel
				// rather than an error.
				if (e.SvnErrorCode == SvnErrorCode.SVN_ERR_CLIENT_MERGE_UPDATE_REQUIRED)
				{
					Dialogs.Info("The working copy is not up-to-date yet. Please update first and then try to merge again.");
					return Result.Cancel();
				}
				else
				{
					return SvnUtil.HandleSvnException(e, "An error occurred while merging.");
				}
			}
		}
	}
}
