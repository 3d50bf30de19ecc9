/*
 * Commits a project's working copy to Subversion. First it checks that all documents are saved,
 * that the user is signed in for one kind of project location, and that a prerequisite process
 * passes. That process checks file conflicts, creates generated folders and files, puts
 * unversioned and missing files under version control, and checks the working copy for changes and
 * remote updates. Unless silent, it also checks for model errors and fetches the current sprint.
 * One CommitState carries the project, metadata, message, collected statuses and the
 * IsUpdateNecessary flag through every step. A second process then commits with the metadata
 * attached and refreshes the status cache. AddSilentCommitSteps lets other callers queue file
 * generation, file adding and the commit into their own process without any dialogs.
 */
namespace Zenranix.Modeler.VersionControl {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Dependencies;
    using Zenranix.Modeler.JavaActions;
    using Zenranix.Modeler.Main;
    using Zenranix.Modeler.SprintrConnector;
    using Zenranix.Modeler.Sprintr;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Gui;
    using Zenranix.Modeler.Utility.Progress;
    using Zenranix.Modeler.VersionControl.Status;
    using SharpSvn;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.DataSets;

	/// <summary>
	/// One instance commits one project. When silent is set, the commit dialog and the error and
	/// sprint checks are skipped, and initialMessage becomes the log message.
	/// </summary>
	public class RevCommitter {
		/// <summary>
		/// Used when Subversion itself reports a conflicted entry, as opposed to the model
		/// conflicts held in the status cache.
		/// </summary>
		private const string FILE_CONFLICT_MESSAGE = "One or more files are conflicted. Please use TortoiseSVN to resolve these conflicts.";

		private readonly IProject project;
		private readonly bool silent;
        private readonly string initialMessage;

        public RevCommitter(IProject project, bool silent = false, string initialMessage = "") {
			this.project = project;
			this.silent = silent;
            this.initialMessage = initialMessage;
		}

		/// <summary>
		/// Returns true only when the final commit process succeeds. Every early exit returns
		/// false, including after the user accepts the update offer, so the commit must then be
		/// started again.
		/// </summary>
		public bool Commit() {
			if (!ModelerGui.Instance.CheckAllDocumentsSaved()) {
				return false;
			}

			if (RevLocationUtil.IsSprintrProject(this.project.RevLocation)) {
				// Ensures that user is signed-in.
				if (!ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false)) {
					return false;
				}
			}

			// Metadata is built from the status cache as it is now, before the prerequisite steps
			// add or delete files.
			CommitState state = new CommitState {
				Project = this.project,
				Metadata = GetMetadata(this.project),
				Message = this.initialMessage,
			};
			if (!this.CheckPrerequisites(state)) {
				// Only the working-copy check sets this flag, when an automatic update could not
				// clear the remote changes. Any other failed check has already shown its own
				// dialog.
				if (state.IsUpdateNecessary) {
                    if (Dialogs.AskQuestion("Your project is out of date. Do you want to update now?")) {
                        RevUpdater.Update(this.project);
                    }
				}

				return false;
			}

			// In silent mode no stories are linked, and the message stays initialMessage.
			if (!this.silent) {
				// Display commit dialog.
				RevCommitForm dialog = new RevCommitForm(state);
				if (!dialog.ShowDialog()) {
					return false;
				}

				// Stories are appended to the metadata that already holds the model changes. The
				// metadata is serialized only in the commit step.
				state.Metadata.RelatedStories.AddRange(dialog.RelatedStories);
                state.Message = dialog.Message;
			}

			Process process = new Process("Commit", false);
			// The commit step is added before the cache refresh, so the cache is re-read after the
			// changes are sent.
			AddCommitToRepositoryStep(process, state);
			this.project.RevStatusCache.AddRefreshStep(process);
			return ProgressUtil.Run(process);
		}

		/// <summary>
		/// Creates the action, proxies and data set folders for every system and user module, and
		/// makes sure each collected Java file exists. Both processes run this step before file
		/// management, so those paths are there to be added.
		/// </summary>
		private static void AddGenerateFilesStep(Process process, CommitState state) {
			process.AddStep("Generate files", false, info => {
				info.ReportMessage("Generating files...");
				IProject project = state.Project;
				foreach (IModule module in project.GetModules(ModuleCategory.SystemAndUser)) {
					Directory.CreateDirectory(ActionsCode.GetActionDirectory(module, false));
					Directory.CreateDirectory(ProxiesCode.GetProxiesDirectory(module, false));
					Directory.CreateDirectory(DataSetCode.GetDataSetDirectory(module, false));
				}

				foreach (JavaFile file in ProjectUtil.CollectJavaFiles(project)) {
					FileSystemUtil.EnsureFileExists(Path.Combine(project.ProjectDir, file.RelativeFilePath));
				}
			});
		}

		/// <summary>
		/// The caller must fill in Project, Message and Metadata. No conflict, working-copy or
		/// error checks run, and file management is labelled "Add files".
		/// </summary>
		public static void AddSilentCommitSteps(Process process, CommitState state) {
			AddGenerateFilesStep(process, state);
			AddFileManagementStep(process, state, true);
			AddCommitToRepositoryStep(process, state);
		}

		private static RevisionMetadata GetMetadata(IProject project) {
			RevisionMetadata result = new RevisionMetadata();
			// For trunk the branch name is an empty string.
			result.BranchName = (project.RevLocation.Line.Type == RevLineType.Trunk) ? "" : project.RevLocation.Line.BranchName;
			result.ModelerVersion = ModelerVersion.GetVersionText();
            // Each status cache item becomes one ModelChange, with its unit type looked up in the
            // type cache and stored as a qualified name.
            result.ModelChanges.AddRange(project.RevStatusCache.Items.Select(item => new ModelChange() {
                    Status = item.Status.ToString(),
                    UnitID = item.UnitID,
                    UnitType = Storage.Database.TypeCache.FindCachedType(item.UnitType).Attribute.QualifiedName,
                    UnitName = item.UnitName,
                    Module = item.ModuleName
            }));
			return result;
		}

		private bool CheckPrerequisites(CommitState state) {
			// Model conflicts are checked directly, before any progress process is built.
			if (state.Project.RevStatusCache.HasConflicts()) {
        		Dialogs.Info("You cannot commit while there are conflicts in your project. Please resolve all conflicts using the Changes dock first.");
				return false;
			}

			Process process = new Process("Check Prerequisites", true);
			// File conflicts are checked before files are generated or added. File management runs
			// before the working-copy check, so the statuses collected there include the newly
			// scheduled files.
			AddCheckFileConflictsStep(process, state);
			AddGenerateFilesStep(process, state);
			AddFileManagementStep(process, state, false);
			AddCheckWorkingCopyStep(process, state);
			if (!this.silent) {
				AddCheckForErrorsStep(process);
				// Sprint retrieval runs only when not silent, the location is of this kind, and no
				// sprint is set yet.
				if (RevLocationUtil.IsSprintrProject(state.Project.RevLocation)) {
					if (state.Project.Sprint == Sprint.NO_SPRINT) {
						AddRetrieveRunningStoriesStep(process, state);
					}
				}
			}
			return ProgressUtil.Run(process);
		}

		private static void AddCheckFileConflictsStep(Process process, CommitState state) {
			process.AddStep("Check for file conflicts", false, info => {
				info.ReportMessage("Checking for file conflicts...");
				Result<Collection<SvnStatusEventArgs>> result = SvnUtil.GetStatuses(state.Project.ProjectDir, false);
				if (result.Cancelled || ResultUtil.ShowErrorDialog(result)) {
					info.Cancelled = true;
					return;
				}

				// Any single conflicted entry cancels the process, so no files are generated or
				// added.
				if (result.Value.Any(s => s.Conflicted)) {
					Dialogs.Info(FILE_CONFLICT_MESSAGE);
					info.Cancelled = true;
					return;
				}
			});
		}

		private static void AddRetrieveRunningStoriesStep(Process process, CommitState state) {
			process.AddStep("Retrieve current sprint", false, info => {
				info.ReportMessage("Retrieving current sprint...");
				string projectID = RevLocationUtil.GetSprintrProject(ModelerGui.Instance.Project.RevLocation).ProjectID;
				Result<Sprint> sprintResult = ModelerGui.Instance.SprintrConnector.GetCurrentSprint(projectID);
				if (sprintResult.Successful) {
                    // The sprint is stored on the project, so later commits skip this step. On
                    // failure the commit still goes ahead with the sprint left unset.
                    state.Project.Sprint = sprintResult.Value;
				}
				else {
					Dialogs.Info("Unable to retrieve the current sprint.\r\n\r\nYou will still be able to commit, but you cannot link stories to your changes.");
				}
			});
		}

		private static void AddCheckWorkingCopyStep(Process process, CommitState state) {
			process.AddStep("Check working copy", false, info => {
				info.ReportMessage("Checking working copy...");
				Result<Collection<SvnStatusEventArgs>> result = SvnUtil.GetStatuses(state.Project.ProjectDir, true);
				if (result.Cancelled || ResultUtil.ShowErrorDialog(result)) {
					info.Cancelled = true;
					return;
				}

				// This list decides whether there is anything to commit, and it is replaced
				// whenever an automatic update succeeds.
				state.Statuses.AddRange(result.Value);

				if (!EnsureChangesAndNoConflicts(state)) {
					info.Cancelled = true;
					return;
				}

				// An entry changed on the server triggers an update of the project folder. If
				// stale entries remain afterwards, IsUpdateNecessary makes Commit offer a full
				// update.
				if (state.Statuses.Exists(s => s.IsRemoteUpdated)) {
					if (TryUpdateProjectDirectory(state)) {
						if (!EnsureChangesAndNoConflicts(state)) {
							info.Cancelled = true;
							return;
						}
					}
					else {
						info.Cancelled = true;
						state.IsUpdateNecessary = true;
						return;
					}
				}
			});
		}

		/// <summary>
		/// Shows its own dialog, so callers only need to cancel. An empty list means there is
		/// nothing to commit, and one conflicted entry is enough to stop.
		/// </summary>
		private static bool EnsureChangesAndNoConflicts(CommitState state) {
			if (state.Statuses.Count == 0) {
				Dialogs.Info("There are no changes to commit.");
				return false;
			}

			if (state.Statuses.Exists(s => s.Conflicted)) {
				Dialogs.Info(FILE_CONFLICT_MESSAGE);
				return false;
			}

			return true;
		}

		private static bool TryUpdateProjectDirectory(CommitState state) {
			try {
				SvnUpdateArgs updateArgs = new SvnUpdateArgs {
                    Depth = SvnDepth.Empty,
				};
				updateArgs.Conflict += (s, e) => {
					// Only svn:ignore property conflicts are resolved here. Other conflicts are
					// left to the status check.
					if (e.ConflictType == SvnConflictType.Property && e.PropertyName == "svn:ignore") {
						RevUpdater.HandleIgnorePropertyConflict(e);
					}
				};
				SvnUtil.ClientDo(c => c.Update(state.Project.ProjectDir, updateArgs));

				Result<Collection<SvnStatusEventArgs>> result = SvnUtil.GetStatuses(state.Project.ProjectDir, true);
				if (result.Successful) {
					List<SvnStatusEventArgs> statuses = result.Value.ToList();
					state.Statuses.Clear();
					state.Statuses.AddRange(statuses);

					// True only when no entry is still remote-updated. A failed status read or any
					// SvnException falls through to false.
					return !statuses.Exists(s => s.IsRemoteUpdated);
				}
			}
			catch (SvnException) {
				// Ignore.
			}

			return false;
		}

		private static void AddCheckForErrorsStep(Process process) {
			process.AddStep("Check for errors", false, info => {
				info.ReportMessage("Checking for errors...");

				bool anyErrors = ModelerGui.Instance.MainForm.ErrorListControl.HasErrorsBackground();
				// The warning is asked only when errors exist. For example, with errors present
				// and the user answering yes, AskWarning gives true, the negation is false, and
				// the step carries on.
				if (info.CancellationPending || anyErrors && !Dialogs.AskWarning("The project contains errors. Do you still want to commit?")) {
					info.Cancelled = true;
				}
			});
		}

        private static void AddFileManagementStep(Process process, CommitState state, bool forSilentCommit) {
            // The work is the same in both modes. Only the step and progress texts differ.
            process.AddStep(forSilentCommit ? "Add files" : "Handle changes on disk", true, info => {
                info.ReportMessage(forSilentCommit ? "Adding files" : "Handling changes on disk...");
                Result result = DoFileManagement(state);
                if (ResultUtil.ShowErrorDialog(result)) {
                    info.Cancelled = true;
                }
            });
		}
		
		private static Result DoFileManagement(CommitState state) {
			try {
				IProject project = state.Project;
				// The merge marker file and the cache folder are ignored first, so the add pass
				// does not pick them up.
				SvnUtil.Ignore(project.MergeMarkerFilePath);
				SvnUtil.Ignore(ProjectUtil.GetZenranixCachePath(project));

				Result<Collection<SvnStatusEventArgs>> result = SvnUtil.GetStatuses(project.ProjectDir, false);
				if (!result.Successful) {
					return result.WithoutValue();
				}
				// Sorting by path length puts a folder, such as "a", before its contents, such as
				// "a/b". An add with depth Empty needs the parent already versioned.
				List<SvnStatusEventArgs> statuses = result.Value.OrderBy(s => s.FullPath.Length).ToList();

				while (statuses.Count > 0) {
					foreach (SvnStatusEventArgs status in statuses) {
						HandleStatus(project, status);
					}

					result = SvnUtil.GetStatuses(project.ProjectDir, false);
					if (!result.Successful) {
						return result.WithoutValue();
					}
					// Later passes handle only unversioned entries. These are mostly the children
					// of folders that the previous pass added with depth Empty, and the loop
					// repeats until none remain.
					statuses = result.Value.ToList().FindAll(s => {
						return s.LocalContentStatus == SvnStatus.NotVersioned;
					});
				}
				return Result.Success();
			}
			catch (SvnEntryException exception) {
				if (exception.SvnErrorCode == SvnErrorCode.SVN_ERR_ENTRY_EXISTS) {
					return Result.Failure("The directory '" + exception.Targets + "' was added, but already contains version control information. Make sure you use SVN export to copy directories into your project directory. " +
							"For now you can move the directory somewhere else and use SVN export to copy it into the project directory. " +
							"See the Version Control Scenarios documentation page for more information on file management.");
				}

				// This rethrow leaves the method. The SvnException clause below does not catch it.
				throw;
			}
			catch (SvnException e) {
				return Result.Failure("An error occurred while handling changes on disk." + Environment.NewLine + e.Message).WithException(e);
			}
		}

		private static void HandleStatus(IProject project, SvnStatusEventArgs status) {
			string path = status.FullPath;

			// The item is scheduled for deletion but exists on disk again as the same kind of
			// node, so it is added back.
			if (status.LocalContentStatus == SvnStatus.Deleted) {
				bool hasFileOrDirectory =
					status.NodeKind == SvnNodeKind.File && File.Exists(path) ||
					status.NodeKind == SvnNodeKind.Directory && Directory.Exists(path);

				if (hasFileOrDirectory) {
					SvnUtil.ClientDo(c => c.Add(path, SvnDepth.Empty));
				}
			} else if (status.LocalContentStatus == SvnStatus.Missing) {
				// A versioned item gone from disk is scheduled for deletion so the commit removes
				// it.
				SvnUtil.Delete(path);
			} else if (status.LocalContentStatus == SvnStatus.NotVersioned) {
				// Ignore-listed paths are marked ignored. Anything else is added without its
				// contents, which the next pass of DoFileManagement picks up.
				if (RevUtil.IsIgnoreFile(project, path)) {
					SvnUtil.Ignore(path);
				}
				else {
					SvnUtil.ClientDo(c => c.Add(path, SvnDepth.Empty));
				}
			}
		}

		private static void AddCommitToRepositoryStep(Process process, CommitState state) {
			process.AddStep("Commit to repository", false, info => {
				info.ReportMessage("Sending local changes to repository...");
				Result<bool> result = CommitToRepository(state.Project.FilePath, state.Message, state.Metadata);
				if (ResultUtil.ShowErrorDialog(result)) {
					info.Cancelled = true;
				} else if (!result.Value) {
					// File system out of date, show relevant warning.
					Dialogs.Info("Your project is out of date with the repository. Please update first.");
					info.Cancelled = true;
				}
			});
		}

		private static Result<bool> CommitToRepository(string projectFilePath, String message, RevisionMetadata metadata) {
			string projectDir = Path.GetDirectoryName(projectFilePath);
			try {
				SvnCommitResult svnResult;
				// Depth Infinity commits everything under the folder that holds the project file.
				SvnCommitArgs commitArgs = new SvnCommitArgs {
					Depth = SvnDepth.Infinity,
					LogMessage = message
				};
				// The metadata goes along as the JSON revision property "mx:metadata", next to the
				// log message.
				commitArgs.LogProperties.Add("mx:metadata", metadata.ToJson());
				SvnUtil.ClientDo(c => c.Commit(projectDir, commitArgs, out svnResult));
				return Result.Success(true);
			}
			catch (SvnFileSystemOutOfDateException) {
				return Result.Success(false);
			}
			catch (SvnException e) {
				return Result.Failure<bool>("An error occurred while sending changes to the repository.").WithException(e);
			}
		}
   	}
}
