using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility
{
    public static class ObjectUtil
    {
        /// <summary>
        /// The function applied to the object, or the default value when the object is null.
        /// </summary>
        public static TResult Apply<T, TResult>(this T obj, Func<T, TResult> func, TResult defaultValue = default(TResult))
        {
            return obj == null ? defaultValue : func(obj);
        }

        /// <summary>
        /// Runs the action on the object unless it is null.
        /// </summary>
        public static void Apply<T>(this T obj, Action<T> action)
        {
            if (obj != null)
                action(obj);
        }

        /// <summary>
        /// A list holding only the object.
        /// </summary>
        public static List<T> Singleton<T>(this T obj)
        {
            return new List<T> { obj };
        }

        public static T ThrowIfNull<T>(T obj) where T : class
        {
            if (obj == null)
                throw new NullReferenceException();
            return obj;
        }
    }
}
