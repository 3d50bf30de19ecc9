/*
 * Version-control helpers for the open modeler project: finding and clearing merge conflicts on
 * storage units, replacing a unit with its head or base revision, restoring deleted units,
 * choosing status icons, and deciding which working-copy files to hide. Clearing a conflict
 * changes the unit's in-memory flags and saves it. Only when no unit in the project is still
 * conflicted is Subversion told that the project file is resolved and the merge marker file
 * removed. Replace and restore both run inside a progress dialog between SaveSession and
 * RestoreSession, then refresh the revision status cache and raise StructureChanged. Refresh and
 * restore reload the project file, passing the in-memory units that should be reused as known
 * units to the loader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl.Status;
using Wintellect.PowerCollections;

namespace Zenranix.Modeler.VersionControl
{
    public static class RevUtil
    {
        /// <summary>
        /// Adds at most one error, no matter how many units are conflicted. A unit counts if it or
        /// any storage unit returned by its GetAllStorageObjects has a tree or contents conflict.
        /// The text in what is formatted into the message in place of {0}.
        /// </summary>
        public static void CheckConflicts(IEnumerable<IStorageUnit> units, Problems problems, string what)
        {
            bool hasConflicts = units.Any(
                d => d.GetAllStorageObjects<IStorageUnit>().Any(IsConflicted));
            if (hasConflicts)
                problems.AddError("There are merge conflicts in this {0}. See the Changes dock for more information.", what);
        }
        
        private static bool IsConflicted(IStorageUnit unit)
        {
            return IsConflicted(unit, ProjectStatusKind.TreeConflicted)
                || IsConflicted(unit, ProjectStatusKind.ContentsConflicted);
        }

        /// <summary>
        /// Accepts only the two conflict kinds and throws for any other kind. A tree conflict is
        /// any TreeConflict value other than None; a contents conflict is a non-empty
        /// ContentsConflicts collection.
        /// </summary>
        public static bool IsConflicted(IStorageUnit unit, ProjectStatusKind revStatusKind)
        {
            if (revStatusKind != ProjectStatusKind.TreeConflicted
                && revStatusKind != ProjectStatusKind.ContentsConflicted)
            {
                throw new ArgumentException("revStatusKind must be either TreeConflicted or ContentsConflicted");
            }
                
            if (revStatusKind == ProjectStatusKind.TreeConflicted)
                return unit.TreeConflict != TreeConflictType.None;
            else
                return unit.ContentsConflicts.Count != 0;
        }

        /// <summary>
        /// Documents are cleared through an Updater on the current project, which runs
        /// DoMarkAsResolved as its update action. Other units are cleared directly and then saved
        /// with StorageUI.Save. In both cases the project file is then checked, and it is marked
        /// resolved only if nothing else remains conflicted.
        /// </summary>
        public static void MarkAsResolved(IStorageUnit unit, ProjectStatusKind revStatusKind)
        {
            if (revStatusKind != ProjectStatusKind.TreeConflicted
                && revStatusKind != ProjectStatusKind.ContentsConflicted)
            {
                throw new ArgumentException("revStatusKind must be either TreeConflicted or ContentsConflicted");
            }

            Dialogs.ProgressDo("Marking " + Description.TypeAndName(unit, true, true) + " as resolved...", () =>
            {
                if (unit is IDocument)
                    new Updater(ModelerCore.Instance.Project).UpdateDocument((IDocument)unit, "", () => DoMarkAsResolved(unit, revStatusKind), true);
                else
                {
                    DoMarkAsResolved(unit, revStatusKind);
                    StorageUI.Save(unit);
                }
                MarkProjectFileAsResolved();
            });

            // Raised after the progress dialog ends, so views rebuild once the conflict flags and
            // files have changed.
            ModelerGui.Instance.Project.RaiseStructureChanged();
        }

        /// <summary>
        /// Clears only the kind that was asked for, so a unit with both a tree and a contents
        /// conflict needs two calls.
        /// </summary>
        private static void DoMarkAsResolved(IStorageUnit unit, ProjectStatusKind revStatusKind)
        {
            if (revStatusKind == ProjectStatusKind.TreeConflicted)
                unit.TreeConflict = TreeConflictType.None;
            else
                unit.ContentsConflicts.Clear();
        }

        /// <summary>
        /// Returns early while any unit still has a conflict of either kind. This keeps
        /// Subversion's conflict on the project file in place until the last unit has been
        /// resolved.
        /// </summary>
        public static void MarkProjectFileAsResolved()
        {
            var allUnits = ModelerGui.Instance.Project.GetAllStorageObjects<IStorageUnit>();
            if (allUnits.Any(IsConflicted))
                return;

            SvnUtil.ClientDo(c => c.Resolved(ModelerGui.Instance.Project.FilePath));

            // Any exception from deleting the merge marker is swallowed, so resolution still
            // counts as done even if the marker cannot be removed.
            try
            {
                File.Delete(ModelerGui.Instance.Project.MergeMarkerFilePath);
            }
            catch { }
        }

        /// <summary>
        /// Replaces the given unit with the copy from Subversion's head conflict file, which is
        /// "theirs". It runs only after the user confirms, and stops with an error if Subversion
        /// reports no conflict files for the project file.
        /// </summary>
        public static void ResolveUsingHead(IStorageUnit unit)
        {
            var confirm = Dialogs.AskWarning("This will replace your version of the document with theirs and cannot be undone. Are you sure?");
            if (!confirm)
                return;
                
            IProject project = ModelerGui.Instance.Project;

            string conflictBaseFile;
            string conflictHeadFile;
            // Only the head path is used here; the base path is ignored.
            if (!SvnUtil.GetConflictedFilePaths(project.FilePath, out conflictBaseFile, out conflictHeadFile))
            {
                Dialogs.Error("Unable to find conflicted files.");
                return;
            }

            ModelerGui.Instance.SaveSession();

            Dialogs.ProgressDo("Replacing document with theirs...", () =>
            {
                // ReplaceUnit is followed by MarkProjectFileAsResolved so that, if this was the
                // last conflicted unit, the project file's conflict is cleared too.
                ReplaceUnit(project, unit, conflictHeadFile);
                MarkProjectFileAsResolved();
            });

            project.RevStatusCache.Refresh();
            project.RaiseStructureChanged();

            ModelerGui.Instance.RestoreSession();
        }

        /// <summary>
        /// Keyed by unit ID. Enumerable.ToDictionary throws ArgumentException if two storage
        /// objects share an ID.
        /// </summary>
        public static Dictionary<Guid, IStorageUnit> BuildUnitDictionary(this IProject project)
        {
            return
                project.GetAllStorageObjects<IStorageUnit>()
                    .ToDictionary(unit => unit.ID);
        }

        /// <summary>
        /// Conflict flags are read from the unit itself and take precedence; the other kinds come
        /// from the statusItems entries stored under the unit's ID. The priority order is
        /// ContentsConflicted, TreeConflicted, Modified, Moved, Deleted, Added, Normal. For
        /// example, a unit with both an Added item and a Modified item reports Modified.
        /// </summary>
        public static ProjectStatusKind GetMaxStatus(IStorageUnit unit, MultiDictionary<Guid, ProjectStatusItem> statusItems)
        {
            if (IsConflicted(unit, ProjectStatusKind.ContentsConflicted))
                return ProjectStatusKind.ContentsConflicted;

            if (IsConflicted(unit, ProjectStatusKind.TreeConflicted))
                return ProjectStatusKind.TreeConflicted;

            var items = statusItems[unit.ID];
            if (items.Any(i => i.Status == ProjectStatusKind.Modified))
                return ProjectStatusKind.Modified;
            if (items.Any(i => i.Status == ProjectStatusKind.Moved))
                return ProjectStatusKind.Moved;
            if (items.Any(i => i.Status == ProjectStatusKind.Deleted))
                return ProjectStatusKind.Deleted;
            if (items.Any(i => i.Status == ProjectStatusKind.Added))
                return ProjectStatusKind.Added;

            return ProjectStatusKind.Normal;
        }

        /// <summary>
        /// Both conflict kinds share one icon. Normal and any kind not listed fall back to
        /// NormalIcon.
        /// </summary>
        public static Image GetIcon(this ProjectStatusKind status)
        {
            switch (status)
            {
                case ProjectStatusKind.Added:
                    return RevIcons.AddedIcon;
                case ProjectStatusKind.Deleted:
                    return RevIcons.DeletedIcon;
                case ProjectStatusKind.Moved:
                    return RevIcons.MovedIcon;
                case ProjectStatusKind.Modified:
                    return RevIcons.ModifiedIcon;
                case ProjectStatusKind.TreeConflicted:
                case ProjectStatusKind.ContentsConflicted:
                    return RevIcons.ConflictedIcon;
                default:
                    return RevIcons.NormalIcon;
            }
        }

        /// <summary>
        /// Used has its own icon here, while ProjectStatusKind has no case for it.
        /// </summary>
        public static Image GetIcon(DocumentStatusKind status)
        {
            switch (status)
            {
                case DocumentStatusKind.Added:
                    return RevIcons.AddedIcon;
                case DocumentStatusKind.Deleted:
                    return RevIcons.DeletedIcon;
                case DocumentStatusKind.Moved:
                    return RevIcons.MovedIcon;
                case DocumentStatusKind.Modified:
                    return RevIcons.ModifiedIcon;
                case DocumentStatusKind.Used:
                    return RevIcons.UsedIcon;
                default:
                    return RevIcons.NormalIcon;
            }
        }

        /// <summary>
        /// Resolves the object's stored type name to a CLR type through the type cache. It uses the
        /// registered image for that type and falls back to the generic object icon when none is
        /// registered.
        /// </summary>
        public static Image GetIcon(this MprObject mprObject)
        {
            Image icon = RevIcons.GenericObjectIcon;
            var cachedType = Database.TypeCache.GetCachedType(mprObject.Type);
            Type type = cachedType.Type;
            if (ImageRegistry.Has(type))
                icon = ImageRegistry.Get(type);
            return icon;
        }

        /// <summary>
        /// Works on the path relative to the project directory, split on both separator characters
        /// and lowercased, so matching ignores case and separator style. For example,
        /// "JavaSource/MyModule/proxies" gives three parts and is hidden, and "javasource/system"
        /// is hidden. If the path cannot be made relative it becomes "", which gives one empty part
        /// and matches no rule.
        /// </summary>
        public static bool IsIgnoreFile(IProject project, string filePath)
        {
            string path = PathUtil.ToRelativePath(filePath, project.ProjectDir) ?? "";
            string[] pathParts = path.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            string[] caselessParts = pathParts.Select(p => p.ToLowerInvariant()).ToArray();

            if (caselessParts.Length == 3
                && caselessParts[0] == "javasource"
                && caselessParts[2] == "proxies")
                return true;

            if (caselessParts.Length == 2
                && caselessParts[0] == "javasource"
                && caselessParts[1] == "system")
                return true;

            // Hides exactly one generated file, javasource/com/zenranix/core/core.java, and only
            // when it is compared part by part.
            if (caselessParts.Length == 5)
            {
                if (caselessParts.SequenceEqual(new[] { "javasource", "com", "zenranix", "core", "core.java" }))
                    return true;
            }

            // Entries are compared with an already lowercased single path part, so every entry
            // must be lowercase. That is why the project name is lowercased. For a project named
            // "Shop", the entries include "shop.mpr.bak" and "shop.mpr.lock".
            string[] hiddenFileNames =
                new[] { 
                    "deployment",
                    "releases".ToLowerInvariant(),
                    ".classpath", 
                    ".project",
                    ".zenranix-cache", 
                    project.Name.ToLowerInvariant() + ".mpr.bak",
                    project.Name.ToLowerInvariant() + ".mpr.lock",
                    "modeler-merge-marker".ToLowerInvariant()
                };
            // These names are hidden only directly under the project directory; the same name in a
            // subfolder gives more parts and is not hidden.
            if (caselessParts.Length == 1 && hiddenFileNames.Contains(caselessParts[0]))
               return true;

            // Any root-level file ending in ".launch" is hidden.
            if (caselessParts.Length == 1 && caselessParts[0].EndsWith(".launch"))
                return true;

            return false;
        }

        public static void RefreshProject(MprInfo baseMpr, IProject project, IProgressInfo info)
        {
            // Load project while taking into account changes from mpr file.
            bool dummy;
            var knownUnits = DetermineKnownUnits(baseMpr, project);
            Database.Do(project.FilePath, false, db =>
                db.Load<Project>(info, knownUnits, out dummy, true));
        }

        /// <summary>
        /// A base unit is reused only if it also exists in the head file and in memory, with the
        /// same contents hash and container, and with no conflict recorded in the head file. Units
        /// that fail any of these checks are left out of the dictionary.
        /// </summary>
        private static Dictionary<Guid, IStorageUnit> DetermineKnownUnits(
            MprInfo baseMpr, IProject project)
        {
            var delta = new Dictionary<Guid, IStorageUnit>();
            var existing = project.BuildUnitDictionary();
            var headMpr = MprLoader.LoadMpr(project.FilePath, null, false);
            foreach (var baseUnit in baseMpr.Units.Values)
            {
                MprUnit headUnit = headMpr.Units.GetOrDefault(baseUnit.UnitID, null);
                IStorageUnit existingUnit = 
                    existing.GetOrDefault(baseUnit.UnitID, null);
                if (headUnit != null && existingUnit != null
                    && headUnit.ContentsHash == baseUnit.ContentsHash
                    && headUnit.ContainerID == baseUnit.ContainerID
                    && headUnit.TreeConflict == TreeConflictType.None
                    && headUnit.ContentsConflicts.Count == 0)
                {
                    delta.Add(baseUnit.UnitID, existingUnit);
                }
            }
            // Added even if the project did not pass the checks above, so the reload keeps using
            // the current project object.
            delta[project.ID] = (IStorageUnit)project; // Keep the reference to the same project instance.
            return delta;
        }

        /// <summary>
        /// Returns false only when the user cancels the merge; every other path returns true or the
        /// result of the merge process. Unversioned projects and projects that already have a merge
        /// marker are passed through without a prompt. When Subversion reports no conflict files,
        /// the marker is deleted before returning.
        /// </summary>
        public static bool CheckProjectFileConflicted(IProject project)
        {
            if (!SvnUtil.IsVersioned(project.FilePath))
                return true;

            string conflictBaseFilePath;
            string conflictHeadFilePath;
            if (!SvnUtil.GetConflictedFilePaths(project.FilePath, out conflictBaseFilePath, out conflictHeadFilePath))
            {
                File.Delete(project.MergeMarkerFilePath);
                return true;
            }

            if (File.Exists(project.MergeMarkerFilePath))
                return true;

            // Decides only the wording of the prompt and step labels: "merged" when the conflict
            // came from a merge, "updated" otherwise.
            bool isMerge = DetermineConflictType(project.FilePath) == ConflictType.Merge;

            var answer = Dialogs.AskWarning(
                    string.Format("It appears that you {0} the project file outside of the Modeler. " +
                                    "Would you like to merge the model changes now?", isMerge ? "merged changes to" : "updated"),
                    new[] { "Merge the changes", "Cancel" },
                    "Merge the changes");

            if (answer == "Cancel")
                return false;

            RevUpdateState state = new RevUpdateState(project);
            state.ConflictBaseFilePath = conflictBaseFilePath;
            state.ConflictHeadFilePath = conflictHeadFilePath;
            state.IsProjectFileConflicted = true;

            // The steps run in order: back up the project, read the base MPR, convert the base
            // file, convert the head file, merge, reload the project, then refresh the status
            // cache. The conversion steps read their paths from state, which is why both conflict
            // paths are set before the steps are added.
            Process process = new Process("Merge Changes", false);

            RevUpdater.AddBackupProjectStep(process, state.Project.FilePath);
            RevUpdater.AddReadBaseMprStep(process, state);
            RevUpdater.AddConvertFileStep(process, state, s => s.ConflictBaseFilePath, 
                isMerge ? "start revision" : "original file");
            RevUpdater.AddConvertFileStep(process, state, s => s.ConflictHeadFilePath, 
                isMerge ? "end revision" : "their file");
            RevUpdater.AddMergeProjectFileStep(process, state);
            RevUpdater.AddRefreshProjectStep(process, state);
            state.Project.RevStatusCache.AddRefreshStep(process);
            
            return ProgressUtil.Run(process);
        }

        /// <summary>
        /// Relies on Subversion's naming: a merge conflict leaves a base file whose name contains
        /// ".merge-left.", while an update conflict does not. With no conflict files the result is
        /// None.
        /// </summary>
        public static ConflictType DetermineConflictType(string projectFilePath)
        {
            if (SvnUtil.GetConflictedFilePaths(projectFilePath, out string conflictBaseFilePath, out string conflictHeadFilePath))
            {
                if (!conflictBaseFilePath.Contains(".merge-left."))
                    return ConflictType.Update;
                else
                    return ConflictType.Merge;
            }
            else
                return ConflictType.None;
        }

        public static void RevertDeletedUnit(Guid unitID)
        {
            WithProjectBaseFileDo("Restoring...", (project, baseFilePath) =>
                RestoreUnit(project, baseFilePath, unitID));
        }

        /// <summary>
        /// Reads the unit from the base file and throws if it is not there. It stops after showing
        /// an error if the unit's container no longer exists. knownUnits is built before anything
        /// is inserted, so it holds only units that existed before the restore.
        /// </summary>
        private static void RestoreUnit(IProject project, string baseFilePath, Guid unitID)
        {
            MprUnit unit = MprLoader.LoadUnit(baseFilePath, unitID);
            if (unit == null)
                throw new InvalidOperationException(
                    "Unable to find unit " + unitID + " in file " + baseFilePath + ".");
            Guid containerId = unit.ContainerID;
            // The helper returns true when the container is missing, which means the restore must
            // stop.
            if (RestoreUnitCheckContainerExists(containerId))
                return;

            Dictionary<Guid, IStorageUnit> knownUnits = project.BuildUnitDictionary();
            RestoreUnitOnDisk(project, baseFilePath, unit, knownUnits);
            RestoreUnitInMemory(project, knownUnits);
            // Runs after the reload, because it looks the restored unit up in the newly loaded
            // project. Dictionary's indexer throws if the unit did not load.
            RestoreUnitFileSystem(project, unitID);
        }

        private static bool RestoreUnitCheckContainerExists(Guid containerId)
        {
            if (ModelerGui.Instance.Project.GetAllStorageObjects<IStorageUnit>()
                    .All(u => u.ID != containerId))
            {
                Dialogs.Error(
                    "Cannot restore a document whose container has been deleted. " +
                    "Please restore the container first.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts the unit into the project file, then recurses into its children as read from the
        /// base file. Children already present in the project are skipped, and so are their
        /// subtrees.
        /// </summary>
        private static void RestoreUnitOnDisk(
            IProject project, string baseFilePath, MprUnit sourceUnit, 
            Dictionary<Guid, IStorageUnit> knownUnits)
        {
            MprLoader.InsertUnit(project.FilePath, sourceUnit);
            IList<MprUnit> children = MprLoader.GetChildren(baseFilePath, sourceUnit.UnitID, true);
            foreach (MprUnit childUnit in children.Where(
                u => !knownUnits.ContainsKey(u.UnitID)))
            {
                RestoreUnitOnDisk(project, baseFilePath, childUnit, knownUnits);
            }
        }

        private static void RestoreUnitInMemory(IProject project, Dictionary<Guid, IStorageUnit> knownUnits)
        {
            bool foo;
            Database.Do(project.FilePath, false, db =>
                db.Load<Project>(null, knownUnits, out foo, true));
        }

        private static void RestoreUnitFileSystem(IProject project, Guid unitID)
        {
            var loadedUnit = project.BuildUnitDictionary()[unitID];
            var asFileSystemResource = loadedUnit as IFileSystemResource;
            if (asFileSystemResource != null)
                asFileSystemResource.UpdateFileSystemForRestore();
        }

        /// <summary>
        /// Same replacement as ResolveUsingHead, but the source is the cached base copy of the
        /// project file rather than the conflict head file. It does not mark any conflict as
        /// resolved.
        /// </summary>
        public static void RevertChangedDocument(IStorageUnit unit)
        {
            var confirm = Dialogs.AskWarning("This will replace your version of the document with the original version and cannot be undone. Are you sure?");
            if (!confirm)
                return;

            WithProjectBaseFileDo("Replacing document with original...", (project, baseFilePath) => ReplaceUnit(project, unit, baseFilePath));
        }

        /// <summary>
        /// Brings the base-file cache up to date before reading BaseFilePath, so action receives
        /// the current pristine copy. The status cache refresh runs inside the progress dialog; the
        /// structure change and session restore run after the dialog closes.
        /// </summary>
        private static void WithProjectBaseFileDo(string message, Action<IProject, string> action)
        {
            IProject project = ModelerGui.Instance.Project;

            ModelerGui.Instance.SaveSession();
            Dialogs.ProgressDo(true, false, info =>
            {
                info.ReportMessage(message);

                project.RevStatusCache.ProjectBaseFileCache.EnsureUpToDate(info);
                string baseFilePath = project.RevStatusCache.ProjectBaseFileCache.BaseFilePath;
                
                action(project, baseFilePath);
                
                project.RevStatusCache.DoRefresh(info);
            });
            project.RaiseStructureChanged();
            ModelerGui.Instance.RestoreSession();
        }

        internal static void SilentlyConvertIfNeeded(IProgressInfo info, string filePath)
        {
            if (IsConversionNeeded(filePath))
                SilentlyConvert(info, filePath);
        }

        /// <summary>
        /// Returns true when the stored schema differs or the file was saved by another modeler
        /// product version.
        /// </summary>
        static internal bool IsConversionNeeded(string filePath)
        {
            try
            {
                Metadata metadata = null;
                Database.Do(filePath, false, db => metadata = db.RetrieveMetadata());
                return
                    !metadata.IsSchemaIdentical || 
                    metadata.ProductVersion != ModelerVersion.GetVersionText();
            }
            catch (StorageException)
            {
                return false; // It will have to be converted, but not silently.
            }
        }

        /// <summary>
        /// Saves back to the same path only when loading succeeded; otherwise the file is left
        /// untouched.
        /// </summary>
        static private void SilentlyConvert(IProgressInfo info, string filePath)
        {
            LoadResult result = Loader30.DoLoad(info, filePath);
            if (result.Status == LoadResultStatus.Success)
                Saver.DoSave(result.Project, filePath, info);
        }

        /// <summary>
        /// Loads the replacement unit from the given file, applies it, and then detects identifier
        /// renames between the old and new versions. The renames are applied in a progress dialog
        /// run through MainForm.Execute, and StructureChanged is raised afterwards.
        /// </summary>
        private static void ReplaceUnit(IProject project, IStorageUnit oldUnit, string replacementFilePath)
        {
            UnitReplacer replacer = new UnitReplacer(project, oldUnit);

            MprUnit replacementUnit = replacer.LoadReplacement(replacementFilePath);
            replacer.ApplyReplacement(replacementUnit);
            IList<IdentifierRename> renames = replacer.DetectRenames();

            ModelerGui.Instance.MainForm.Execute(() =>
            {
                Dialogs.ProgressDo(true, false, info =>
                {
                    info.ReportMessage("Renaming...");
                    replacer.ApplyRenames(renames, info);
                });
            });

            project.RaiseStructureChanged();
        }
    }
}
