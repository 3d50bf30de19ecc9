using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// An ordered list of values, each with a key (the caption the user sees). Keys are looked up
    /// with the string indexer and found back from a value with FindKey.
    /// </summary>
    public class KeyValueList<T> : List<KeyValuePair<string, T>>
    {
        public void Add(string key, T value)
        {
            Add(new KeyValuePair<string, T>(key, value));
        }

        public List<string> Keys
        {
            get { return this.Select(p => p.Key).ToList(); }
        }

        public List<T> Values
        {
            get { return this.Select(p => p.Value).ToList(); }
        }

        public IEnumerable<KeyValuePair<string, T>> KeyValuePairs
        {
            get { return this; }
        }

        /// <summary>
        /// The value of the first pair with the key; throws when there is none.
        /// </summary>
        public T this[string key]
        {
            get
            {
                foreach (var pair in this)
                {
                    if (pair.Key == key)
                        return pair.Value;
                }
                throw new KeyNotFoundException(key);
            }
        }

        /// <summary>
        /// The key of the first pair with the value, or null when there is none.
        /// </summary>
        public string FindKey(T value)
        {
            foreach (var pair in this)
            {
                if (EqualityComparer<T>.Default.Equals(pair.Value, value))
                    return pair.Key;
            }
            return null;
        }

        /// <summary>
        /// Each value keyed by its ToString, or by the given function.
        /// </summary>
        public static KeyValueList<T> FromList(IEnumerable<T> values, Func<T, string> getKey = null)
        {
            var result = new KeyValueList<T>();
            foreach (var value in values)
                result.Add(getKey != null ? getKey(value) : Convert.ToString(value), value);
            return result;
        }

        /// <summary>
        /// Every value of the enum type T, in declaration order, keyed by its caption.
        /// </summary>
        public static KeyValueList<T> FromEnum()
        {
            var result = new KeyValueList<T>();
            foreach (T value in Enum.GetValues(typeof(T)))
                result.Add(EnumUtil.GetCaption((Enum)(object)value), value);
            return result;
        }
    }
}
