using System;

namespace Zenranix.Modeler.Storage.Mpr
{
    /// <summary>
    /// What one side of a merge did to an object.
    /// </summary>
    public enum ModificationType
    {
        None,
        Modified,
        Moved,
        Deleted,
        /// <summary>The object was not changed, but a change on the other side needs it.</summary>
        Used
    }

    /// <summary>
    /// A conflict on one object of a unit: what the incoming (head) and the local (mine) side did
    /// to it.
    /// </summary>
    public class ContentsConflictItem
    {
        public ContentsConflictItem(Guid id, ModificationType headModification, ModificationType mineModification)
        {
            ID = id;
            HeadModification = headModification;
            MineModification = mineModification;
        }

        public Guid ID { get; private set; }

        public ModificationType HeadModification { get; private set; }

        public ModificationType MineModification { get; private set; }
    }
}
