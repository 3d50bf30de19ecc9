namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// An object whose changes are recorded by an undo manager (that of its document); null when it
    /// has none (yet).
    /// </summary>
    public interface IUndoManagerProvider
    {
        UndoManager GetUndoManager();
    }
}
