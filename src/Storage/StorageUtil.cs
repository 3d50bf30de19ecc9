using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Walks, copies and compares trees of stored objects through their [ModelProperty]
    /// properties. An object's tree holds what it contains (units too), not what it refers to.
    /// </summary>
    public static partial class StorageUtil
    {
        private static TypeCache TypeCache
        {
            get
            {
                if (Database.TypeCache == null)
                    throw new InvalidOperationException("Database.Init has not been called.");
                return Database.TypeCache;
            }
        }

        /// <summary>
        /// Calls the action for the root and every object it contains that is a T. When the
        /// action gives false, the objects inside that one are skipped.
        /// </summary>
        public static void ForEachStorageObjectDo<T>(this IStorageObject root, Func<T, bool> action)
        {
            Walk(root, obj => !(obj is T) || action((T)(object)obj), new HashSet<IStorageObject>(ReferenceComparer.Instance));
        }

        public static void ForEachStorageObjectDo<T>(this IStorageObject root, Action<T> action)
        {
            ForEachStorageObjectDo<T>(root, obj =>
            {
                action(obj);
                return true;
            });
        }

        public static List<T> GetAllStorageObjects<T>(this IStorageObject root)
        {
            var result = new List<T>();
            ForEachStorageObjectDo<T>(root, obj => result.Add(obj));
            return result;
        }

        /// <summary>
        /// The first object in the root's tree that matches, or null.
        /// </summary>
        public static IStorageObject Find(this IStorageObject root, Func<IStorageObject, bool> predicate)
        {
            IStorageObject found = null;
            ForEachStorageObjectDo<IStorageObject>(root, obj =>
            {
                if (found == null && predicate(obj))
                    found = obj;
                return found == null;
            });
            return found;
        }

        /// <summary>
        /// Whether obj is in the tree of root; with includeRoot the root itself counts.
        /// </summary>
        public static bool Contains<T>(this IStorageObject root, T obj, bool includeRoot) where T : IStorageObject
        {
            if (ReferenceEquals(root, obj))
                return includeRoot;
            return Find(root, o => ReferenceEquals(o, obj)) != null;
        }

        /// <summary>
        /// Whether the unit is the container or lies (at any depth) inside it.
        /// </summary>
        public static bool ContainsUnit(IStorageUnit container, IStorageUnit unit)
        {
            for (var current = unit; current != null; current = current.StorageContainer)
            {
                if (ReferenceEquals(current, container))
                    return true;
                if (ReferenceEquals(current.StorageContainer, current))
                    break;
            }
            return false;
        }

        /// <summary>
        /// Calls the action for every value of type T that a stored property of an object in the
        /// root's tree holds, with the object that holds it.
        /// </summary>
        public static void ForEachPrimitivePropertyDo<T>(this IStorageObject root, Action<IStorageObject, T> action)
        {
            ForEachStorageObjectDo<IStorageObject>(root, obj =>
            {
                foreach (var property in TypeCache.FindCachedType(obj.GetType()).GetProperties(StoragePropertyType.Normal, StorageMoment.Design, true))
                {
                    if (!typeof(T).IsAssignableFrom(property.ElementType) && !property.ElementType.IsAssignableFrom(typeof(T)))
                        continue;
                    if (!property.CanRead)
                        continue;
                    var value = property.GetValue(obj);
                    if (property.IsList)
                    {
                        if (value != null)
                            foreach (var item in ((IEnumerable)value).Cast<object>().ToList())
                                if (item == null || item is T)
                                    action(obj, (T)item);
                    }
                    else if (value == null || value is T)
                    {
                        action(obj, (T)value);
                    }
                }
            });
        }

        /// <summary>
        /// Replaces every value of type T that a stored property of obj itself holds (list items
        /// too) by what update gives for it; the objects inside obj are not visited.
        /// </summary>
        public static void UpdateEachProperty<T>(this IStorageObject obj, Func<T, T> update)
        {
            foreach (var property in TypeCache.FindCachedType(obj.GetType()).GetProperties(StoragePropertyType.Normal, StorageMoment.Design, true))
            {
                if (!typeof(T).IsAssignableFrom(property.ElementType) && !property.ElementType.IsAssignableFrom(typeof(T)))
                    continue;
                if (!property.CanRead)
                    continue;
                var value = property.GetValue(obj);
                if (property.IsList)
                {
                    var list = value as IList;
                    if (list != null)
                        for (int i = 0; i < list.Count; i++)
                            if (list[i] == null || list[i] is T)
                                list[i] = update((T)list[i]);
                }
                else if ((value == null || value is T) && property.CanWrite)
                {
                    property.SetValue(obj, update((T)value));
                }
            }
        }

        /// <summary>
        /// A copy of src with new IDs, placed in dstContainer (it is created through the
        /// constructor that takes a dstContainerType). References inside src point into the copy;
        /// references to objects outside it stay.
        /// </summary>
        public static T MakeCopy<T>(T src, IStorageObject dstContainer, Type dstContainerType) where T : IStorageObject
        {
            return Duplicate(src, dstContainer, true);
        }

        /// <summary>
        /// Like MakeCopy, but the clone keeps the IDs of src.
        /// </summary>
        public static T MakeClone<T>(T src, IStorageObject dstContainer, Type dstContainerType) where T : IStorageObject
        {
            return Duplicate(src, dstContainer, false);
        }

        /// <summary>
        /// Copies the stored properties of src onto dst; dst keeps its own ID.
        /// </summary>
        public static void CopyTo<T>(T src, T dst) where T : class, IStorageObject
        {
            var childUnits = new List<ChildUnit>();
            var source = new ObjectWriter(TypeCache, StorageMoment.Design).WriteObject(src, childUnits);
            var reader = new ObjectReader(TypeCache, new DatabaseLog());
            reader.Register(RootOf(src), true);
            UndoManager.JustDo(null, () =>
            {
                reader.ReadInto(dst, source);
                reader.ResolveReferences();
            });
        }

        /// <summary>
        /// Writes the runtime model of the project to a new file.
        /// </summary>
        public static void Deploy(IStorageUnit project, string filePath, Utility.Progress.IProgressInfo info)
        {
            Database.CreateRuntimeModel(filePath, project, info);
        }

        private static T Duplicate<T>(T src, IStorageObject dstContainer, bool newIDs) where T : IStorageObject
        {
            // The source tree, units included, as rows.
            var rows = new List<MprUnit>();
            var writer = new ObjectWriter(TypeCache, StorageMoment.Design);
            var pending = new List<ChildUnit>();
            var root = new MprUnit(src.ID, Guid.Empty, null, null, writer.WriteObject(src, pending), TreeConflictType.None, null);
            rows.Add(root);
            for (int i = 0; i < pending.Count; i++)
            {
                var child = pending[i];
                rows.Add(writer.WriteUnit(child.Unit, child.ContainerID, child.ContainmentName, pending));
            }
            if (newIDs)
                rows = RenewIDs(rows);
            var children = rows.Skip(1).ToLookup(r => r.ContainerID);
            var reader = new ObjectReader(TypeCache, new DatabaseLog());
            reader.Register(RootOf(src), true);
            IStorageObject result = null;
            UndoManager.JustDo(null, () =>
            {
                result = reader.ReadUnitTree(rows[0], dstContainer, children, r => r.Contents, new Dictionary<Guid, IStorageUnit>(), () => true);
                reader.ResolveReferences();
            });
            return (T)result;
        }

        // Gives every object a new ID and points references inside the rows at the new IDs.
        private static List<MprUnit> RenewIDs(List<MprUnit> rows)
        {
            var map = new Dictionary<Guid, Guid>();
            foreach (var row in rows)
                foreach (var id in row.Contents.CreateDictionary().Keys)
                    map[id] = Guid.NewGuid();
            return rows.Select(r => new MprUnit(map[r.UnitID], r.ContainerID == Guid.Empty ? Guid.Empty : map[r.ContainerID], r.ContainmentName, null,
                r.Contents.WithIDs(map), TreeConflictType.None, null)).ToList();
        }

        private static IStorageObject RootOf(IStorageObject obj)
        {
            IStorageObject current = obj;
            object container;
            while (ObjectWriter.TryGetContainer(current, out container) && container is IStorageObject && !ReferenceEquals(container, current))
                current = (IStorageObject)container;
            return current;
        }

        private static void Walk(IStorageObject obj, Func<IStorageObject, bool> visit, HashSet<IStorageObject> visited)
        {
            if (obj == null || !visited.Add(obj))
                return;
            if (!visit(obj))
                return;
            var cachedType = TypeCache.FindCachedType(obj.GetType());
            foreach (var property in cachedType.GetProperties(StoragePropertyType.Normal, StorageMoment.Design, true))
            {
                if (!property.CanRead || !IsObjectProperty(property))
                    continue;
                var value = property.GetValue(obj);
                if (value == null)
                    continue;
                if (property.IsList)
                {
                    foreach (var item in ((IEnumerable)value).OfType<IStorageObject>().ToList())
                        if (IsContained(obj, property, item))
                            Walk(item, visit, visited);
                }
                else if (value is IStorageObject && IsContained(obj, property, (IStorageObject)value))
                {
                    Walk((IStorageObject)value, visit, visited);
                }
            }
        }

        private static bool IsObjectProperty(CachedProperty property)
        {
            var type = property.ElementType;
            return typeof(IStorageObject).IsAssignableFrom(type) || type.IsInterface || type == typeof(object) || TypeCache.HasType(type);
        }

        private static bool IsContained(IStorageObject owner, CachedProperty property, IStorageObject value)
        {
            switch (property.Attribute.StorageType)
            {
                case StorageType.Guid:
                case StorageType.Pointer:
                case StorageType.Internal:
                case StorageType.Recall:
                    return false;
            }
            object container;
            return !ObjectWriter.TryGetContainer(value, out container) || container == null || ReferenceEquals(container, owner);
        }
    }
}
