/*
 * Pairs a check of whether deletion is allowed with the delete operation itself.
 */
namespace Zenranix.Modeler.Common {
    public interface IDeletable {
        bool CanBeDeleted();
        void Delete();
    }
}
