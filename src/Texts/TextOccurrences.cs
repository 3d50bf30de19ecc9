/*
 * Gathers text occurrences in a set that allows each text only once. Null arguments and repeated
 * texts are rejected with exceptions. Callers can read a snapshot of all occurrences or search
 * them for one text.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using System.Linq;

namespace Zenranix.Modeler.Texts
{
    public class TextOccurrences
    {
        private readonly HashSet<TextOccurrence> collection;

        internal TextOccurrences()
        {
            collection = new HashSet<TextOccurrence>();
        }

        public void AddOccurrence(IDocumentObject obj, Text text)
        {
            if (text == null) throw new ArgumentNullException("text");

            if (obj == null) throw new ArgumentNullException("obj");

            // The set uses TextOccurrence equality, which looks only at the text. Adding an equal
            // text from a different object therefore throws as a duplicate.
            if (!collection.Add(new TextOccurrence(obj, text)))
                throw new InvalidOperationException("text already in occurrences");
        }

        internal ReadOnlyList<TextOccurrence> Occurrences
        {
            // Each read copies the set into a new read-only list, so later additions do not change
            // an earlier snapshot.
            get { return collection.ToList().ReadOnly(); }
        }

        internal List<TextOccurrence> FindAllOccurrencesOf(Text text)
        {
            var occurrences = new List<TextOccurrence>();
            // A linear scan of the whole set using the == operator on Text. When nothing matches,
            // a new empty list is returned.
            foreach (var occurrence in collection)
            {
                if (occurrence.Text == text)
                {
                    occurrences.Add(occurrence);
                }
            }

            return occurrences;
        }
    }
}
