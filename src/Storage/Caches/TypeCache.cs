using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenranix.Modeler.Storage.Caches
{
    public interface ITypeCache
    {
        IEnumerable<Type> Types { get; }

        bool HasType(Type type);

        CachedType FindCachedType(Type type);

        CachedType GetCachedType(Type type);

        bool CanConvertType(Type type);

        ConversionType GetConversionType(Type type);
    }

    /// <summary>
    /// Switches the timing of loads and saves into the program's log.
    /// </summary>
    public static class Profiling
    {
        public static bool Enabled { get; set; }
    }

    /// <summary>
    /// The model classes and model interfaces of the storage assemblies, found by their
    /// [ModelClass] and [ModelInterface] attributes, and the registered type converters.
    /// </summary>
    public class TypeCache : ITypeCache
    {
        private readonly Dictionary<Type, CachedType> byType = new Dictionary<Type, CachedType>();
        private readonly Dictionary<string, CachedType> byName = new Dictionary<string, CachedType>();
        private readonly Dictionary<Type, StorageTypeConverter> converters = new Dictionary<Type, StorageTypeConverter>();
        private string schemaHash;

        public TypeCache(IEnumerable<Assembly> assemblies, IEnumerable<StorageTypeConverter> converters)
        {
            foreach (var assembly in assemblies.Distinct())
            {
                foreach (var type in GetLoadableTypes(assembly))
                {
                    var attribute = (ModelClassAttribute)type.GetCustomAttributes(typeof(ModelClassAttribute), false).FirstOrDefault();
                    if (attribute != null)
                        Add(type, attribute);
                }
            }
            foreach (var converter in converters)
            {
                this.converters[converter.Type] = converter;
            }
        }

        private void Add(Type type, ModelClassAttribute attribute)
        {
            var cachedType = new CachedType(type, attribute);
            byType[type] = cachedType;
            AddName(attribute.QualifiedName, cachedType, false);
            foreach (var oldName in attribute.OldQualifiedNames)
                AddName(oldName, cachedType, true);
        }

        // A stored name stands for what gets created: a class wins over a model interface of the
        // same name, and a current name over an old one.
        private void AddName(string name, CachedType cachedType, bool isOldName)
        {
            CachedType existing;
            if (byName.TryGetValue(name, out existing))
            {
                bool existingIsOld = existing.Attribute.QualifiedName != name;
                if (!existing.Type.IsInterface && !cachedType.Type.IsInterface && !existingIsOld && !isOldName)
                    throw new StorageException(string.Format("Model classes {0} and {1} share the name {2}.", existing.Type.FullName, cachedType.Type.FullName, name));
                if (cachedType.Type.IsInterface && !existing.Type.IsInterface)
                    return;
                if (isOldName && !existingIsOld && existing.Type.IsInterface == cachedType.Type.IsInterface)
                    return;
            }
            byName[name] = cachedType;
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        public IEnumerable<Type> Types
        {
            get { return byType.Keys; }
        }

        public IEnumerable<CachedType> GetAllTypes()
        {
            return byType.Values;
        }

        public bool HasType(Type type)
        {
            return type != null && byType.ContainsKey(type);
        }

        /// <summary>
        /// Whether the stored name (current or old) belongs to a model class.
        /// </summary>
        public bool HasType(string qualifiedName)
        {
            return qualifiedName != null && byName.ContainsKey(qualifiedName);
        }

        public CachedType GetCachedType(Type type)
        {
            CachedType result;
            if (!byType.TryGetValue(type, out result))
                throw new StorageException(string.Format("Type {0} is not a model class.", type.FullName));
            return result;
        }

        public CachedType GetCachedType(string qualifiedName)
        {
            CachedType result;
            if (!byName.TryGetValue(qualifiedName, out result))
                throw new StorageException(string.Format("Unknown model class '{0}'.", qualifiedName));
            return result;
        }

        /// <summary>
        /// The cached type of the type, or of its nearest base class that is a model class.
        /// </summary>
        public CachedType FindCachedType(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                CachedType result;
                if (byType.TryGetValue(t, out result))
                    return result;
            }
            throw new StorageException(string.Format("Type {0} is not a model class and has no model base class.", type.FullName));
        }

        /// <summary>
        /// Like FindCachedType, but null when neither the type nor a base class is a model class.
        /// </summary>
        public CachedType TryFindCachedType(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                CachedType result;
                if (byType.TryGetValue(t, out result))
                    return result;
            }
            return null;
        }

        public CachedType FindType(Type type)
        {
            return FindCachedType(type);
        }

        public bool CanConvertType(Type type)
        {
            return type == typeof(byte[]) || FindConverter(type) != null;
        }

        public ConversionType GetConversionType(Type type)
        {
            return type == typeof(byte[]) ? ConversionType.Binary : GetConverter(type).ConversionType;
        }

        /// <summary>
        /// The converter for the type, or for its nearest base type that has one.
        /// </summary>
        public StorageTypeConverter FindConverter(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                StorageTypeConverter converter;
                if (converters.TryGetValue(t, out converter))
                    return converter;
            }
            return null;
        }

        public StorageTypeConverter GetConverter(Type type)
        {
            var converter = FindConverter(type);
            if (converter == null)
                throw new StorageException(string.Format("No storage converter for type {0}.", type.FullName));
            return converter;
        }

        /// <summary>
        /// A hash over every stored class and property name; two versions with the same hash read
        /// and write the same file schema.
        /// </summary>
        public string GetSchemaHash()
        {
            if (schemaHash == null)
                schemaHash = ComputeSchemaHash();
            return schemaHash;
        }

        private string ComputeSchemaHash()
        {
            var lines = byType.Values
                .SelectMany(t => t.GetProperties(StoragePropertyType.Persistent, StorageMoment.Design, true)
                    .Select(p => t.Attribute.QualifiedName + "." + p.Name + ":" + p.ElementType.Name + (p.IsList ? "[]" : "")))
                .OrderBy(l => l, StringComparer.Ordinal);
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
            {
                var bytes = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(string.Join("\n", lines)));
                return BitConverter.ToString(bytes).Replace("-", "");
            }
        }
    }
}
