/*
 * Lists three action modes: check and then do, check only, or do only.
 */
namespace Zenranix.Modeler.Common
{
    public enum ActionMode
    {
        CheckAndDo,
        Check,
        Do
    }
}
