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
        private readonly Func<string, object> fromStorage;
        private readonly Func<object, string> toStorage;

        private StorageTypeConverter(Type type, Func<string, object> fromStorage, Func<object, string> toStorage)
        {
            Type = type;
            this.fromStorage = fromStorage;
            this.toStorage = toStorage;
            ConversionType = ConversionType.String;
        }

        public Type Type { get; private set; }

        public ConversionType ConversionType { get; private set; }

        public object FromStorage(string text)
        {
            return fromStorage(text);
        }

        public string ToStorage(object value)
        {
            return value == null ? null : toStorage(value);
        }

        /// <summary>
        /// A converter through the type's own methods: the static method marked [FromStorage]
        /// reads the string, the instance method marked [ToStorage] (or else ToString) writes it.
        /// </summary>
        public static StorageTypeConverter Create<T>()
        {
            var type = typeof(T);
            var fromMethod = FindFromStorageMethod(type);
            if (fromMethod == null)
                throw new InvalidOperationException(string.Format("Type {0} has no static [FromStorage] method taking a string.", type.FullName));
            var toMethod = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(string) && m.IsDefined(typeof(ToStorageAttribute), true));
            Func<object, string> to = toMethod != null
                ? (Func<object, string>)(v => (string)toMethod.Invoke(v, null))
                : (v => v.ToString());
            return new StorageTypeConverter(type, s => Invoke(fromMethod, s), to);
        }

        public static StorageTypeConverter Create<T>(Func<string, T> fromStorage, Func<T, string> toStorage)
        {
            return new StorageTypeConverter(typeof(T), s => fromStorage(s), v => toStorage((T)v));
        }

        // The type's own declaration wins over one inherited from a base type.
        private static MethodInfo FindFromStorageMethod(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.IsDefined(typeof(FromStorageAttribute), false)
                                         && m.GetParameters().Length == 1
                                         && m.GetParameters()[0].ParameterType == typeof(string)
                                         && type.IsAssignableFrom(m.ReturnType));
                if (method != null)
                    return method;
            }
            return null;
        }

        private static object Invoke(MethodInfo method, string text)
        {
            try
            {
                return method.Invoke(null, new object[] { text });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
