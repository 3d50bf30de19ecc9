/*
 * Classifies a story as either a feature or a bug.
 */
namespace Zenranix.Modeler.Sprintr
{
    public enum StoryType
    {
        Feature,
        Bug
    }
}
