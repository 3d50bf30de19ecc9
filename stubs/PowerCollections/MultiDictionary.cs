// Stand-in for Wintellect.PowerCollections.MultiDictionary<TKey, TValue>, written for this project from its
// callers: a dictionary that maps each key to a collection of values. The indexer gives a live view of a key's
// values, empty (never null) for a key that has none, through which values can be added; a key without values
// is not in Keys. The constructor's flag says whether a key may hold the same value more than once.

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>
    {
        private readonly bool allowDuplicateValues;
        private readonly Dictionary<TKey, List<TValue>> dictionary = new Dictionary<TKey, List<TValue>>();

        public MultiDictionary(bool allowDuplicateValues)
        {
            this.allowDuplicateValues = allowDuplicateValues;
        }

        /// <summary>
        /// The values of the key, as a view that follows later changes; empty when the key has no values.
        /// </summary>
        public ICollection<TValue> this[TKey key]
        {
            get { return new ValueCollection(this, key); }
        }

        public ICollection<TKey> Keys
        {
            get { return dictionary.Keys; }
        }

        /// <summary>
        /// Every value of every key, one per key/value pair.
        /// </summary>
        public IEnumerable<TValue> Values
        {
            get { return dictionary.Values.SelectMany(values => values); }
        }

        public bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Adds the value to the key. Without duplicate values allowed, a value the key already holds is not
        /// added again.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            List<TValue> values;
            if (!dictionary.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                dictionary.Add(key, values);
            }
            else if (!allowDuplicateValues && values.Contains(value))
            {
                return;
            }

            values.Add(value);
        }

        public IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> GetEnumerator()
        {
            return dictionary.Keys.ToList()
                .Select(key => new KeyValuePair<TKey, ICollection<TValue>>(key, this[key]))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private bool Remove(TKey key, TValue value)
        {
            List<TValue> values;
            if (!dictionary.TryGetValue(key, out values) || !values.Remove(value))
                return false;

            if (values.Count == 0)
                dictionary.Remove(key);
            return true;
        }

        /// <summary>
        /// The values of one key, read from the dictionary on every use.
        /// </summary>
        private class ValueCollection : ICollection<TValue>
        {
            private readonly MultiDictionary<TKey, TValue> owner;
            private readonly TKey key;

            public ValueCollection(MultiDictionary<TKey, TValue> owner, TKey key)
            {
                this.owner = owner;
                this.key = key;
            }

            private IList<TValue> Values
            {
                get
                {
                    List<TValue> values;
                    return owner.dictionary.TryGetValue(key, out values) ? (IList<TValue>) values : new TValue[0];
                }
            }

            public int Count
            {
                get { return Values.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public void Add(TValue item)
            {
                owner.Add(key, item);
            }

            public bool Remove(TValue item)
            {
                return owner.Remove(key, item);
            }

            public void Clear()
            {
                owner.dictionary.Remove(key);
            }

            public bool Contains(TValue item)
            {
                return Values.Contains(item);
            }

            public void CopyTo(TValue[] array, int arrayIndex)
            {
                Values.CopyTo(array, arrayIndex);
            }

            public IEnumerator<TValue> GetEnumerator()
            {
                return Values.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
