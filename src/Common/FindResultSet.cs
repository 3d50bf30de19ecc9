/*
 * Collects find results together with the column names they are shown under. The column names are
 * fixed at construction and exposed read-only. The result list can be appended to or replaced as a
 * whole.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    public class FindResultSet
    {
        private List<FindResult> results;
        private readonly List<string> columns;

        public FindResultSet(params string[] columnNames)
        {
            results = new List<FindResult>();
            // The names are copied into a new list, so later changes to the caller's array do not
            // change the columns.
            columns = new List<string>(columnNames);
        }

        public List<FindResult> Results
        {
            get { return results; }
            // Assigning swaps the list itself; results added before stay in the old list.
            set { results = value; }
        }

        public ReadOnlyList<string> Columns
        {
            get { return columns.ReadOnly(); }
        }

        public void Add(FindResult findResult)
        {
            results.Add(findResult);
        }

        public void Add(IDocument document)
        {
            results.Add(new FindResult(document));
        }

        public void Add(IDocument document, IDocumentObject element, params string[] texts)
        {
            results.Add(new FindResult(document, element, texts));
        }
    }
}
