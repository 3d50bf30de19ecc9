using System;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Storage.Caches;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Converts values of one type to and from the string they are stored as.
    /// </summary>
    public class StorageTypeConverter
    {
        private readonly Func<string, object, object> fromStorage;
        private readonly Func<object, string> toStorage;

        private StorageTypeConverter(Type type, Func<string, object, object> fromStorage, Func<object, string> toStorage)
        {
            Type = type;
            this.fromStorage = fromStorage;
            this.toStorage = toStorage;
            ConversionType = ConversionType.Text;
        }

        public Type Type { get; private set; }

        public ConversionType ConversionType { get; private set; }

        /// <summary>
        /// The value of the stored text; container is the object whose property holds the value
        /// (some types need it as their context).
        /// </summary>
        public object FromStorage(string text, object container)
        {
            return fromStorage(text, container);
        }

        public string ToStorage(object value)
        {
            return value == null ? null : toStorage(value);
        }

        /// <summary>
        /// A converter through the type's own methods: the static method marked [FromStorage]
        /// reads the string (a second parameter gets the object holding the value), the instance
        /// method marked [ToStorage] (or else ToString) writes it.
        /// </summary>
        public static StorageTypeConverter Create<T>()
        {
            var type = typeof(T);
            var fromMethod = FindFromStorageMethod(type);
            if (fromMethod == null)
                throw new InvalidOperationException(string.Format("Type {0} has no static [FromStorage] method taking a string (and the container).", type.FullName));
            var toMethod = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(string) && m.IsDefined(typeof(ToStorageAttribute), true));
            Func<object, string> to = toMethod != null
                ? (Func<object, string>)(v => (string)toMethod.Invoke(v, null))
                : (v => v.ToString());
            var withContainer = fromMethod.GetParameters().Length == 2;
            return new StorageTypeConverter(type, (s, c) => Invoke(fromMethod, withContainer ? new[] { s, c } : new object[] { s }), to);
        }

        public static StorageTypeConverter Create<T>(Func<string, T> fromStorage, Func<T, string> toStorage)
        {
            return new StorageTypeConverter(typeof(T), (s, c) => fromStorage(s), v => toStorage((T)v));
        }

        // The type's own declaration wins over one inherited from a base type.
        private static MethodInfo FindFromStorageMethod(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.IsDefined(typeof(FromStorageAttribute), false)
                                         && (m.GetParameters().Length == 1 || (m.GetParameters().Length == 2 && m.GetParameters()[1].ParameterType == typeof(object)))
                                         && m.GetParameters()[0].ParameterType == typeof(string)
                                         && type.IsAssignableFrom(m.ReturnType));
                if (method != null)
                    return method;
            }
            return null;
        }

        private static object Invoke(MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
