using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;

namespace Zenranix.Modeler.Utility
{
    public static class EnumerableUtil
    {
        /// <summary>
        /// The items' strings joined by the separator.
        /// </summary>
        public static string Separated<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items.Select(i => Convert.ToString(i)));
        }

        public static string CommaSeparated<T>(this IEnumerable<T> items)
        {
            return Separated(items, ", ");
        }

        public static string NewlineSeparated<T>(this IEnumerable<T> items)
        {
            return Separated(items, Environment.NewLine);
        }

        /// <summary>
        /// "a, b and c": commas between the items, the given last separator before the last one.
        /// </summary>
        public static string CommasAnd<T>(this IEnumerable<T> items, string lastSeparator)
        {
            var strings = items.Select(i => Convert.ToString(i)).ToList();
            if (strings.Count <= 1)
                return string.Join("", strings);
            return string.Join(", ", strings.Take(strings.Count - 1)) + lastSeparator + strings[strings.Count - 1];
        }

        public static ReadOnlyList<T> ReadOnly<T>(this IEnumerable<T> items)
        {
            return new ReadOnlyList<T>(items.ToList());
        }

        public static HashSet<T> ToSet<T>(this IEnumerable<T> items)
        {
            return new HashSet<T>(items);
        }

        /// <summary>
        /// The items that occur more than once, each once.
        /// </summary>
        public static IEnumerable<T> Duplicates<T>(this IEnumerable<T> items)
        {
            return Duplicates(items, i => i);
        }

        /// <summary>
        /// The keys that more than one item has, each once, in the order first met.
        /// </summary>
        public static IEnumerable<TKey> Duplicates<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            return items.GroupBy(keySelector, comparer ?? EqualityComparer<TKey>.Default).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
        }

        /// <summary>
        /// For each key that more than one item has, the items that have it.
        /// </summary>
        public static Dictionary<TKey, IEnumerable<T>> DuplicatesAsDictionary<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var actualComparer = comparer ?? EqualityComparer<TKey>.Default;
            return items.GroupBy(keySelector, actualComparer)
                .Where(g => g.Count() > 1)
                .ToDictionary(g => g.Key, g => (IEnumerable<T>)g.ToList(), actualComparer);
        }

        /// <summary>
        /// The items grouped by key; every item is kept.
        /// </summary>
        public static MultiDictionary<TKey, T> ToMultiDictionary<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            var result = new MultiDictionary<TKey, T>(true);
            foreach (var item in items)
                result.Add(keySelector(item), item);
            return result;
        }

        /// <summary>
        /// The function's results, leaving out null.
        /// </summary>
        public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector) where TResult : class
        {
            return items.Select(selector).Where(r => r != null);
        }

        /// <summary>
        /// Whether both hold the same items, in any order (as sets).
        /// </summary>
        public static bool UnorderedEquals<T>(this IEnumerable<T> items, IEnumerable<T> other)
        {
            return new HashSet<T>(items).SetEquals(other);
        }

        /// <summary>
        /// Whether the two have an item in common.
        /// </summary>
        public static bool OverlapsWith<T>(this IEnumerable<T> items, IEnumerable<T> other)
        {
            return new HashSet<T>(items).Overlaps(other);
        }

        /// <summary>
        /// The position of the first equal item, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            int index = 0;
            foreach (var candidate in items)
            {
                if (EqualityComparer<T>.Default.Equals(candidate, item))
                    return index;
                index++;
            }
            return -1;
        }

        public static bool ContainsIgnoreCase(this IEnumerable<string> items, string item)
        {
            return items.Contains(item, StringComparer.OrdinalIgnoreCase);
        }

        public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
        {
            set.UnionWith(items);
        }

        /// <summary>
        /// Removes each of the items from the list.
        /// </summary>
        public static void RemoveMany<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                list.Remove(item);
        }

        /// <summary>
        /// The items the function gives for the object, or none when the object is null.
        /// </summary>
        public static IEnumerable<TResult> MaybeEnumerable<T, TResult>(this T obj, Func<T, IEnumerable<TResult>> func) where T : class
        {
            return obj == null ? Enumerable.Empty<TResult>() : func(obj);
        }

        /// <summary>
        /// The endless sequence start, next(start), next(next(start)), ...; each next value is only
        /// computed when the sequence is read that far.
        /// </summary>
        public static IEnumerable<T> Repeat<T>(this T start, Func<T, T> next)
        {
            for (var current = start; ; current = next(current))
                yield return current;
        }
}
}
