namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The actions of the Edit menu that an editor handles.
    /// </summary>
    public enum EditAction
    {
        Undo,
        Redo,
        Copy,
        Paste,
        Delete
    }
}
