using System.Collections;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A read-only view on a list: it follows the changes of the list it wraps, but cannot change it.
    /// </summary>
    public class ReadOnlyList<T> : IReadOnlyList<T>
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
    }
}
