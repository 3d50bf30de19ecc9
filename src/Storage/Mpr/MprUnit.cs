using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Storage.Mpr
{
    /// <summary>
    /// One unit of a project file: where it sits (its container and the container's property
    /// that holds it), its contents and their hash, and its merge conflicts.
    /// </summary>
    public class MprUnit
    {
        private readonly List<ContentsConflictItem> contentsConflicts;

        public MprUnit(Guid unitID, Guid containerID, string containmentName, string contentsHash, MprObject contents,
            TreeConflictType treeConflict, List<ContentsConflictItem> contentsConflicts)
        {
            UnitID = unitID;
            ContainerID = containerID;
            ContainmentName = containmentName;
            ContentsHash = contentsHash;
            Contents = contents;
            TreeConflict = treeConflict;
            this.contentsConflicts = contentsConflicts ?? new List<ContentsConflictItem>();
        }

        public Guid UnitID { get; private set; }

        /// <summary>
        /// The ID of the object holding this unit; the project holds itself.
        /// </summary>
        public Guid ContainerID { get; private set; }

        /// <summary>
        /// The stored name of the container's property that holds this unit.
        /// </summary>
        public string ContainmentName { get; private set; }

        public string ContentsHash { get; private set; }

        /// <summary>
        /// The unit's object tree; null when the unit was read without its contents.
        /// </summary>
        public MprObject Contents { get; private set; }

        public TreeConflictType TreeConflict { get; set; }

        public List<ContentsConflictItem> ContentsConflicts
        {
            get { return contentsConflicts; }
        }

        public override string ToString()
        {
            return (Contents != null ? Contents.Type + " " : "") + UnitID;
        }
    }

    /// <summary>
    /// The units of a whole project file, by unit ID.
    /// </summary>
    public class MprInfo
    {
        public MprInfo(Dictionary<Guid, MprUnit> units)
        {
            Units = units;
        }

        public Dictionary<Guid, MprUnit> Units { get; private set; }
    }
}
