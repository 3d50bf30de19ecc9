using Zenranix.Modeler.Common;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Texts
{
    public static class TextProviderUtil
    {
        /// <summary>
        /// Walks every IHasTexts object under the storage unit and lets each add its texts to the
        /// shared occurrences collection. The callback returns true for every object.
        /// </summary>
        public static void CollectTexts(this IStorageUnit root, TextOccurrences occurrences)
        {
            NamedDocument.ForEachObjectDo<IHasTexts>(root, provider =>
                                                {
                                                    provider.CollectTexts(occurrences);
                                                    return true;
                                                });
        }
    }
}
