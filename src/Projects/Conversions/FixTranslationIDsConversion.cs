/*
 * A one-time conversion that leaves each text with a single translation per language code, keeping
 * the longest one.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;

namespace Zenranix.Modeler.Projects.Conversions
{
    class FixTranslationIDsConversion : OneTimeConversionBase
    {
        public override string Name { get { return "FixTranslationIDsConversion"; }}

        public override void Convert(IProject project)
        {
            foreach (var text in project.GetAllStorageObjects<Text>())
            {
                // Grouping per language code keeps the longest text, so en: "Save" and "Save all"
                // become en: "Save all". Among texts of equal length the first one wins, because
                // OrderByDescending is stable.
                var translationsWithLanguageCodeAndLongestEqualText =
                    text.Items.GroupBy(t => t.LanguageCode, t => t.Text, GetLanguageCodeAndLongestText).ToList();
                // The list was materialized before Clear, because the grouping reads text.Items.
                text.Clear();
                foreach (var i in translationsWithLanguageCodeAndLongestEqualText)
                {
                    text.Set(i.Item1, i.Item2);
                }
            }
        }

        private static System.Tuple<string, string> GetLanguageCodeAndLongestText(string languageCode, IEnumerable<string> texts)
        {
            return System.Tuple.Create(languageCode, texts.OrderByDescending(t => t.Length).First());
        }
    }
}
