/*
 * Base form spec for editing one document object. The object is stored at construction; the title
 * is "Edit " followed by its title-cased type and name, and the help page and GetDocumentObject
 * both come from that same object.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.UIFramework.Forms;

    /// <summary>
    /// A base class for generic forms for document objects
    /// </summary>
    /// <typeparam name="T">The document type</typeparam>
    public abstract class DocumentObjectForm<T> : DefaultFormSpec, IDocumentObjectForm where T : IDocumentObject
    {
        protected DocumentObjectForm(T obj)
        {
            this.Element = obj;
        }

        protected T Element
        {
            // The private setter means only the constructor assigns the element.
            get; private set;
        }

        public override string Title
        {
            get { return "Edit " + StringUtil.TitleCase(Description.TypeAndName(this.Element)); }
        }

        public override string HelpPageName
        {
            get { return this.Element.GetHelpPageName(); }
        }

        public IDocumentObject GetDocumentObject()
        {
            return this.Element;
        }
    }
}
