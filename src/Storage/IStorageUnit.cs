namespace Zenranix.Modeler.Storage {
    using System.Collections.Generic;
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Storage.Mpr;

    public interface IStorageUnit : IStorageObject, Projects.IHasContext {
        /// <summary>
        /// A storage unit can always reach its owning project.
        /// </summary>
        IProject GetProject();

        /// <summary>
        /// The unit that holds this one; the project holds itself.
        /// </summary>
        IStorageUnit StorageContainer { get; set; }

        TreeConflictType TreeConflict { get; set; }

        IList<ContentsConflictItem> ContentsConflicts { get; }
    }
}
