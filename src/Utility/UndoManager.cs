using System;
using System.Collections.Generic;
using Zenranix.Modeler.Operations.History.Diffs;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// One change that an undo manager can take back and apply again.
    /// </summary>
    internal interface IUndoableChange
    {
        void Undo();
        void Redo();
    }

    /// <summary>
    /// The undo history of one document. Changes to undo-aware fields and lists are recorded in the
    /// step of the action (Do, PropDo, TransactionDo) they are made in; Undo takes the last step
    /// back, Redo applies it again. Changes made outside any action (loading, reverting) are not
    /// recorded. While the manager is disabled (the document is not open in an editor) nothing is
    /// recorded, and disabling it forgets the history.
    /// </summary>
    public class UndoManager
    {
        private sealed class Step
        {
            public Step(string description)
            {
                Description = description;
            }

            public string Description { get; set; }
            public readonly List<IUndoableChange> Changes = new List<IUndoableChange>();
        }

        private sealed class CustomChange : IUndoableChange
        {
            private readonly Action doAction;
            private readonly Action undoAction;

            public CustomChange(Action doAction, Action undoAction)
            {
                this.doAction = doAction;
                this.undoAction = undoAction;
            }

            public void Undo()
            {
                RunUnrecorded(undoAction);
            }

            public void Redo()
            {
                RunUnrecorded(doAction);
            }
        }

        /// <summary>
        /// Above zero while changes must not be recorded anywhere: while a step is undone or redone
        /// and while the code of a custom action runs.
        /// </summary>
        [ThreadStatic]
        private static int unrecordedDepth;

        private readonly Stack<Step> undoStack = new Stack<Step>();
        private readonly Stack<Step> redoStack = new Stack<Step>();
        private Step currentStep;
        private int depth;
        private Step savedStep;
        private bool enabled;

        /// <summary>
        /// Raised before each change, so that a running global transaction can register the manager.
        /// </summary>
        public event Action BeforeChange;

        /// <summary>
        /// Raised when an action with changes ends; a listener may cancel it, which rolls it back.
        /// </summary>
        public event Action<BeforeCommitEventArgs> BeforeCommit;

        /// <summary>
        /// Raised after an action with changes has been recorded, and after an undo or redo.
        /// </summary>
        public event Action AfterCommit;

        public event Action IsModifiedChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled && !value)
                    Clear();
                enabled = value;
            }
        }

        /// <summary>
        /// Whether the recorded history has moved away from where it was last saved.
        /// </summary>
        public bool IsModified
        {
            get { return TopStep != savedStep; }
        }

        public bool CanUndo
        {
            get { return currentStep == null && undoStack.Count > 0; }
        }

        public bool CanRedo
        {
            get { return currentStep == null && redoStack.Count > 0; }
        }

        /// <summary>
        /// The description of the step that Undo takes back; empty when there is none.
        /// </summary>
        public string UndoDescription
        {
            get { return undoStack.Count > 0 ? undoStack.Peek().Description : ""; }
        }

        public string RedoDescription
        {
            get { return redoStack.Count > 0 ? redoStack.Peek().Description : ""; }
        }

        private Step TopStep
        {
            get { return undoStack.Count > 0 ? undoStack.Peek() : null; }
        }

        /// <summary>
        /// Runs the action as one undo step of the object's undo manager. Inside another action its
        /// changes join that action's step.
        /// </summary>
        public static void Do(IUndoManagerProvider obj, string description, Action action)
        {
            TransactionDo(obj, description, () =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Do for the change of one property: the step is called "change (property)".
        /// </summary>
        public static void PropDo(IUndoManagerProvider obj, string propertyDescription, Action action)
        {
            Do(obj, "change " + propertyDescription, action);
        }

        /// <summary>
        /// Runs the action as one step; when it returns false (or throws) its changes are rolled
        /// back. Returns what the action returned.
        /// </summary>
        public static bool TransactionDo(IUndoManagerProvider obj, string description, Func<bool> action)
        {
            var undoManager = obj == null ? null : obj.GetUndoManager();
            if (undoManager == null)
                return action();
            return undoManager.Run(description, action);
        }

        /// <summary>
        /// Runs the action without recording it: its changes cannot be undone.
        /// </summary>
        public static void JustDo(IUndoManagerProvider obj, Action action)
        {
            RunUnrecorded(action);
        }

        /// <summary>
        /// Runs doAction now and records it in the current step with undoAction as its opposite. The
        /// changes the two make are not recorded themselves.
        /// </summary>
        public static void AddAction(IUndoManagerProvider obj, Action doAction, Action undoAction)
        {
            var undoManager = obj == null ? null : obj.GetUndoManager();
            if (undoManager != null)
                undoManager.OnBeforeChange();
            RunUnrecorded(doAction);
            if (undoManager != null)
                undoManager.Record(new CustomChange(doAction, undoAction));
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            bool wasModified = IsModified;
            var step = undoStack.Pop();
            OnBeforeChange();
            RunUnrecorded(() =>
            {
                for (int i = step.Changes.Count - 1; i >= 0; i--)
                    step.Changes[i].Undo();
            });
            redoStack.Push(step);
            AfterStepMoved(wasModified);
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            bool wasModified = IsModified;
            var step = redoStack.Pop();
            OnBeforeChange();
            RunUnrecorded(() =>
            {
                foreach (var change in step.Changes)
                    change.Redo();
            });
            undoStack.Push(step);
            AfterStepMoved(wasModified);
        }

        /// <summary>
        /// The document has been saved: the current state is the unmodified one.
        /// </summary>
        public void MarkAsSaved()
        {
            bool wasModified = IsModified;
            savedStep = TopStep;
            RaiseIfModifiedChanged(wasModified);
        }

        /// <summary>
        /// Forgets the whole history; the document counts as unmodified.
        /// </summary>
        public void Clear()
        {
            bool wasModified = IsModified;
            undoStack.Clear();
            redoStack.Clear();
            savedStep = null;
            RaiseIfModifiedChanged(wasModified);
        }

        /// <summary>
        /// Opens a step (or joins the open one) that only ends with the matching EndStep.
        /// </summary>
        private void BeginStep(string description)
        {
            if (depth == 0)
                currentStep = new Step(description);
            depth++;
        }

        /// <summary>
        /// Used by a global transaction to group the changes of this manager: like BeginStep, but
        /// an action that is already running gets the transaction's description, which encloses it.
        /// Returns where the transaction's changes start in the step, for EndStep.
        /// </summary>
        internal int JoinTransaction(string description)
        {
            if (currentStep != null)
                currentStep.Description = description;
            BeginStep(description);
            return currentStep.Changes.Count;
        }

        /// <summary>
        /// Closes what BeginStep (or JoinTransaction) opened; when commit is false the changes from
        /// the mark on are rolled back. The outermost one records the step.
        /// </summary>
        internal void EndStep(bool commit, int mark)
        {
            if (!commit)
                RollBack(mark);
            depth--;
            if (depth == 0)
                Finish();
        }

        internal bool Run(string description, Func<bool> action)
        {
            BeginStep(description);
            int mark = currentStep.Changes.Count;
            bool result;
            try
            {
                result = action();
            }
            catch
            {
                EndStep(false, mark);
                throw;
            }
            EndStep(result, mark);
            return result;
        }

        /// <summary>
        /// Called by undo-aware fields and lists before they change; changes that are not recorded
        /// (JustDo, undo and redo themselves) raise nothing.
        /// </summary>
        internal void OnBeforeChange()
        {
            if (unrecordedDepth > 0)
                return;
            BeforeChange?.Invoke();
        }

        /// <summary>
        /// Called by undo-aware fields and lists after they changed: the change joins the step of
        /// the running action.
        /// </summary>
        internal void Record(IUndoableChange change)
        {
            if (unrecordedDepth > 0 || !Enabled || currentStep == null)
                return;
            currentStep.Changes.Add(change);
        }

        private void RollBack(int mark)
        {
            var changes = currentStep.Changes;
            RunUnrecorded(() =>
            {
                for (int i = changes.Count - 1; i >= mark; i--)
                    changes[i].Undo();
            });
            changes.RemoveRange(mark, changes.Count - mark);
        }

        private void Finish()
        {
            var step = currentStep;
            currentStep = null;
            if (step.Changes.Count == 0)
                return;

            var args = new BeforeCommitEventArgs(step.Description);
            BeforeCommit?.Invoke(args);
            if (args.Cancel)
            {
                RunUnrecorded(() =>
                {
                    for (int i = step.Changes.Count - 1; i >= 0; i--)
                        step.Changes[i].Undo();
                });
                return;
            }

            bool wasModified = IsModified;
            undoStack.Push(step);
            redoStack.Clear();
            RaiseIfModifiedChanged(wasModified);
            AfterCommit?.Invoke();
        }

        private void AfterStepMoved(bool wasModified)
        {
            RaiseIfModifiedChanged(wasModified);
            AfterCommit?.Invoke();
        }

        private void RaiseIfModifiedChanged(bool wasModified)
        {
            if (wasModified != IsModified)
                IsModifiedChanged?.Invoke();
        }

        private static void RunUnrecorded(Action action)
        {
            unrecordedDepth++;
            try
            {
                action();
            }
            finally
            {
                unrecordedDepth--;
            }
        }
    }

    public static class UndoManagerUtil
    {
        /// <summary>
        /// UndoManager.PropDo with the object passed to the action.
        /// </summary>
        public static void PropDo<T>(this T obj, string propertyDescription, Action<T> action) where T : IUndoManagerProvider
        {
            UndoManager.PropDo(obj, propertyDescription, () => action(obj));
        }
    }
}
