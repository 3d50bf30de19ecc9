/*
 * A named results column whose getter computes its text for each document.
 */
using System;

namespace Zenranix.Modeler.Common
{
    public class FindDocumentColumn
    {
        public string Name { get; set; }
        public Func<IDocument, string> GetValue { get; set; }
    }
}
