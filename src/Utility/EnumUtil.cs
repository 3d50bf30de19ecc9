using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Zenranix.Modeler.Utility
{
    public static class EnumUtil
    {
        /// <summary>
        /// The caption of an enum value: its [Description] when it has one, otherwise its name with
        /// the words split ("ReferenceSet" gives "Reference set").
        /// </summary>
        public static string GetCaption(this Enum value)
        {
            var name = value.ToString();
            var field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field != null)
            {
                var description = field.GetCustomAttribute<DescriptionAttribute>();
                if (description != null)
                    return description.Description;
            }
            return StringUtil.DeCamelCase(name, false);
        }

        /// <summary>
        /// GetCaption for a value of a known enum type (usable as a Func&lt;T, string&gt;).
        /// </summary>
        public static string GetCaption<T>(T value) where T : struct
        {
            return GetCaption((Enum)(object)value);
        }

        /// <summary>
        /// The name of the value in lower case.
        /// </summary>
        public static string ToLowerString(this Enum value)
        {
            return value.ToString().ToLowerInvariant();
        }

        public static T[] GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// The value with the given name (case sensitive); throws when there is none.
        /// </summary>
        public static T Parse<T>(this string text)
        {
            return (T)Enum.Parse(typeof(T), text);
        }
    }
}
