namespace Zenranix.Modeler.Storage {
    using Zenranix.Modeler.Projects;

    public interface IStorageUnit : IStorageObject {
        /// <summary>
        /// A storage unit can always reach its owning project.
        /// </summary>
        IProject GetProject();
    }
}
