using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Changed fires only when a call alters the set. AddMany, Set and SetMany always fire.
    /// </summary>
    public sealed class Selection
    {
        private object root;

        private readonly HashSet<object> _objects;

        public event Action Changed;

        public Selection(object root)
        {
            this.root = root;
            _objects = new HashSet<object>();
        }

        /// <summary>
        /// Sets a new root to be used whenever the selection is empty.
        /// </summary>
        /// <param name="alternativeRoot"></param>
        public void SetRoot(object alternativeRoot)
        {
            root = alternativeRoot;
        }

        /// <summary>
        /// If the selection contains a single object, it will be returned.
        /// If the selection contains no objects, the root element is returned.
        /// Otherwise, <c>null</c> is returned.
        /// </summary>
        /// <returns></returns>
        public object GetSingle()
        {
            if (_objects.Count == 0)
            {
                return root;
            }
            else if (_objects.Count == 1)
            {
                // With one element, First() is that element. Otherwise the set's order is
                // unspecified.
                return _objects.First();
            }

            return null;
        }

        /// <summary>
        /// If the selection contains at least one object, it will be returned as a list.
        /// If the selection contains no objects, the root element is wrapped and returned in a list.
        /// Note that <c>GetMultiple()</c> will never return <c>null</c>.
        /// </summary>
        /// <returns></returns>
        public IList<object> GetMultiple()
        {
            if (_objects.Count == 0)
                return root.Singleton();
            else
                return _objects.ToList();
        }

        /// <summary>
        /// Get all objects in the selection.
        /// </summary>
        public IEnumerable<object> Objects
        {
            // This is the live set: enumerating it while the selection changes throws
            // InvalidOperationException.
            get { return _objects; }
        }

        public void Clear()
        {
            if (_objects.Count > 0)
            {
                _objects.Clear();
                this.Changed.CallMeMaybe();
            }
        }

        public void Add(object obj)
        {
            if (_objects.Add(obj))
            {
                this.Changed.CallMeMaybe();
            }
        }

        public void AddMany(IEnumerable<object> objects)
        {
            // Fires Changed even when nothing new was added, e.g. for an empty sequence.
            _objects.AddRange(objects);
            this.Changed.CallMeMaybe();
        }

        public void Remove(object obj)
        {
            if (_objects.Remove(obj))
                this.Changed.CallMeMaybe();
        }

        public bool Contains(object obj)
        {
            return this.Objects.Contains(obj);
        }

        public void Set([NotNull] object obj)
        {
            // Clearing and adding happen before a single Changed, so listeners never observe the
            // empty intermediate state.
            _objects.Clear();
            _objects.Add(obj);

            this.Changed.CallMeMaybe();
        }

        public void SetMany(IEnumerable<object> objects)
        {
            _objects.Clear();
            foreach (var obj in objects)
            {
                _objects.Add(obj);
            }

            this.Changed.CallMeMaybe();
        }

        public void Toggle([NotNull] object obj)
        {
            if (_objects.Contains(obj))
            {
                Remove(obj);
            }
            else
            {
                Add(obj);
            }
        }

        public List<T> GetAll<T>() where T : class
        {
            return _objects.OfType<T>().ToList();
        }

        /// <summary>
        /// Raises no Changed, so listeners are not told about purged objects.
        /// </summary>
        internal void Purge()
        {
            var container = root as IStorageObject;
            if (container != null)
            {
                _objects.RemoveWhere(o => !container.Contains(o as IStorageObject, true));
            }
        }
    }
}
