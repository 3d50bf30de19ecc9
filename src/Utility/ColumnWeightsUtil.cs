/*
 * Helpers for the integer weights of table columns: applying a saved semicolon-separated string,
 * and resetting to an even split that sums to 100.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Utility
{
    public static class ColumnWeightsUtil
    {
        public static void UpdateWithString(this IList<int> columnWeights, string text)
        {
            // A part that is not an integer makes int.Parse throw; a count different from the
            // current column count leaves the weights untouched, e.g. "30;70" is ignored for three
            // columns.
            var parse = new List<int>(text.Split(';').Select(int.Parse));

            if (parse.Count != columnWeights.Count)
            {
                return;
            }

            for (int i = 0; i < parse.Count; i++)
            {
                columnWeights[i] = parse[i];
            }
        }

        public static void ResetWeights(IDocumentObject getDocument, IList<int> weights, int nrOfColumns)
        {
            // The whole reset is recorded as one undoable step.
            UndoManager.Do(getDocument, "reset column widths", () =>
            {
                weights.Clear();
                // Integer division leaves a remainder, which the last column absorbs: three
                // columns give 33, 33 and 34.
                int part = 100/nrOfColumns;
                int sum = 0;

                for (int i = 0; i < nrOfColumns; i++)
                {
                    if (i == nrOfColumns - 1)
                    {
                        weights.Add(100 - sum);
                    }
                    else
                    {
                        weights.Add(part);
                        sum += part;
                    }
                }
            });
        }
    }
}
