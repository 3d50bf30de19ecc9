/*
 * Keeps a private copy of the items and routes every change through Change. Change applies the
 * change, then records a pair of actions that apply and reverse it in the owner's undo manager.
 * Each undo action assumes the list is back in the state right after its change, which holds
 * because steps are undone in reverse order. Changes made with no manager, outside an action, or
 * while undo or redo runs are applied but not recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A list whose changes are recorded by the undo manager of its owner, so that they can be
    /// undone and redone.
    /// </summary>
    public class UndoAwareList<T> : IList<T>
    {
        private sealed class ListChange : IUndoableChange
        {
            private readonly Action undo;
            private readonly Action redo;

            public ListChange(Action undo, Action redo)
            {
                this.undo = undo;
                this.redo = redo;
            }

            public void Undo()
            {
                undo();
            }

            public void Redo()
            {
                redo();
            }
        }

        private readonly object owner;
        private readonly List<T> items;

        public UndoAwareList(object owner)
            : this(owner, new T[0])
        {
        }

        public UndoAwareList(object owner, IEnumerable<T> items)
        {
            this.owner = owner;
            // Copies the sequence, so later changes to the source do not reach this list.
            this.items = new List<T>(items);
        }

        internal object Owner
        {
            get { return owner; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return items[index]; }
            set
            {
                // The old item is read before the change so the undo can put it back.
                var oldItem = items[index];
                Change(() => items[index] = value, () => items[index] = oldItem);
            }
        }

        public void Add(T item)
        {
            Insert(items.Count, item);
        }

        public void Insert(int index, T item)
        {
            // Add also ends up here, with index Count; its undo removes the item at that index.
            Change(() => items.Insert(index, item), () => items.RemoveAt(index));
        }

        public void AddRange(IEnumerable<T> newItems)
        {
            // The items are copied first, so passing this list itself does not change it while it
            // is enumerated. Each item is recorded as its own change.
            foreach (var item in new List<T>(newItems))
                Add(item);
        }

        public bool Remove(T item)
        {
            // Only the first equal item is removed.
            int index = items.IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = items[index];
            Change(() => items.RemoveAt(index), () => items.Insert(index, item));
        }

        /// <summary>
        /// Removes every item that matches; returns how many were removed.
        /// </summary>
        public int RemoveAll(Predicate<T> match)
        {
            int removed = 0;
            // Goes backwards, so a removal does not shift the items still to be checked. Example:
            // with items a, b, a and a match on a, index 2 is removed and then index 0.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (match(items[i]))
                {
                    RemoveAt(i);
                    removed++;
                }
            }
            return removed;
        }

        public void Clear()
        {
            // An empty list records nothing and raises no BeforeChange.
            if (items.Count == 0)
                return;
            var oldItems = items.ToArray();
            // The undo re-adds the saved items into the list, which is empty again by then.
            Change(() => items.Clear(), () => items.AddRange(oldItems));
        }

        /// <summary>
        /// Swaps the item with the one before it.
        /// </summary>
        public void MoveUp(T item)
        {
            // Passes this list rather than the items, so the moves go through the recording
            // members.
            ListUtil.MoveUp(this, item);
        }

        /// <summary>
        /// Swaps the item with the one after it.
        /// </summary>
        public void MoveDown(T item)
        {
            ListUtil.MoveDown(this, item);
        }

        /// <summary>
        /// Replaces each item by the function's result, in place.
        /// </summary>
        public void DestructiveSelect(Func<T, T> func)
        {
            ListUtil.DestructiveSelect(this, func);
        }

        public ReadOnlyList<T> ReadOnly()
        {
            return new ReadOnlyList<T>(this);
        }

        /// <summary>
        /// A view on this list whose every change is an undo step of its own.
        /// </summary>
        public IList<T> WrapWithDo()
        {
            return new SimpleUndoAwareList<T>(this);
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Change(Action redo, Action undo)
        {
            // OnBeforeChange comes before the change and Record after it. The ListChange keeps
            // redo and undo so the manager can replay them.
            var undoManager = UndoAwareUtil.GetUndoManager(owner);
            if (undoManager != null)
                undoManager.OnBeforeChange();
            redo();
            if (undoManager != null)
                undoManager.Record(new ListChange(undo, redo));
        }
    }
}
