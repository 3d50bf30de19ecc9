/*
 * Holds one row of a find result: the document it belongs to, at most one element inside it, and a
 * list of column texts. The element is stored as its focus object rather than as given. AddText
 * appends texts in call order and returns the result, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    public class FindResult
    {
        private readonly IDocument document;
        private readonly List<string> columnValues;
        private IDocumentObject element;

        public FindResult(IDocument document)
        {
            this.document = document;
            columnValues = new List<string>();
            element = null;
        }

        public FindResult(IDocument document, IDocumentObject element, params string[] texts)
            : this(document)
        {
            SetElement(element);
            // Texts are appended in array order, which fixes the order of the column values.
            Array.ForEach(texts, t => AddText(t));
        }

        public IDocumentObject Element
        {
            get { return element; }
        }

        private FindResult SetElement(IDocumentObject newElement)
        {
            // A second call fails this precondition, so each result holds at most one element.
            Validate.Precondition(element == null, "there can be only one element per result");
            element = DocumentObjectUtil.GetFocusObject(newElement);
            return this;
        }

        public FindResult AddText(string text)
        {
            columnValues.Add(text);
            return this;
        }

        public IDocument Document
        {
            get { return document; }
        }

        public List<string> ColumnValues
        {
            get { return columnValues; }
        }
    }
}
