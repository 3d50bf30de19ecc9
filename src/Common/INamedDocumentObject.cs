using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// A document object with a name, such as a document, an entity, an association or a parameter.
    /// </summary>
    public interface INamedDocumentObject : IDocumentObject, INamedObject
    {
    }
}
