/*
 * Wraps a document object as a form object: the constructor stores the given object as Element,
 * which only this class can reassign afterwards.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
    /// <seealso cref="Zenranix.Modeler.Utility.Forms.FormObject" />
    [OldStyle("Use DocumentObjectForm instead.")]
    public class OldDocumentObjectForm<TObj> : FormObject
        where TObj : IDocumentObject
    {
        public OldDocumentObjectForm(TObj obj)
        {
            Element = obj;
        }

        public TObj Element { get; private set; }
    }
}
