using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Zenranix.Modeler.Utility
{
    public static class StringUtil
    {
        /// <summary>
        /// Every word starting with a capital, except the given words, which stay in lower case
        /// (unless they start the text).
        /// </summary>
        public static string TitleCase(this string text, params string[] exceptions)
        {
            var words = text.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                if (i > 0 && exceptions.Contains(words[i].ToLowerInvariant()))
                    words[i] = words[i].ToLowerInvariant();
                else
                    words[i] = UpperCaseFirst(words[i]);
            }
            return string.Join(" ", words);
        }

        public static string UpperCaseFirst(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
        }

        public static string LowerCaseFirst(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToLowerInvariant(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// "FirstDayOfWeek" becomes "First day of week" (or "first day of week"); runs of capitals
        /// (abbreviations) stay together.
        /// </summary>
        public static string DeCamelCase(this string text, bool lowerCaseFirst)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var words = Regex.Matches(text, @"[A-Z]+(?![a-z])|[A-Z]?[a-z]+|[0-9]+|[^A-Za-z0-9\s]+")
                .Cast<Match>()
                .Select(m => m.Value)
                .ToList();
            for (int i = 0; i < words.Count; i++)
            {
                bool abbreviation = words[i].Length > 1 && words[i].All(char.IsUpper);
                if (!abbreviation)
                    words[i] = i == 0 ? words[i] : words[i].ToLowerInvariant();
            }
            var result = string.Join(" ", words);
            return lowerCaseFirst ? LowerCaseFirst(result) : UpperCaseFirst(result);
        }

        /// <summary>
        /// The text on one line: every run of white space (new lines included) becomes one space,
        /// and the ends are trimmed.
        /// </summary>
        public static string Compactify(this string text)
        {
            return text == null ? null : Regex.Replace(text, @"\s+", " ").Trim();
        }

        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string text, string part)
        {
            return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static string Join(string separator, IEnumerable<string> parts)
        {
            return string.Join(separator, parts);
        }

        /// <summary>
        /// The text cut to at most the given length.
        /// </summary>
        public static string Truncate(this string text, int maxLength)
        {
            return text.Length <= maxLength ? text : text.Substring(0, maxLength);
        }

        /// <summary>
        /// The name itself when no existing name equals it (ignoring case); otherwise the name with
        /// the lowest number from 2 on appended that is not taken.
        /// </summary>
        public static string GetUniqueNameIgnoreCase(string name, IEnumerable<string> existingNames)
        {
            var taken = new HashSet<string>(existingNames, StringComparer.OrdinalIgnoreCase);
            if (!taken.Contains(name))
                return name;
            int number = 2;
            while (taken.Contains(name + number))
                number++;
            return name + number;
        }

        /// <summary>
        /// The text, or the default when it is null or empty.
        /// </summary>
        public static string WithDefault(this string text, string defaultText)
        {
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        /// <summary>
        /// string.Format with the text as the format.
        /// </summary>
        public static string F(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
