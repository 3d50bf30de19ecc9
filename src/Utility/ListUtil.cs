using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
    public static class ListUtil
    {
        public static List<T> New<T>(params T[] items)
        {
            return new List<T>(items);
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                list.Add(item);
        }

        /// <summary>
        /// Removes every item that matches; returns how many were removed.
        /// </summary>
        public static int RemoveAll<T>(this IList<T> list, Predicate<T> match)
        {
            int removed = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removed++;
                }
            }
            return removed;
        }

        /// <summary>
        /// Swaps the item with the one before it; the first item stays where it is.
        /// </summary>
        public static void MoveUp<T>(this IList<T> list, T item)
        {
            int index = list.IndexOf(item);
            if (index <= 0)
                return;
            list[index] = list[index - 1];
            list[index - 1] = item;
        }

        /// <summary>
        /// Swaps the item with the one after it; the last item stays where it is.
        /// </summary>
        public static void MoveDown<T>(this IList<T> list, T item)
        {
            int index = list.IndexOf(item);
            if (index < 0 || index >= list.Count - 1)
                return;
            list[index] = list[index + 1];
            list[index + 1] = item;
        }

        /// <summary>
        /// Replaces each item by the function's result, in place.
        /// </summary>
        public static void DestructiveSelect<T>(this IList<T> list, Func<T, T> func)
        {
            for (int i = 0; i < list.Count; i++)
                list[i] = func(list[i]);
        }

        public static ReadOnlyList<T> ReadOnly<T>(this IList<T> list)
        {
            return new ReadOnlyList<T>(list);
        }

        public static ReadOnlyList<T> ReadOnly<T>(this List<T> list)
        {
            return new ReadOnlyList<T>(list);
        }

        public static ReadOnlyList<T> ReadOnly<T>(this T[] array)
        {
            return new ReadOnlyList<T>(array);
        }
    }
}
