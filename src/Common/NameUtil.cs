using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// The outcome of a name check: a Result whose error message says what is wrong with the name.
    /// </summary>
    public class NameCheckResult : Result
    {
        private NameCheckResult(bool successful, string errorMessage)
            : base(successful, false, errorMessage, null)
        {
        }

        internal static NameCheckResult Valid()
        {
            return new NameCheckResult(true, null);
        }

        internal static NameCheckResult Invalid(string errorMessage, params object[] args)
        {
            return new NameCheckResult(false, string.Format(errorMessage, args));
        }
    }

    /// <summary>
    /// The naming rules of the model. A name is used as an identifier in expressions and in the Java
    /// code and database of the generated application, so by default it starts with a letter or an
    /// underscore, holds only letters, digits and underscores and is no reserved word of Java. A
    /// NameConfig relaxes these rules (spaces, reserved words, empty names, anything at all) or sets
    /// a maximum length (0 is none).
    /// </summary>
    public static class NameUtil
    {
        private static readonly HashSet<string> reservedWords = new HashSet<string>(StringComparer.Ordinal)
        {
            "abstract", "assert", "boolean", "break", "byte", "case", "catch", "char", "class", "const",
            "continue", "default", "do", "double", "else", "enum", "extends", "final", "finally", "float",
            "for", "goto", "if", "implements", "import", "instanceof", "int", "interface", "long", "native",
            "new", "package", "private", "protected", "public", "return", "short", "static", "strictfp",
            "super", "switch", "synchronized", "this", "throw", "throws", "transient", "try", "void",
            "volatile", "while", "true", "false", "null"
        };

        public static NameCheckResult IsValidName(NameConfig config, string name)
        {
            name = name ?? "";
            if (name.Length == 0)
            {
                return config.AllowEmpty || config.AllowEverything
                    ? NameCheckResult.Valid()
                    : NameCheckResult.Invalid("The name cannot be empty.");
            }
            if (config.MaxLength > 0 && name.Length > config.MaxLength)
                return NameCheckResult.Invalid("The name '{0}' is too long; it can have at most {1} characters.", name, config.MaxLength);
            if (config.AllowEverything)
                return NameCheckResult.Valid();

            if (!IsStartChar(name[0]))
                return NameCheckResult.Invalid("The name '{0}' must start with a letter or an underscore.", name);
            foreach (char c in name)
            {
                if (!IsNameChar(c) && !(c == ' ' && config.AllowSpaces))
                    return NameCheckResult.Invalid("The name '{0}' contains the invalid character '{1}'; use only letters, digits and underscores.", name, c);
            }
            if (!config.AllowReservedWords && reservedWords.Contains(name))
                return NameCheckResult.Invalid("The name '{0}' is a reserved word.", name);
            return NameCheckResult.Valid();
        }

        /// <summary>
        /// Turns any text (a caption, a display name, a file name) into a valid name: characters
        /// that cannot occur in a name become underscores and a name that would start with a digit
        /// gets an underscore in front. With <paramref name="removeSpaces"/> spaces are dropped
        /// instead of replaced, so "Java action" gives "Javaaction" rather than "Java_action".
        /// </summary>
        public static string ReplaceInvalidChars(this string text, bool removeSpaces)
        {
            var builder = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (IsNameChar(c))
                    builder.Append(c);
                else if (!(c == ' ' && removeSpaces))
                    builder.Append('_');
            }
            if (builder.Length > 0 && !IsStartChar(builder[0]))
                builder.Insert(0, '_');
            return builder.ToString();
        }

        /// <summary>
        /// A new name must be valid and differ (ignoring case) from every existing name.
        /// </summary>
        public static Result ValidateNewName(string newName, NameConfig config, IEnumerable<string> existingNames)
        {
            return ValidateRename(null, newName, config, existingNames);
        }

        /// <summary>
        /// Like ValidateNewName, but the object's own old name does not count as a clash, so a change
        /// in case alone is allowed.
        /// </summary>
        public static Result ValidateRename(string oldName, string newName, NameConfig config, IEnumerable<string> existingNames)
        {
            Result result = IsValidName(config, newName);
            if (!result.Successful)
                return result;
            if (existingNames.Any(n => n.EqualsIgnoreCase(newName) && (oldName == null || !n.EqualsIgnoreCase(oldName))))
                return Result.Failure("The name '{0}' is already in use.", newName);
            return Result.Success();
        }

        /// <summary>
        /// Checks a name that the user entered; tells the user what is wrong with it and returns
        /// false if it is not valid or already in use.
        /// </summary>
        public static bool CheckNewName(NameConfig config, IEnumerable<string> existingNames, string newName)
        {
            return CheckNewName(config, existingNames, newName, null);
        }

        /// <summary>
        /// As CheckNewName; <paramref name="oldName"/> (null for a new object) may be kept.
        /// </summary>
        public static bool CheckNewName(NameConfig config, IEnumerable<string> existingNames, string newName, string oldName)
        {
            Result result = ValidateRename(oldName, newName, config, existingNames);
            if (!result.Successful)
            {
                Dialogs.Error(result.ErrorMessage);
                return false;
            }
            return true;
        }

        private static bool IsStartChar(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
