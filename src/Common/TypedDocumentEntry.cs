/*
 * Restricts a find-documents search to one document type. The explicit Match rejects other types
 * and passes matching ones to the virtual Match, which accepts all by default and can be
 * overridden to narrow the results.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
    public class TypedDocumentEntry<TDocument> : IFindDocumentsEntry
        where TDocument : class, IDocument
    {
        public TypedDocumentEntry(string name, IEnumerable<FindDocumentColumn> columns)
        {
            Name = name;
            // Copied into a list so the given sequence is enumerated only once.
            Columns = columns.ToList();
        }

        public string Name { get; private set; }
        public IEnumerable<FindDocumentColumn> Columns { get; private set; }

        bool IFindDocumentsEntry.Match(IDocument document)
        {
            var typed = document as TDocument;
            if (typed == null)
            {
                return false;
            }
            return Match(typed);
        }

        public virtual void CollectControls(IGroup grp)
        {
        }

        protected virtual bool Match(TDocument document)
        {
            return true;
        }
    }
}
