/*
 * Base for a document type tied to one document class T. Edit hands the document to the GUI
 * together with a factory that builds the editor through CreateEditor. Name drives LowerName and
 * LowerNamePlural, and GetFindDocumentColumns gathers search columns by passing a fresh collector
 * to the overridable CollectFindDocumentColumns hook.
 */
namespace Zenranix.Modeler.Common
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public abstract class DocumentType<T> : IDocumentType
        where T : IDocument
    {
        public void Edit(IDocument document, IDocumentObject focusObject = null, bool isNew = false)
        {
            ModelerGui.Instance.EditDocument(document, () =>
            {
                // The cast to T throws InvalidCastException if the document is of another type.
                return CreateEditor((T)document);
            }, focusObject, isNew);
        }

        protected abstract Control CreateEditor(T publishedWebService);

        public abstract string Name { get; }
        public Type Type
        {
            get { return typeof (T); }
        }

        public virtual string LowerName
        {
            get { return Name.ToLowerInvariant(); }
        }

        protected string LowerNamePlural
        {
            // The plural is formed by appending "s", so "form" becomes "forms".
            get { return LowerName + "s"; }
        }

        public abstract Image Icon { get; }

        public virtual bool Visible
        {
            get { return true; }
        }

        public virtual float Weight
        {
            get { return 1.0f; }
        }

        public abstract bool HasModalEditor { get; }

        protected System.Collections.Generic.IEnumerable<FindDocumentColumn> GetFindDocumentColumns()
        {
            var collector = new FindDocumentColumnCollector<T>();
            this.CollectFindDocumentColumns(collector);
            return collector.Columns;
        }

        protected virtual void CollectFindDocumentColumns(FindDocumentColumnCollector<T> collector)
        {
        }
    }
}
