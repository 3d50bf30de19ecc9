/*
 * Lets an object add its texts to a TextOccurrences collection.
 */
namespace Zenranix.Modeler.Texts
{
    public interface IHasTexts
    {
        void CollectTexts(TextOccurrences occurrences);
    }
}
