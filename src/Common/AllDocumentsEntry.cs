/*
 * Accepts every document in a find-documents search, adds no filter controls, and offers one
 * Documentation column showing each document's compacted documentation text.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
    public class AllDocumentsEntry : IFindDocumentsEntry
    {
        public string Name
        {
            get { return "all documents"; }
        }

        public IEnumerable<FindDocumentColumn> Columns
        {
            get
            {
                // Each document listed under this entry is cast to IDocumentedObject to read its
                // documentation.
                yield return new FindDocumentColumn
                {
                    Name = "Documentation",
                    GetValue = d => StringUtil.Compactify(((IDocumentedObject) d).Documentation)
                };
            }
        }

        public bool Match(IDocument document)
        {
            return true;
        }

        public void CollectControls(IGroup grp)
        {
        }
    }
}
