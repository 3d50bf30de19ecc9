/*
 * Describes a place inside a document as an object plus an optional detail string, so it can be
 * shown in result lists and navigated to. The document and the focus object are each resolved from
 * the wrapped object on first access and then cached. The module, document and element texts are
 * built from those cached values. GoTo opens the cached document in the editor at the focus
 * object.
 */
using System.Text;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// A document location where a location can be represented by a detail string as well.
    /// </summary>
    public class DocumentLocation : Location
    {
        /// <summary>
        /// The object as passed in; Object returns its focus object, not this one.
        /// </summary>
        private readonly IDocumentObject obj;
        private readonly string locationDetails;
        private IDocumentObject _focusObject;
        private IDocument _document;

        /// <summary>
        /// Both arguments must be non-null. An empty detail string, the default, means
        /// GetElementText shows no detail part.
        /// </summary>
        public DocumentLocation(IDocumentObject obj, string locationDetails = "")
        {
            Validate.ArgumentNotNull(obj, "obj");
            Validate.ArgumentNotNull(locationDetails, "locationDetails");
            this.obj = obj;
            this.locationDetails = locationDetails;
            _focusObject = null;
            _document = null;
        }

        public IDocument Document
        {
            get
            {
                if (_document == null)
                {
                    _document = obj.GetDocument();
                }
                return _document;
            }
        }

        public IDocumentObject Object
        {
            get
            {
                IDocumentObject obj = _focusObject;
                if (obj == null)
                {
                    // Caches the focus object of the wrapped object, so the lookup runs once; if
                    // it yields null, nothing is cached and the lookup repeats on the next read.
                    _focusObject = obj = DocumentObjectUtil.GetFocusObject(this.obj);
                }
                return obj;
            }
        }

        public string LocationDetails
        {
            get { return locationDetails; }
        }

        public override string ToString()
        {
            return Description.TypeAndName(Object);
        }

        public override void GoTo()
        {
            DocumentUtil.Edit(Document, Object);
        }

        public override string GetModuleText()
        {
            Core.IModule mx = Document.GetModule();
            if (mx != null)
                return mx.Name;

            // A dash is returned when the document belongs to no module.
            return "-";
        }

        public override string GetDocumentText()
        {
            var DocumentText = new StringBuilder(Description.Type(Document));

            var NamedDocument = Document as NamedDocument;
            if (NamedDocument != null)
                DocumentText.Append(" '").Append(NamedDocument.Name).Append("'");

            return DocumentText.ToString();
        }

        public override string GetElementText()
        {
            var ElementText = new StringBuilder();

            if (LocationDetails != "")
                ElementText.Append(LocationDetails);

            // Nothing is appended when the focus object is the document itself. With details
            // present, the text becomes the details, then " of ", then the three-argument
            // TypeAndName of the object.
            if (!ReferenceEquals(Object, Document))
            {
                if (ElementText.Length > 0)
                    ElementText.Append(" of ").Append(Description.TypeAndName(Object, true, true));
                else
                    ElementText.Append(Description.TypeAndName(Object));
            }

            // A dash is returned when there are neither details nor a separate focus object.
            if (ElementText.Length == 0)
                ElementText.Append("-");

            return ElementText.ToString();
        }
    }
}
