using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Groups the changes of one user action that spans several documents: every undo manager that
    /// changes while the transaction runs (documents report it through HandleChange) records the
    /// changes as one step with the transaction's description, kept or rolled back together.
    /// </summary>
    public class GlobalTransactionManager
    {
        private static int depth;
        private static string description;
        private static readonly List<UndoManager> changedUndoManagers = new List<UndoManager>();
        private static readonly Dictionary<UndoManager, int> marks = new Dictionary<UndoManager, int>();

        /// <summary>
        /// Whether a global transaction is running.
        /// </summary>
        public static bool InTransaction
        {
            get { return depth > 0; }
        }

        /// <summary>
        /// Raised when the outermost transaction has been kept, with the undo managers that changed in it.
        /// </summary>
        public event Action<HashSet<UndoManager>> AfterCommit;

        /// <summary>
        /// Registers an undo manager that is about to change; inside a transaction it joins it.
        /// </summary>
        public void HandleChange(UndoManager undoManager)
        {
            if (!InTransaction || undoManager == null || changedUndoManagers.Contains(undoManager))
                return;
            changedUndoManagers.Add(undoManager);
            marks[undoManager] = undoManager.JoinTransaction(description);
        }

        public void Do(string actionDescription, Action action)
        {
            DoConditionally(actionDescription, () =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Runs the action as a transaction; when it returns false (or throws) the changes are rolled
        /// back. Inside another transaction it joins that one. Returns what the action returned.
        /// </summary>
        public bool DoConditionally(string actionDescription, Func<bool> action)
        {
            if (InTransaction)
                return action();

            depth++;
            description = actionDescription;
            bool result = false;
            try
            {
                result = action();
            }
            finally
            {
                depth--;
                var undoManagers = new HashSet<UndoManager>(changedUndoManagers);
                var ordered = new List<UndoManager>(changedUndoManagers);
                var startMarks = new Dictionary<UndoManager, int>(marks);
                changedUndoManagers.Clear();
                marks.Clear();
                description = null;
                foreach (var undoManager in ordered)
                    undoManager.EndStep(result, startMarks[undoManager]);
                if (result && undoManagers.Count > 0)
                    AfterCommit?.Invoke(undoManagers);
            }
            return result;
        }
    }
}
