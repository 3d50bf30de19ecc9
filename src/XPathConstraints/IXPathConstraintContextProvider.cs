using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.XPathConstraints
{
    /// <summary>
    /// Implement this interface for documents that can be used in an XPATH constraint
    /// </summary>
    public interface IXPathConstraintContextProvider : IDocumentObject, IHasContext
    {
        /// <summary>
        /// Returns the context used to evaluate XPath constraints for this document.
        /// </summary>
        XPathConstraintContext GetXPathConstraintContext();
    }
}
