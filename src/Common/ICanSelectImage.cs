/*
 * An object whose image identifier can be read and set, within a document-object context and undo
 * support.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Core;
    using Zenranix.Modeler.Images;
    using Zenranix.Modeler.Utility;

    public interface ICanSelectImage : IUndoManagerProvider {
        IDocumentObject Context { get; }
        ImageIdentifier ImageId { get; set; }
    }
}
