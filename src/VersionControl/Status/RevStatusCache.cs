/*
 * Keeps a list of status items describing how the working project file differs from its versioned
 * base: a conversion notice when Modeler versions differ, per-unit conflicts, and added, moved,
 * modified or deleted units found by diffing the base MPR against the current one. DoRefresh
 * rebuilds the whole list, and RefreshUnits rebuilds only the items for given units using the base
 * loaded by the last full refresh. Both raise SomethingChanged. Conflict items are added before
 * diff items so that diffs for conflicted units can be suppressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.MergeLib.ContentsAlgorithm.Diff;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.VersionControl.Status
{
    public class RevStatusCache
    {
        public RevStatusCache(IProject project, string projectFilePath)
        {
            this.project = project;
            this.projectFilePath = projectFilePath;
            projectBaseFileCache = new RevProjectBaseFileCache(projectFilePath);
            baseMpr = null;
            items = new List<ProjectStatusItem>();

            // The constructor performs a full refresh immediately under a progress dialog.
            Refresh();
        }

        public event Action SomethingChanged;

        public RevProjectBaseFileCache ProjectBaseFileCache
        {
            get { return projectBaseFileCache; }
        }

        public IList<ProjectStatusItem> Items
        {
            // Returns a copy, so callers can't change the cached list.
            get { return items.ToList(); }
        }

        public ConflictType ConflictType { get; private set; }

        public void Refresh()
        {
            Dialogs.ProgressDo(false, false, DoRefresh);
        }

        public void AddRefreshStep(Process process)
        {
            // Runs the same DoRefresh as Refresh, but as a step of a caller's process instead of
            // under its own dialog.
            process.AddStep("Refresh status information...", false, DoRefresh);
        }

        public void DoRefresh(IProgressInfo info)
        {
            // info may be null, and in that case progress reporting is skipped.
            if (info != null)
                info.ReportMessage("Refreshing status information...");

            // The list is rebuilt from scratch in a fixed order: conversion item, then conflicts,
            // then diff items.
            items.Clear();

            projectBaseFileCache.EnsureUpToDate(info);

            CheckProjectConverted();

            string baseFilePath = projectBaseFileCache.BaseFilePath;

            // The base is kept in a field because RefreshUnits and the deletion checks in
            // AddStatusItems rely on it.
            baseMpr = MprLoader.LoadMpr(baseFilePath, null, false);

            ConflictType = RevUtil.DetermineConflictType(projectFilePath);

            MprInfo mineMpr = MprLoader.LoadMpr(projectFilePath, null, false);

            Differ differ = new Differ(baseMpr, mineMpr);

            List<DiffItem> diffs = differ.Diff();

            // Conflicts must be collected before AddStatusItems, which checks for them to skip
            // diffs.
            foreach (IStorageUnit unit in project.GetAllStorageObjects<IStorageUnit>())
            {
                CheckConflicts(items, unit);
            }

            AddStatusItems(diffs, RevUtil.BuildUnitDictionary(project),
                baseFilePath);

            RaiseSomethingChanged();
        }

        private void CheckProjectConverted()
        {
            string currentVersion = ModelerVersion.GetVersionText();
            string baseVersion = projectBaseFileCache.BaseModelerVersion;
            if (baseVersion != currentVersion)
            {
                items.Add(new ProjectConversionItem(project, baseVersion, currentVersion));
            }
        }

        public void RefreshUnits<TUnit>(IList<TUnit> units) where TUnit : IStorageUnit
        {
            // Returns without any change while no base has been loaded.
            if (baseMpr == null)
                return;

            IEnumerable<Guid> unitIDs = units.Select(u => u.ID);
            // All existing items for these units are removed first, so repeated calls don't
            // duplicate them.
            items.RemoveAll(i => unitIDs.Contains(i.UnitID));
            foreach (TUnit unit in units)
            {
                CheckConflicts(items, unit);
            }

            List<MprUnit> mineUnits = MprLoader.LoadUnits(projectFilePath, unitIDs, false);
            List<DiffItem> result = new List<DiffItem>();
            foreach (MprUnit mineUnit in mineUnits)
            {
                // A unit absent from the base yields null here, and DiffUnit gets null as the base
                // unit.
                MprUnit baseUnit = baseMpr.Units.GetOrDefault(mineUnit.UnitID);
                Differ.DiffUnit(result, baseUnit, mineUnit);
            }
            Dictionary<Guid, IStorageUnit> unitDict = units.Cast<IStorageUnit>().ToDictionary(u => u.ID);
            // unitDict holds only the refreshed units, so a deletion is reported only when its
            // former container is one of them.
            AddStatusItems(result, unitDict, "");

            RaiseSomethingChanged();
        }

        private void AddStatusItems(IEnumerable<DiffItem> diffs, Dictionary<Guid, IStorageUnit> unitDict, string baseFilePath)
        {
            foreach (DiffItem diff in diffs) 
            {
                // A deletion is reported only when its former container still exists. For example,
                // deleting a folder with two documents reports just the folder, because the
                // documents' container is gone too.
                if (diff.Type == DiffItemType.Deleted &&
                    !unitDict.ContainsKey(baseMpr.Units[diff.UnitID].ContainerID))
                {
                    continue;
                }

                // A modification is hidden when the unit already has a contents conflict item.
                // Additions and moves are hidden when it has a tree conflict item.
                if (diff.Type == DiffItemType.Modified)
                {
                    bool ignore = items.Exists(i => 
                        i.UnitID == diff.UnitID && 
                        i.Status == ProjectStatusKind.ContentsConflicted);
                    if (ignore)
                        continue;
                }
                if (diff.Type == DiffItemType.Added || 
                    diff.Type == DiffItemType.Moved)
                {
                    bool ignore = items.Exists(i =>
                        i.UnitID == diff.UnitID &&
                        i.Status == ProjectStatusKind.TreeConflicted);
                    if (ignore)
                        continue;
                }

                items.Add(CreateStatusItem(diff, unitDict,
                    baseFilePath, projectFilePath));
            }
        }

        private void RaiseSomethingChanged()
        {
            if (SomethingChanged != null)
                SomethingChanged();
        }

        private static ProjectStatusItem CreateStatusItem(DiffItem diff, 
            Dictionary<Guid, IStorageUnit> unitDict, string baseFilePath, 
            string mineFilePath)
        {
            switch (diff.Type) 
            {
                case DiffItemType.Added:
                    CheckUnitID(diff, unitDict, mineFilePath);
                    // CheckUnitID throws with the unit's MPR type when the unit is missing from
                    // the dictionary, instead of failing on the dictionary lookup.
                    return new AddedStatusItem(unitDict[diff.UnitID]);
                case DiffItemType.Moved:
                    CheckUnitID(diff, unitDict, mineFilePath);
                    return new MovedStatusItem(unitDict[diff.UnitID]);
                case DiffItemType.Modified:
                    CheckUnitID(diff, unitDict, mineFilePath);
                    return new ModifiedStatusItem(unitDict[diff.UnitID]);
                case DiffItemType.Deleted:
                    return CreateDeleteStatusItem(diff.UnitID, baseFilePath);
                default:
                    throw new InvalidOperationException("Unknown diff item type: " + diff.Type);
            } 
        }

        private static void CheckUnitID(DiffItem diff, Dictionary<Guid, IStorageUnit> unitDict, string mineFilePath)
        {
            if (unitDict.ContainsKey(diff.UnitID))
                return;

            MprUnit mprUnit = MprLoader.LoadUnit(mineFilePath, diff.UnitID);

            throw new InvalidOperationException(
                string.Format("Could not create {0} status item for unitID '{1}' of type '{2}'.",
                diff.Type, diff.UnitID, mprUnit.Contents.Type));
        }

        /// <summary>
        /// Deleted units no longer exist in the project, so their type, name and container chain
        /// are read from the base file.
        /// </summary>
        private static ProjectStatusItem CreateDeleteStatusItem(Guid unitID, string baseFilePath)
        {
            string unitName;
            Type unitType;
            Guid containerID;

            MprUnit mprUnit = MprLoader.LoadUnit(baseFilePath, unitID);
            ExtractUnitInfo(mprUnit, out unitType, out unitName, out containerID);
            string moduleName = unitName;
            Type containerType = unitType;

            // Walks up the container chain while the current type is a Folder or IDocument, ending
            // at the name of the first ancestor that is neither. A unit that is itself neither
            // keeps its own name. The name becomes empty if an ancestor can't be loaded.
            while (typeof(Folder).IsAssignableFrom(containerType) || 
                typeof(IDocument).IsAssignableFrom(containerType)) 
            {
                MprUnit container = MprLoader.LoadUnit(baseFilePath, containerID);
                if (container == null)
                {
                    moduleName = "";
                    break;
                }
                ExtractUnitInfo(container, out containerType, out moduleName, 
                    out containerID);
            }

            return new DeletedStatusItem(unitID, unitType, unitName, 
                moduleName);
        }

        private static void ExtractUnitInfo(MprUnit mprUnit, 
            out Type unitType, out string unitName, out Guid containerID)
        {
            unitType = Database.TypeCache.GetCachedType(mprUnit.Contents.Type).Type;
            // A missing Name property becomes an empty string.
            unitName = (string) mprUnit.Contents["Name"] ?? "";
            containerID = mprUnit.ContainerID;
        }

        private static void CheckConflicts(List<ProjectStatusItem> result,
            IStorageUnit unit)
        {
            // A unit can get both a contents conflict item and a tree conflict item.
            if (RevUtil.IsConflicted(unit, ProjectStatusKind.ContentsConflicted))
            {
                result.Add(new ContentsConflictStatusItem(unit));
            }
            if (RevUtil.IsConflicted(unit, ProjectStatusKind.TreeConflicted))
            {
                result.Add(new TreeConflictStatusItem(unit));
            }
        }

        public bool HasConflicts()
        {
            // Matches any item deriving from ConflictStatusItem in the last refreshed list.
            return items.Exists(i => i is ConflictStatusItem);
        }

        private readonly IProject project;
        private readonly string projectFilePath;
        private readonly RevProjectBaseFileCache projectBaseFileCache;
        private MprInfo baseMpr;
        private readonly List<ProjectStatusItem> items;
    }
}
