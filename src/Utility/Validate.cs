using System;
using System.Collections;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Checks of arguments and preconditions; each throws when the check fails.
    /// </summary>
    public static class Validate
    {
        public static void ArgumentNotNull<T>(this T argument, string name)
        {
            if (argument == null)
                throw new ArgumentNullException(name);
        }

        public static void Argument(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException(message);
        }

        /// <summary>
        /// The string must be neither null nor empty.
        /// </summary>
        public static void StringArgument(string argument, string name)
        {
            ArgumentNotNull(argument, name);
            if (argument.Length == 0)
                throw new ArgumentException("The string must not be empty.", name);
        }

        /// <summary>
        /// The list must not be null and must not hold null.
        /// </summary>
        public static void ListArgument(IEnumerable argument, string name)
        {
            ArgumentNotNull(argument, name);
            foreach (var item in argument)
            {
                if (item == null)
                    throw new ArgumentException("The list must not contain null.", name);
            }
        }

        public static void Precondition(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }
    }
}
