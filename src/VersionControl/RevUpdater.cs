/*
 * Updates a project's Subversion working copy interactively and then reports what happened. Update
 * runs a series of guard checks and returns early if any fails, then builds a Process whose steps
 * share one RevUpdateState. The steps run in this order: check the head revision's Modeler
 * version, back up the project file, load the pre-update base MPR, run the SVN update, convert the
 * conflict files, merge the project file, refresh and synchronize the project, collect other file
 * conflicts, and refresh the status cache. Most step builders accept any RevMergeUpdateState, and
 * the ones that test `state is RevUpdateState` behave differently for updates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using SharpSvn;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.MergeLib;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.VersionControl
{
    public static class RevUpdater
    {
        /// <summary>
        /// Every guard returns before anything on disk changes. The session is saved before the
        /// update, and RestoreSession runs only when the whole process succeeded.
        /// </summary>
        public static void Update(IProject project)
        {
            if (!ModelerGui.Instance.CheckAllDocumentsSaved())
                return;

            if (RevLocationUtil.IsSprintrProject(project.RevLocation) &&
                !ModelerGui.Instance.MxIDConnector.EnsureSignedIn(false))
                return;

            ModelerGui.Instance.SaveSession();

            if (!RevUtil.CheckProjectFileConflicted(project))
                return;

            RevUpdateState state = new RevUpdateState(project);

            if (!CheckPrerequisites(state))
                return;

            if (!DoUpdate(state))
                return;

            project.RaiseStructureChanged();
            ModelerGui.Instance.RestoreSession();

            List<string> tips = new List<string>();
            // Both revisions stay at -1 unless SvnUpdate saw file changes spanning more than one
            // revision, so an update that brought nothing in shows no "updated" tip and no history
            // button.
            bool updated = state.NewRevision > 0 && state.OldRevision > 0;
            if (updated)
            {
                tips.Add("The project was updated.");
            }
            if (state.IsProjectFileConflicted)
            {
                tips.Add("The project contains conflicts. Please see the Changes dock for more information.");
            }
            if (state.ConflictedFilePaths.Count > 0)
            {
                tips.Add("The following files are conflicted:\r\n\r\n" + 
                    state.ConflictedFilePaths.NewlineSeparated());
            }

            if (tips.Count > 0)
            {
                // "Show changes" is offered only when a valid revision range exists for the
                // history form.
                List<string> buttons = updated ? new List<string>
                {
                    "OK", "Show changes"
                } : new List<string>
                {
                    "OK"
                };
                if (Dialogs.AskInfo(tips.Separated("\r\n\r\n"), buttons, "OK") ==
                    "Show changes")
                {
                    RevHistoryForm historyForm = new RevHistoryForm();
                    // The range starts one past the old revision, so only incoming revisions are
                    // listed. For example, a working copy moved from 10 to 14 shows revisions 14
                    // down to 11.
                    historyForm.ShowRevisions(state.NewRevision, state.OldRevision + 1);
                }
            }
        }

        private static bool CheckPrerequisites(RevUpdateState state)
        {
            // This relies on the cache's last refresh and does not query SVN again.
            if (state.Project.RevStatusCache.HasConflicts())
            {
                Dialogs.Info("You cannot update while there are conflicts in your project. Please resolve all conflicts using the Changes dock first.");
                return false;
            }

            return true;
        }


        private static bool DoUpdate(RevUpdateState state)
        {
            // The order matters. The base MPR must be read before the update replaces the pristine
            // base, the conflict files must be converted before they are merged, and the status
            // cache must be refreshed last so it sees the merged result.
            Process process = new Process("Update", false);

            // With oneRevisionEarlier false, this fetches exactly one log entry for HEAD and,
            // because the state is a RevUpdateState, pins the update to that revision.
            AddCheckVersionStep(process, state, state.Project.RevLocation, 
                SvnRevision.Head, false, "latest");
            AddBackupProjectStep(process, state.Project.FilePath);
            AddReadBaseMprStep(process, state);
            AddSvnUpdateStep(process, state);
            AddConvertFileStep(process, state, 
                s => s.ConflictBaseFilePath, "original file");
            AddConvertFileStep(process, state, 
                s => s.ConflictHeadFilePath, "their file");
            AddMergeProjectFileStep(process, state);
            AddRefreshProjectStep(process, state);
            AddCheckFileConflictsStep(process, state);
            state.Project.RevStatusCache.AddRefreshStep(process);

            return ProgressUtil.Run(process);
        }

        internal static void AddCheckVersionStep(Process process, 
            RevMergeUpdateState state, IRevLocation location, SvnRevision revision, bool oneRevisionEarlier, string revisionDescription)
        {
            process.AddStep("Check " + revisionDescription + " revision", false,
                info =>
            {
                info.ReportMessage("Checking " + revisionDescription + " revision...");

                // The log is limited to two entries when the revision before the given one is
                // wanted. Otherwise it is limited to one.
                Result<List<SvnLogEventArgs>> result = SvnUtil.GetLog(location.Url, 
                    (oneRevisionEarlier ? 2 : 1), revision, null, null, false);
                if (result.Cancelled || result.ShowErrorDialog())
                {
                    info.Cancelled = true;
                    return;
                }

                // If the expected entry count is not returned, log stays null and the step cancels
                // with an error.
                SvnLogEventArgs log = oneRevisionEarlier ? 
                    ((result.Value.Count == 2) ? result.Value[1] : null) : 
                    ((result.Value.Count == 1) ? result.Value[0] : null);

                if (log == null)
                {
                    Dialogs.Error("Unable to retrieve history item for the " + 
                        revisionDescription + " revision.");
                    info.Cancelled = true;
                    return;
                }

                // Revisions without the metadata property skip the version check entirely.
                if (log.RevisionProperties.Contains("mx:metadata"))
                {
                    string newModelerVersion = RevisionMetadata.FromJson(log.RevisionProperties["mx:metadata"].StringValue).ModelerVersion;
                    if (ModelerVersion.CheckProjectVersion(newModelerVersion).Failed)
                    {
                        Dialogs.Error("The " + 
                            revisionDescription + " revision was committed with version " + 
                            newModelerVersion + " of the Modeler. Please install " +
                            "that version first.");
                        info.Cancelled = true;
                        return;
                    }
                }

                // Only updates record the revision. SvnUpdate then uses it as the update target,
                // so the update goes to the revision whose version was just checked rather than to
                // whatever HEAD is later.
                if (state is RevUpdateState)
                {
                    ((RevUpdateState)state).Revision = log.Revision;
                }
            });
        }

        internal static void AddBackupProjectStep(Process process, 
            string projectFilePath)
        {
            process.AddStep("Back-up project file", false, info =>
            {
                info.ReportMessage("Backing-up project file...");
                // An existing .bak file is overwritten, so only the most recent pre-update copy is
                // kept.
                File.Copy(projectFilePath, projectFilePath + ".bak", true);
            });
        }

        internal static void AddReadBaseMprStep(Process process, RevMergeUpdateState state)
        {
            process.AddStep("Prepare for refresh", true, info =>
            {
                info.ReportMessage("Preparing for refresh...");
                // The base is loaded here, before the update, so AddRefreshProjectStep can later
                // compare the project against the pre-update base.
                state.Project.RevStatusCache.ProjectBaseFileCache.EnsureUpToDate(info);

                state.BaseMpr = MprLoader.LoadMpr(
                    state.Project.RevStatusCache.ProjectBaseFileCache.BaseFilePath,
                    info, false);
            });
        }

        private static void AddSvnUpdateStep(Process process, RevUpdateState state)
        {
            process.AddStep("Update from repository", true, info => 
            {
                info.ReportMessage("Retrieving the latest changes from the repository...");

                long oldRevision, newRevision;
                Result result = SvnUpdate(state, info, out oldRevision, out newRevision);
                if (result.Cancelled || result.ShowErrorDialog())
                {
                    info.Cancelled = true;
                    return;
                }

                // Either value may be -1 when no revision range was detected.
                state.NewRevision = newRevision;
                state.OldRevision = oldRevision;
            });
        }

        internal static void AddCheckFileConflictsStep(Process process, RevMergeUpdateState state)
        {
            process.AddStep("Check for file conflicts", false, info => 
            {
                info.ReportMessage("Checking for file conflicts...");
                Result<Collection<SvnStatusEventArgs>> result =
                    SvnUtil.GetStatuses(state.Project.ProjectDir, false);
                if (result.Cancelled || result.ShowErrorDialog())
                {
                    info.Cancelled = true;
                    return;
                }

                // The project file is excluded because its conflicts are tracked through
                // IsProjectFileConflicted and handled by the merge step. Paths are compared
                // case-insensitively.
                bool IsConflictedNotProjectFile(SvnStatusEventArgs s)
                {
                    return s.Conflicted && 
                        !state.Project.FilePath.EqualsIgnoreCase(s.FullPath);
                }

                foreach (SvnStatusEventArgs status in 
                    result.Value.Where(IsConflictedNotProjectFile))
                {
                    state.ConflictedFilePaths.Add(status.FullPath);
                }
            });
        }

        private static Result SvnUpdate(RevUpdateState state, 
            IProgressInfo info, out long oldRevision, out long newRevision)
        {
            // A value of -1 tells the caller that no revision range was detected.
            oldRevision = newRevision = -1;

            IProject project = state.Project;

            string projectDir = project.ProjectDir;
            try
            {
                SvnUpdateArgs updateArgs = new SvnUpdateArgs
                {
                    Depth = SvnDepth.Infinity,
                    Revision = state.Revision,
                    KeepDepth = true
                };
                updateArgs.Progress += (s, e) =>
                {
                    info.ReportProgress(e.Progress, e.TotalProgress);
                };
                // This fires during the update for each conflict SVN meets, before the update call
                // returns.
                updateArgs.Conflict += (s, e) =>
                {
                    HandleConflict(state, e);
                };

                // Sentinel values mark "no revision seen yet" and are checked again after the
                // update.
                long oldestRevision = long.MaxValue, newestRevision = long.MinValue;
                bool hasFileChanges = false;
                updateArgs.Notify += (s, e) =>
                {
                    // Check for changes to any file.
                    if (e.NodeKind == SvnNodeKind.File)
                        hasFileChanges = true;

                    // Record the oldest and newest revisions that were applied
                    // in files and folders.
                    if (e.NodeKind == SvnNodeKind.File || e.NodeKind == SvnNodeKind.Directory)
                    {
                        // Revisions of 0 or less are skipped, so nodes without a prior or new
                        // revision don't distort the range.
                        if (e.OldRevision > 0 && e.OldRevision < oldestRevision)
                            oldestRevision = e.OldRevision;
                        if (e.Revision > 0 && e.Revision > newestRevision)
                            newestRevision = e.Revision;
                    }
                };

                try
                {
                    SvnUtil.ClientDo(c => c.Update(projectDir, updateArgs));
                }
                catch (SvnObstructedUpdateException ex)
                {
                    // This exception is caught here, before the outer SvnException handler, so it
                    // becomes a plain failure result with its own message.
                    return Result.Failure(ex.Message).WithException(ex);
                }

                state.DetermineConflictedFilePaths();

                // Example: nodes at 10 and 12 updated to 14 give oldest 10 and newest 14. If only
                // directories changed, or oldest equals newest, the outputs stay -1.
                if (hasFileChanges &&
                    oldestRevision != long.MaxValue &&
                    newestRevision != long.MinValue &&
                    oldestRevision != newestRevision)
                {
                    oldRevision = oldestRevision;
                    newRevision = newestRevision;
                }

                return Result.Success();
            }
            catch (SvnException ex)
            {
                return SvnUtil.HandleSvnException(ex,
                    "An error occurred while retrieving the latest " +
                    "changes from the repository.");
            }
        }

        /// <summary>
        /// A conflict on the project file is only flagged, so the merge step can resolve it later.
        /// svn:ignore property conflicts are merged automatically, and any other conflict is left
        /// to SVN's default handling.
        /// </summary>
        internal static void HandleConflict(RevMergeUpdateState state, 
            SvnConflictEventArgs e)
        {
            if (state.Project.FilePath.EqualsIgnoreCase(e.MyFile))
            {
                state.IsProjectFileConflicted = true;
            }
            else if (e.ConflictType == SvnConflictType.Property && 
                e.PropertyName == "svn:ignore")
            {
                HandleIgnorePropertyConflict(e);
            }
        }

        /// <summary>
        /// Produces the union of both ignore lists, keeping each line's first occurrence. For
        /// example, mine "bin, obj" and theirs "obj, dist" become "bin\nobj\ndist". Choosing Merged
        /// makes SVN take the temporary file as the result.
        /// </summary>
        internal static void HandleIgnorePropertyConflict(SvnConflictEventArgs e)
        {
            List<string> lines = new List<string>();
            lines.AddRange(File.ReadAllLines(e.MyFile));
            lines.AddRange(File.ReadAllLines(e.TheirFile));
            string path = Path.GetTempFileName();
            File.WriteAllText(path, lines.Distinct().Separated("\n"));
            e.MergedFile = path;
            e.Choice = SvnAccept.Merged;
        }

        /// <summary>
        /// Conversion runs only when the update conflicted on the project file. The selector
        /// chooses which conflict copy (base or theirs) is converted.
        /// </summary>
        internal static void AddConvertFileStep(Process process, RevMergeUpdateState state, 
            Func<RevMergeUpdateState, string> getConflictedFilePath, string fileDescription)
        {
            process.AddStep("Convert " + fileDescription, true, info =>
            {
                info.ReportMessage("Converting " + fileDescription + "...");
                if (state.IsProjectFileConflicted)
                {
                    RevUtil.SilentlyConvertIfNeeded(info, getConflictedFilePath(state));
                }
            });
        }

        internal static void AddMergeProjectFileStep(Process process, RevMergeUpdateState state)
        {
            process.AddStep("Merge model changes", false, info => 
            {
                info.ReportMessage("Merging model changes...");

                if (!state.IsProjectFileConflicted)
                    return;

                // The final argument is true only for updates. On a successful merge, the file is
                // marked resolved in SVN and the flag is cleared so the final dialog reports no
                // project conflict.
                if (Algorithm.MergeMprs(state.ConflictBaseFilePath,
                    state.ConflictHeadFilePath, state.Project.FilePath, 
                    state is RevUpdateState))
                {
                    SvnUtil.ClientDo(c => c.Resolved(state.Project.FilePath));
                    state.IsProjectFileConflicted = false;
                }
                else
                {
                    try
                    {
                        // When the merge fails, an empty hidden marker file is written. Any I/O
                        // error here is swallowed so the step itself still succeeds.
                        string markerFile = state.Project.MergeMarkerFilePath;
                        File.WriteAllText(markerFile, "");
                        File.SetAttributes(markerFile, FileAttributes.Hidden);
                    }
                    catch
                    {
                        // Ignore
                    }
                }
            });
        }

        /// <summary>
        /// This adds two steps: the project refresh against the pre-update base, then file-system
        /// plugin synchronization. The lambda reads state.Project when that step runs.
        /// </summary>
        internal static void AddRefreshProjectStep(Process process, RevMergeUpdateState state)
        {
            process.AddStep("Refresh project", true, info =>
            {
                info.ReportMessage("Refreshing project...");
                RevUtil.RefreshProject(state.BaseMpr, state.Project, info);
            });
            FileSystemPluginRegistry.Instance.AddSynchronizeStep(process, 
                () => state.Project, false);
        }
    }
}
