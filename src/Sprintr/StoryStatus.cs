/*
 * Lists the workflow states of a story; Open carries the description To-do.
 */
namespace Zenranix.Modeler.Sprintr
{
    public enum StoryStatus
    {
        [System.ComponentModel.Description("To-do")]
        Open,
        Running,
        Done
    }
}
