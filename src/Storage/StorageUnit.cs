using System.Collections.Generic;
using System.ComponentModel;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Base for objects that are kept as a unit of their own in the project file (the project,
    /// modules, folders and documents).
    /// </summary>
    public abstract class StorageUnit : StorageObject, IStorageUnit
    {
        private readonly List<ContentsConflictItem> contentsConflicts = new List<ContentsConflictItem>();

        protected StorageUnit(IStorageUnit container)
        {
            StorageContainer = container;
        }

        [Browsable(false)]
        public IStorageUnit StorageContainer { get; set; }

        [Browsable(false)]
        public TreeConflictType TreeConflict { get; set; }

        [Browsable(false)]
        public IList<ContentsConflictItem> ContentsConflicts
        {
            get { return contentsConflicts; }
        }

        public virtual IProject GetProject()
        {
            // Walks up the containers; the project is its own container.
            IStorageUnit unit = this;
            while (unit != null && !(unit is IProject))
            {
                if (unit.StorageContainer == unit)
                    return null;
                unit = unit.StorageContainer;
            }
            return (IProject)unit;
        }
    }
}
