/*
 * Fluent builder of find-document columns for documents of type T; each Column call appends a
 * column whose untyped getter casts the document to T before calling the typed one.
 */
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Common
{
    public class FindDocumentColumnCollector<T>
        where T : IDocument
    {
        public FindDocumentColumnCollector()
        {
            Columns = new List<FindDocumentColumn>();
        }

        public List<FindDocumentColumn> Columns { get; private set; }

        public FindDocumentColumnCollector<T> Column(string name, Func<T, string> getValue)
        {
            Columns.Add(new FindDocumentColumn {Name = name, GetValue = d => getValue((T) d)});
            return this;
        }
    }
}
