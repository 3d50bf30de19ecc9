namespace Zenranix.Modeler.Operations.History.Diffs
{
    /// <summary>
    /// Passed to the listeners of UndoManager.BeforeCommit: a listener may cancel the commit, which
    /// rolls the changes of the action back.
    /// </summary>
    public class BeforeCommitEventArgs
    {
        public BeforeCommitEventArgs(string actionDescription)
        {
            ActionDescription = actionDescription;
        }

        public string ActionDescription { get; private set; }

        public bool Cancel { get; set; }
    }
}
