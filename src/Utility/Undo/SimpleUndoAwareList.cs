/*
 * Wraps a list so that each mutating call runs inside UndoManager.Do on the owner. Such a call
 * becomes one undo step, or joins the step of the action already running. Reads go straight to the
 * list. The wrapper only opens the step: the changes are recorded only if the wrapped list records
 * them itself, as UndoAwareList does.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.Undo
{
    /// <summary>
    /// A view on a list in which every change runs as an undo step of the owner's undo manager
    /// (joining the action that is running, if any).
    /// </summary>
    public class SimpleUndoAwareList<T> : IList<T>
    {
        private readonly IUndoManagerProvider owner;
        private readonly IList<T> list;

        public SimpleUndoAwareList(UndoAwareList<T> list)
            : this(list.Owner as IUndoManagerProvider, list)
        {
        }

        public SimpleUndoAwareList(IUndoManagerProvider owner, IList<T> list)
        {
            this.owner = owner;
            this.list = list;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return list.IsReadOnly; }
        }

        public T this[int index]
        {
            get { return list[index]; }
            set { Do("change item", () => list[index] = value); }
        }

        public void Add(T item)
        {
            Do("add item", () => list.Add(item));
        }

        public void Insert(int index, T item)
        {
            Do("insert item", () => list.Insert(index, item));
        }

        public bool Remove(T item)
        {
            bool removed = false;
            // The result is captured inside the lambda, since Do returns nothing.
            Do("remove item", () => removed = list.Remove(item));
            return removed;
        }

        public void RemoveAt(int index)
        {
            Do("remove item", () => list.RemoveAt(index));
        }

        public void Clear()
        {
            Do("clear", () => list.Clear());
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Do(string description, Action action)
        {
            // With no owner, or an owner without a manager, Do just runs the action.
            UndoManager.Do(owner, description, action);
        }
    }
}
