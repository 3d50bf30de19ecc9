using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A field whose changes are recorded by the undo manager of its owner, so that they can be
    /// undone and redone.
    /// </summary>
    public class UndoAware<T>
    {
        private sealed class ValueChange : IUndoableChange
        {
            private readonly UndoAware<T> field;
            private readonly T oldValue;
            private readonly T newValue;

            public ValueChange(UndoAware<T> field, T oldValue, T newValue)
            {
                this.field = field;
                this.oldValue = oldValue;
                this.newValue = newValue;
            }

            public void Undo()
            {
                field.value = oldValue;
            }

            public void Redo()
            {
                field.value = newValue;
            }
        }

        private readonly object owner;
        private T value;

        public UndoAware(object owner)
            : this(owner, default(T))
        {
        }

        public UndoAware(object owner, T value)
        {
            this.owner = owner;
            this.value = value;
        }

        public T Value
        {
            get { return value; }
            set
            {
                // An equal model object is still another object: a NoCase read from the file has
                // the file's ID, not the ID of the one the constructor made.
                if (value is Storage.IStorageObject ? ReferenceEquals(this.value, value) : EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                var undoManager = UndoAwareUtil.GetUndoManager(owner);
                if (undoManager != null)
                    undoManager.OnBeforeChange();
                var oldValue = this.value;
                this.value = value;
                if (undoManager != null)
                    undoManager.Record(new ValueChange(this, oldValue, value));
            }
        }

        public override string ToString()
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// A pointer that reads and writes the field through Value, so writes through it are recorded
        /// for undo.
        /// </summary>
        public static implicit operator Pointer<T>(UndoAware<T> field)
        {
            return field == null ? null : new Pointer<T>(() => field.Value, v => field.Value = v);
        }
    }

    internal static class UndoAwareUtil
    {
        public static UndoManager GetUndoManager(object owner)
        {
            var provider = owner as IUndoManagerProvider;
            return provider == null ? null : provider.GetUndoManager();
        }
    }
}
