using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.MergeLib.ContentsAlgorithm;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.MergeLib.UnitsAlgorithm
{
    /// <summary>
    /// Three-way merge of the units of a project file: what head changed relative to base (units
    /// added, deleted, moved, contents changed) is carried into mine. A unit deleted on one side and
    /// changed on the other, or moved to two places, stays in mine with a tree conflict; a container
    /// that one side deleted while the other changed something in it is kept with a tree conflict
    /// too. Contents both sides changed are merged by ContentsMerger.
    /// </summary>
    public class UnitsMerger
    {
        private readonly MprInfo baseMpr;
        private readonly MprInfo headMpr;
        private readonly MprInfo mineMpr;
        private readonly Dictionary<Guid, MprUnit> written = new Dictionary<Guid, MprUnit>();
        private readonly HashSet<Guid> deleted = new HashSet<Guid>();

        public UnitsMerger(MprInfo baseMpr, MprInfo headMpr, MprInfo mineMpr)
        {
            this.baseMpr = baseMpr;
            this.headMpr = headMpr;
            this.mineMpr = mineMpr;
        }

        /// <summary>
        /// The units to write into mine (new or changed rows), after Run.
        /// </summary>
        public IEnumerable<MprUnit> Written
        {
            get { return written.Values; }
        }

        /// <summary>
        /// The IDs of the units to remove from mine, after Run.
        /// </summary>
        public IEnumerable<Guid> Deleted
        {
            get { return deleted; }
        }

        /// <summary>
        /// Whether the merge left tree or contents conflicts on any unit.
        /// </summary>
        public bool HasConflicts { get; private set; }

        public void Run()
        {
            var ids = baseMpr.Units.Keys.Union(headMpr.Units.Keys).Union(mineMpr.Units.Keys).ToList();
            foreach (var id in ids)
                MergeUnit(Get(baseMpr, id), Get(headMpr, id), Get(mineMpr, id));
            KeepContainers();
        }

        private static MprUnit Get(MprInfo mpr, Guid id)
        {
            MprUnit unit;
            return mpr.Units.TryGetValue(id, out unit) ? unit : null;
        }

        private void MergeUnit(MprUnit baseUnit, MprUnit headUnit, MprUnit mineUnit)
        {
            if (headUnit == null && mineUnit == null)
                return;
            if (mineUnit == null)
            {
                // Added in head, or deleted in mine: the deletion holds unless head changed it.
                if (baseUnit == null)
                    written[headUnit.UnitID] = Copy(headUnit, headUnit, headUnit.Contents, TreeConflictType.None, null);
                else if (!IsUnchanged(baseUnit, headUnit))
                    written[headUnit.UnitID] = Copy(headUnit, headUnit, headUnit.Contents, TreeConflictType.LocallyDeletedInRepositoryChanged, null);
                return;
            }
            if (headUnit == null)
            {
                // Added in mine, or deleted in head: the deletion is taken unless mine changed it.
                if (baseUnit == null)
                    return;
                if (IsUnchanged(baseUnit, mineUnit))
                    deleted.Add(mineUnit.UnitID);
                else
                    written[mineUnit.UnitID] = Copy(mineUnit, mineUnit, mineUnit.Contents, TreeConflictType.LocallyChangedInRepositoryDeleted, null);
                return;
            }

            var location = mineUnit;
            var treeConflict = mineUnit.TreeConflict;
            bool headMoved = baseUnit == null ? !SameLocation(headUnit, mineUnit) : !SameLocation(headUnit, baseUnit);
            bool mineMoved = baseUnit == null ? headMoved : !SameLocation(mineUnit, baseUnit);
            if (headMoved && !mineMoved)
                location = headUnit;
            else if (headMoved && !SameLocation(headUnit, mineUnit))
                treeConflict = TreeConflictType.LocallyMovedInRepositoryMoved;

            var contents = mineUnit.Contents;
            List<ContentsConflictItem> contentsConflicts = null;
            bool headChanged = baseUnit == null || headUnit.ContentsHash != baseUnit.ContentsHash;
            bool mineChanged = baseUnit == null || mineUnit.ContentsHash != baseUnit.ContentsHash;
            if (headChanged && headUnit.ContentsHash != mineUnit.ContentsHash)
            {
                if (!mineChanged)
                    contents = headUnit.Contents;
                else
                {
                    var merger = new ContentsMerger(baseUnit == null ? null : baseUnit.Contents, headUnit.Contents, mineUnit.Contents);
                    contents = merger.Run();
                    contentsConflicts = merger.Conflicts;
                }
            }
            if (location != mineUnit || treeConflict != mineUnit.TreeConflict || contents != mineUnit.Contents)
                written[mineUnit.UnitID] = Copy(mineUnit, location, contents, treeConflict, contentsConflicts);
        }

        /// <summary>
        /// A unit that stays in mine needs its container: one deleted by head while mine changed
        /// something in it is kept as in mine, one deleted by mine while head changed something in
        /// it comes back as in head; both get a tree conflict.
        /// </summary>
        private void KeepContainers()
        {
            bool changed = true;
            while (changed)
            {
                changed = false;
                var present = mineMpr.Units.Values.Where(u => !deleted.Contains(u.UnitID) && !written.ContainsKey(u.UnitID)).Concat(written.Values).ToList();
                var presentIds = new HashSet<Guid>(present.Select(u => u.UnitID));
                foreach (var unit in present)
                {
                    var containerID = unit.ContainerID;
                    if (containerID == unit.UnitID || presentIds.Contains(containerID))
                        continue;
                    var mineContainer = Get(mineMpr, containerID);
                    var headContainer = Get(headMpr, containerID);
                    if (mineContainer != null)
                    {
                        deleted.Remove(containerID);
                        written[containerID] = Copy(mineContainer, mineContainer, mineContainer.Contents, TreeConflictType.LocallyChangedInsideInRepositoryDeleted, null);
                    }
                    else if (headContainer != null)
                    {
                        written[containerID] = Copy(headContainer, headContainer, headContainer.Contents, TreeConflictType.LocallyDeletedInRepositoryChangedInside, null);
                    }
                    else
                    {
                        continue;
                    }
                    presentIds.Add(containerID);
                    changed = true;
                }
            }
            HasConflicts = written.Values.Any(u => u.TreeConflict != TreeConflictType.None || u.ContentsConflicts.Count > 0);
        }

        private static bool SameLocation(MprUnit a, MprUnit b)
        {
            return a.ContainerID == b.ContainerID && a.ContainmentName == b.ContainmentName;
        }

        private static bool IsUnchanged(MprUnit baseUnit, MprUnit unit)
        {
            return SameLocation(baseUnit, unit) && baseUnit.ContentsHash == unit.ContentsHash;
        }

        private static MprUnit Copy(MprUnit unit, MprUnit location, MprObject contents, TreeConflictType treeConflict, List<ContentsConflictItem> newConflicts)
        {
            var conflicts = new List<ContentsConflictItem>(unit.ContentsConflicts);
            if (newConflicts != null)
                conflicts.AddRange(newConflicts);
            return new MprUnit(unit.UnitID, location.ContainerID, location.ContainmentName, null, contents, treeConflict, conflicts);
        }
    }
}
