/*
 * Wraps a list without copying it, so Count, the indexer, lookups and enumeration always see the
 * list's current contents. The public members only read; the changing members of IList and
 * ICollection are implemented explicitly and each throws NotSupportedException, so code that holds
 * the wrapper as an IList cannot change the list through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A read-only view on a list: it follows the changes of the list it wraps, but cannot change it.
    /// As an IList it refuses every change.
    /// </summary>
    public class ReadOnlyList<T> : IReadOnlyList<T>, IList<T>
    {
        private readonly IList<T> list;

        public ReadOnlyList(IList<T> list)
        {
            this.list = list;
        }

        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// The public indexer has no setter, so through the class type writing is a compile error
        /// rather than an exception.
        /// </summary>
        public T this[int index]
        {
            get { return list[index]; }
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return true; }
        }

        T IList<T>.this[int index]
        {
            get { return list[index]; }
            // Reached only through an IList reference; the getter still reads the wrapped list.
            set { throw ReadOnlyException(); }
        }

        void IList<T>.Insert(int index, T item)
        {
            throw ReadOnlyException();
        }

        void IList<T>.RemoveAt(int index)
        {
            throw ReadOnlyException();
        }

        void ICollection<T>.Add(T item)
        {
            throw ReadOnlyException();
        }

        void ICollection<T>.Clear()
        {
            throw ReadOnlyException();
        }

        bool ICollection<T>.Remove(T item)
        {
            throw ReadOnlyException();
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so that each caller's throw statement
        /// lets its member compile without a return value.
        /// </summary>
        private static NotSupportedException ReadOnlyException()
        {
            return new NotSupportedException("The list is read-only.");
        }
    }
}
