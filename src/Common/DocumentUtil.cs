namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Plugins;

    /// <summary>
    /// Utilities for working with documents.
    /// </summary>
    public static class DocumentUtil
    {
        /// <summary>
        /// Edits the specified document.
        /// </summary>
        /// <param name="document">
        /// The document to edit.
        /// </param>
        public static void Edit(this IDocument document, IDocumentObject focusObject = null, bool isNew = false)
        {
            // A null document is ignored, so callers may pass the result of a lookup that can
            // fail.
            if (document == null)
            {
                return;
            }

            // The registry maps each document to its type, and editing is dispatched to that type.
            var type = DocumentTypeRegistry.Instance.Get(document);
            type.Edit(document, focusObject, isNew);
        }
        
        /// <summary>
        /// Determines if a document has a model editor
        /// </summary>
        public static bool HasModelEditor(this IDocument document)
        {
            // This reports HasModalEditor; the method name says "model" but the value is the
            // modal-editor flag.
            return DocumentTypeRegistry.Instance.Get(document).HasModalEditor;
        }
    }
}
