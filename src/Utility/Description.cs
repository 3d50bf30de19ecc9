using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Describes objects and types the way the user sees them, for messages and titles:
    /// "Microflow 'Process'", "an entity 'Customer'".
    /// </summary>
    public static class Description
    {
        private static readonly Dictionary<Type, string> typeNames = new Dictionary<Type, string>();
        private static readonly Dictionary<Type, string> lowerCaseTypeNames = new Dictionary<Type, string>();

        /// <summary>
        /// Sets the name of a type; lowerCase tells which of the two spellings is registered.
        /// </summary>
        public static void RegisterTypeName(Type type, bool lowerCase, string name)
        {
            (lowerCase ? lowerCaseTypeNames : typeNames)[type] = name;
        }

        /// <summary>
        /// The type name and the name of the object, the name between quotes if asked.
        /// </summary>
        public static string TypeAndName(this object obj, bool lowerCase = false, bool withQuotes = false, bool withIndefiniteArticle = false)
        {
            var typeName = Type(obj, lowerCase);
            if (withIndefiniteArticle)
                typeName = IndefiniteArticle(typeName) + " " + typeName;
            var name = Name(obj);
            if (string.IsNullOrEmpty(name))
                return typeName;
            return typeName + " " + (withQuotes ? "'" + name + "'" : name);
        }

        /// <summary>
        /// The type name of the object (or of the type, when a Type or a document type is given).
        /// </summary>
        public static string Type(this object obj, bool lowerCase = false)
        {
            var documentType = obj as Common.IDocumentType;
            var type = obj as Type ?? (documentType != null ? documentType.Type : obj.GetType());
            return Type(type, lowerCase);
        }

        public static string Type(Type type, bool lowerCase = false)
        {
            string name;
            if ((lowerCase ? lowerCaseTypeNames : typeNames).TryGetValue(type, out name))
                return name;
            if (!(lowerCase ? typeNames : lowerCaseTypeNames).TryGetValue(type, out name))
            {
                name = UIName(type) ?? BaseName(type);
                if (name.IndexOf(' ') < 0)
                    name = StringUtil.DeCamelCase(name, false);
            }
            return lowerCase ? LowerCaseWords(name) : StringUtil.UpperCaseFirst(name);
        }

        private static string UIName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attribute = t.GetCustomAttribute<UINameAttribute>(false);
                if (attribute != null)
                    return attribute.Name;
            }
            return type.GetInterfaces()
                .Select(i => i.GetCustomAttribute<UINameAttribute>(false))
                .Where(a => a != null)
                .Select(a => a.Name)
                .FirstOrDefault();
        }

        private static string BaseName(Type type)
        {
            var name = type.Name;
            int backtick = name.IndexOf('`');
            return backtick < 0 ? name : name.Substring(0, backtick);
        }

        /// <summary>
        /// Lower case, except words that are abbreviations ("XPath", "URL").
        /// </summary>
        private static string LowerCaseWords(string name)
        {
            return string.Join(" ", name.Split(' ').Select(w => w.Skip(1).Any(char.IsUpper) ? w : w.ToLowerInvariant()));
        }

        private static string Name(object obj)
        {
            if (obj is Type || obj is Common.IDocumentType)
                return null;
            var uiNameProperty = obj.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(UINamePropertyAttribute), true));
            if (uiNameProperty != null)
                return Convert.ToString(uiNameProperty.GetValue(obj, null));
            var named = obj as INamedObject;
            if (named != null)
                return named.Name;
            var nameProperty = obj.GetType().GetProperty("Name", BindingFlags.Public | BindingFlags.Instance, null, typeof(string), System.Type.EmptyTypes, null);
            if (nameProperty != null)
                return (string)nameProperty.GetValue(obj, null);
            // A module document without a name (the domain model) is named by its module; another stored object
            // without a name or text of its own by its type alone, as the storage's text is for debugging.
            var moduleDocument = obj as Common.ModuleDocument;
            if (moduleDocument != null)
                return moduleDocument.GetModule().Name;
            return obj.GetType().GetMethod("ToString", System.Type.EmptyTypes).DeclaringType == typeof(Storage.StorageObject) ? null : obj.ToString();
        }

        /// <summary>
        /// "an" before a, e, i and o ("an entity", "an image"), "a" otherwise ("a microflow", "a user role").
        /// </summary>
        private static string IndefiniteArticle(string word)
        {
            return word.Length > 0 && "aeioAEIO".IndexOf(word[0]) >= 0 ? "an" : "a";
        }
    }
}
