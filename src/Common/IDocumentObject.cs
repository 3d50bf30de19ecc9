/*
 * Any object inside a document, able to report its document, folder, module and untyped container,
 * so code can walk upward from it.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;

    public interface IDocumentObject : IUndoManagerProvider, IStorageObject,
      IHelpPageNameProvider, IHasContext {
        IDocument GetDocument();
        IFolder GetFolderBase();
        IModule GetModule();
        IDocumentObject GetUntypedContainer();
    }
}
