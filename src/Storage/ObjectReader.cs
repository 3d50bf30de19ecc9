using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Creates model objects from MprObjects: each through a constructor that takes its
    /// container (or no arguments), then every stored property is set. References are set once
    /// all objects are read, so they may point forward or into other units.
    /// </summary>
    internal class ObjectReader
    {
        private readonly TypeCache typeCache;
        private readonly DatabaseLog log;
        /// <summary>
        /// Every object read or registered, across all units, by ID; a later object with the same
        /// ID replaces the earlier one here.
        /// </summary>
        private readonly Dictionary<Guid, IStorageObject> objects = new Dictionary<Guid, IStorageObject>();
        // The objects of the unit being read: a reference is looked up in its owner's unit first.
        private Dictionary<Guid, IStorageObject> unitObjects = new Dictionary<Guid, IStorageObject>();
        /// <summary>
        /// Setters deferred until ResolveReferences, in the order their properties were read.
        /// </summary>
        private readonly List<Action> references = new List<Action>();
        private readonly List<IStorageObject> created = new List<IStorageObject>();
        /// <summary>
        /// Once set, it is never cleared: every later ReadUnitTree returns null without asking
        /// progress again.
        /// </summary>
        private bool cancelled;

        public ObjectReader(TypeCache typeCache, DatabaseLog log)
        {
            this.typeCache = typeCache;
            this.log = log;
        }

        /// <summary>
        /// The objects read so far (and registered known objects), by ID.
        /// </summary>
        public Dictionary<Guid, IStorageObject> Objects
        {
            get { return objects; }
        }

        public bool Cancelled
        {
            get { return cancelled; }
        }

        /// <summary>
        /// Every object created, in the order they were created.
        /// </summary>
        public List<IStorageObject> Created
        {
            get { return created; }
        }

        /// <summary>
        /// Makes the objects of an object already in memory findable by references; the units
        /// below it only withUnitsBelow.
        /// </summary>
        public void Register(IStorageObject root, bool withUnitsBelow)
        {
            // The root itself is always entered, even when it is a unit; a nested unit is entered
            // only withUnitsBelow.
            StorageUtil.ForEachStorageObjectDo<IStorageObject>(root, obj =>
            {
                objects[obj.ID] = obj;
                return withUnitsBelow || !(obj is IStorageUnit) || obj == root;
            });
        }

        public IStorageObject ReadObject(MprObject source, object container)
        {
            if (!typeCache.HasType(source.Type))
            {
                log.Add(string.Format("Unknown type '{0}' of object {1}; the object is left out.", source.Type, source.ID));
                return null;
            }
            var cachedType = typeCache.GetCachedType(source.Type);
            var obj = Construct(cachedType.Type, container);
            obj.ID = source.ID;
            // Registered before its properties are read, so objects nested in them come after it
            // in Created.
            objects[obj.ID] = unitObjects[obj.ID] = obj;
            created.Add(obj);
            // Names of the persistent properties; anything else stored on the source is only
            // logged.
            var known = new HashSet<string>();
            foreach (var property in cachedType.GetProperties(StoragePropertyType.Persistent, StorageMoment.Design, true))
            {
                known.Add(property.Name);
                var stored = source.GetProperty(property.Name);
                // A property missing from the source keeps whatever the constructor gave it.
                if (stored != null)
                    ReadProperty(obj, property, stored);
            }
            foreach (var stored in source.Properties.Where(p => !known.Contains(p.Name)))
                log.Add(string.Format("Unknown property '{0}' of {1} {2} is ignored.", stored.Name, source.Type, source.ID));
            return obj;
        }

        /// <summary>
        /// Sets the stored properties of an existing object from the source; the object keeps
        /// its ID.
        /// </summary>
        public void ReadInto(IStorageObject target, MprObject source)
        {
            var cachedType = typeCache.FindCachedType(target.GetType());
            foreach (var property in cachedType.GetProperties(StoragePropertyType.Normal, StorageMoment.Design, true))
            {
                var stored = source.GetProperty(property.Name);
                if (stored != null)
                    ReadProperty(target, property, stored);
            }
        }

        /// <summary>
        /// Reads the unit of the row (or takes it from knownUnits) and, below it, the units that
        /// its objects hold, placing each in the property of its holder named in its row.
        /// progress is asked before each unit; when it says false, reading stops and null is
        /// given.
        /// </summary>
        public IStorageObject ReadUnitTree(MprUnit row, object container, ILookup<Guid, MprUnit> children, Func<MprUnit, MprObject> contentsOf,
            IDictionary<Guid, IStorageUnit> knownUnits, Func<bool> progress)
        {
            // progress is asked only while not cancelled; a false answer cancels the whole read.
            if (cancelled || !progress())
            {
                cancelled = true;
                return null;
            }
            IStorageUnit known;
            IStorageObject unit;
            // A known unit is not read again; only its own objects are registered, because the
            // units below it have rows of their own.
            if (knownUnits.TryGetValue(row.UnitID, out known))
            {
                unit = known;
                Register(known, false);
            }
            else
            {
                unitObjects = new Dictionary<Guid, IStorageObject>();
                // An unknown type gives null here: this unit and everything below it are left out,
                // but cancelled stays false, so its siblings are still read.
                unit = ReadObject(contentsOf(row), container);
                if (unit == null)
                    return null;
                var storageUnit = unit as IStorageUnit;
                if (storageUnit != null)
                {
                    storageUnit.TreeConflict = row.TreeConflict;
                    // The row's conflicts replace any the unit already had.
                    storageUnit.ContentsConflicts.Clear();
                    foreach (var conflict in row.ContentsConflicts)
                        storageUnit.ContentsConflicts.Add(conflict);
                }
            }
            // A row that names itself as its container makes the unit its own StorageContainer.
            if (row.ContainerID == row.UnitID && unit is IStorageUnit)
                ((IStorageUnit)unit).StorageContainer = (IStorageUnit)unit;

            // The objects of this unit that hold units, with the units grouped by property.
            var holderIDs = new List<Guid>();
            // Holders are gathered before any child is read and assigned, so the walk does not run
            // over properties that change under it. Nested units are not entered; their holders
            // are handled by the recursive call for that unit.
            StorageUtil.ForEachStorageObjectDo<IStorageObject>(unit, obj =>
            {
                if (children.Contains(obj.ID))
                    holderIDs.Add(obj.ID);
                return obj == unit || !(obj is IStorageUnit);
            });
            foreach (var holderID in holderIDs)
            {
                var holder = objects[holderID];
                var cachedType = typeCache.FindCachedType(holder.GetType());
                // Rows of one holder are grouped by ContainmentName; each group fills one
                // property.
                foreach (var group in children[holderID].GroupBy(c => c.ContainmentName))
                {
                    var loaded = new List<object>();
                    foreach (var childRow in group)
                    {
                        var child = ReadUnitTree(childRow, holder, children, contentsOf, knownUnits, progress);
                        if (child != null)
                            loaded.Add(child);
                        else if (cancelled)
                            return null;
                    }
                    // The property is looked up only after the group is read, so units in an
                    // unknown property are still read and registered, just not attached.
                    var property = cachedType.GetProperties(StoragePropertyType.Persistent, StorageMoment.Design, true).FirstOrDefault(p => p.Name == group.Key);
                    if (property == null)
                    {
                        log.Add(string.Format("Units in unknown property '{0}' of {1} are ignored.", group.Key, holder.DebuggerDisplay));
                        continue;
                    }
                    try
                    {
                        if (property.IsList)
                            AssignList(holder, property, loaded);
                        else if (loaded.Count > 0)
                            Assign(holder, property, loaded.Last());
                    }
                    catch (StorageException e)
                    {
                        log.Add(e.Message);
                    }
                }
            }
            return unit;
        }

        /// <summary>
        /// Sets the references recorded while reading, now that all objects exist.
        /// </summary>
        public void ResolveReferences()
        {
            foreach (var action in references)
                action();
            // Cleared, so a second call sets nothing again.
            references.Clear();
        }

        private void ReadProperty(IStorageObject owner, CachedProperty property, MprProperty stored)
        {
            try
            {
                if (property.IsList)
                {
                    // A null stored list is read as empty, so the property ends up as an empty
                    // list.
                    var items = ((IList)stored.Value ?? new List<object>()).Cast<object>().ToList();
                    var values = items.Select(i => ReadValue(owner, property, i)).ToList();
                    // When any item is a reference, the whole list is assigned later so item order
                    // is kept; null and unresolved items are dropped.
                    if (values.Any(v => v is PendingReference))
                        references.Add(() => AssignList(owner, property, values.Select(Resolve).Where(v => v != null).ToList()));
                    else
                        AssignList(owner, property, values.Where(v => v != null).ToList());
                }
                else
                {
                    var value = ReadValue(owner, property, stored.Value);
                    // An unresolved reference is assigned as null.
                    if (value is PendingReference)
                        references.Add(() => Assign(owner, property, Resolve(value)));
                    else
                        Assign(owner, property, value);
                }
            }
            catch (StorageException e)
            {
                log.Add(e.Message);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                log.Add(string.Format("Value of property '{0}' of {1} could not be read: {2}", property.Name, owner.DebuggerDisplay, e.Message));
            }
        }

        private object ReadValue(IStorageObject owner, CachedProperty property, object stored)
        {
            if (stored == null)
                return null;
            var mprObject = stored as MprObject;
            // A nested MprObject is read as a new object with the property's owner as its
            // container.
            if (mprObject != null)
                return ReadObject(mprObject, owner);
            var type = property.ElementType;
            // For an object-typed property a string is the ID of the target; text that is not a
            // GUID throws FormatException, which ReadProperty logs.
            if (IsObjectType(type) && stored is string)
                return new PendingReference(new Guid((string)stored), property, owner, unitObjects);
            return ReadPrimitive(stored, type, typeCache, owner);
        }

        private bool IsObjectType(Type type)
        {
            return typeof(IStorageObject).IsAssignableFrom(type) || typeCache.HasType(type);
        }

        private object Resolve(object value)
        {
            var pending = value as PendingReference;
            if (pending == null)
                return value;
            IStorageObject target;
            // The owner's unit is searched first, then all objects; a match of the wrong type
            // falls through to the next map.
            foreach (var map in new[] { pending.UnitObjects, objects })
                if (map.TryGetValue(pending.ID, out target) && pending.Property.ElementType.IsInstanceOfType(target))
                    return target;
            log.Add(string.Format("Property '{0}' of {1} refers to {2}, which is not loaded.", pending.Property.Name, pending.Owner.DebuggerDisplay, pending.ID));
            return null;
        }

        internal static object ReadPrimitive(object stored, Type type, TypeCache typeCache, object container)
        {
            var nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
                type = nullable;
            // A value already of the type is returned as is, except a string for a type other than
            // string or object, which is always parsed below.
            if (type.IsInstanceOfType(stored) && !(stored is string && type != typeof(string) && type != typeof(object)))
                return stored;
            // text is null when the stored value is not a string; the parsers below then throw
            // ArgumentNullException, which ReadProperty logs.
            var text = stored as string;
            if (type == typeof(string))
                return Convert.ToString(stored, CultureInfo.InvariantCulture);
            if (type == typeof(Guid))
                return new Guid(text);
            // RoundtripKind keeps the kind the text gives: a trailing "Z" gives Utc, no offset
            // gives Unspecified.
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(byte[]))
                return Convert.FromBase64String(text);
            // Converters are used only for string values.
            var converter = text != null ? typeCache.FindConverter(type) : null;
            if (converter != null)
                return converter.FromStorage(text, container);
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(stored, type, CultureInfo.InvariantCulture);
            throw new StorageException(string.Format("Stored value '{0}' cannot be read as {1}.", stored, type.FullName));
        }

        private static void Assign(IStorageObject owner, CachedProperty property, object value)
        {
            if (property.CanWrite)
            {
                property.SetValue(owner, value);
                return;
            }
            // Callers catch this and log it.
            throw new StorageException(string.Format("Property '{0}' of {1} has no setter; its stored value is ignored.", property.Name, owner.DebuggerDisplay));
        }

        /// <summary>
        /// Fills the list the property holds; when it holds none, a new list is set.
        /// </summary>
        internal static void AssignList(object owner, CachedProperty property, IList<object> values)
        {
            // An existing list is filled in place, so anything holding it sees the new items; an
            // array cannot grow, so it is always replaced.
            var list = property.CanRead ? property.GetValue(owner) : null;
            if (list != null && !(list is Array))
            {
                ClearList(list);
                foreach (var value in values)
                    AddToList(list, value);
                return;
            }
            if (!property.CanWrite)
                throw new StorageException(string.Format("List property '{0}' of {1} holds no list and has no setter.", property.Name, owner.GetType().Name));
            property.SetValue(owner, CreateList(property.Property.PropertyType, property.ElementType, values));
        }

        private static object CreateList(Type listType, Type elementType, IList<object> values)
        {
            if (listType.IsArray)
            {
                var array = Array.CreateInstance(elementType, values.Count);
                for (int i = 0; i < values.Count; i++)
                    array.SetValue(values[i], i);
                return array;
            }
            // An interface or abstract list type is created as List<T> of the element type; any
            // other type needs a parameterless constructor.
            var concrete = listType.IsInterface || listType.IsAbstract ? typeof(List<>).MakeGenericType(elementType) : listType;
            var list = Activator.CreateInstance(concrete);
            foreach (var value in values)
                AddToList(list, value);
            return list;
        }

        internal static void ClearList(object list)
        {
            var nonGeneric = list as IList;
            // Read-only IList implementations and lists that are not IList go through reflection
            // instead.
            if (nonGeneric != null && !nonGeneric.IsReadOnly)
            {
                nonGeneric.Clear();
                return;
            }
            InvokeListMethod(list, "Clear", new object[0]);
        }

        internal static void AddToList(object list, object value)
        {
            var nonGeneric = list as IList;
            if (nonGeneric != null && !nonGeneric.IsReadOnly)
            {
                nonGeneric.Add(value);
                return;
            }
            InvokeListMethod(list, "Add", new[] { value });
        }

        private static void InvokeListMethod(object list, string name, object[] args)
        {
            // Public instance methods are tried first, then interface methods, which covers
            // explicit implementations; matching is by name and parameter count only.
            var method = list.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
                ?? list.GetType().GetInterfaces().SelectMany(i => i.GetMethods())
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new StorageException(string.Format("List of type {0} has no {1} method.", list.GetType().Name, name));
            try
            {
                method.Invoke(list, args);
            }
            catch (TargetInvocationException e)
            {
                // Wrapped so that ReadProperty logs the failure of the list method.
                throw new StorageException(string.Format("{0} on a list of type {1} failed: {2}", name, list.GetType().Name, e.InnerException.Message), e.InnerException);
            }
        }

        /// <summary>
        /// Creates the object through the constructor that takes its container (or something the
        /// container is held by), or else through the constructor without parameters.
        /// </summary>
        internal static IStorageObject Construct(Type type, object container)
        {
            if (type.IsAbstract || type.IsInterface)
                throw new StorageException(string.Format("Type {0} cannot be created.", type.FullName));
            // A static one-parameter method marked StorageConstructor on the type itself wins over
            // every constructor; it gets the container as given, even null.
            var factory = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.IsDefined(typeof(StorageConstructorAttribute), false) && m.GetParameters().Length == 1);
            if (factory != null)
            {
                try
                {
                    return (IStorageObject)factory.Invoke(null, new[] { container });
                }
                catch (TargetInvocationException e)
                {
                    throw new StorageException(string.Format("Creating {0} failed: {1}", type.Name, e.InnerException.Message), e.InnerException);
                }
            }
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var oneParameter = constructors.Where(c => c.GetParameters().Length == 1).ToList();
            // Walks outward from the container; the first one that fits a one-parameter
            // constructor is passed to it.
            for (var candidate = container; candidate != null; candidate = NextContainer(candidate))
            {
                var constructor = oneParameter.FirstOrDefault(c => c.GetParameters()[0].ParameterType.IsInstanceOfType(candidate));
                if (constructor != null)
                    return Invoke(constructor, candidate);
            }
            var parameterless = constructors.FirstOrDefault(c => c.GetParameters().Length == 0);
            if (parameterless != null)
                return Invoke(parameterless, null);
            // Last resort: a one-parameter constructor taking a reference type other than string
            // is called with null.
            var withNull = oneParameter.FirstOrDefault(c => !c.GetParameters()[0].ParameterType.IsValueType && c.GetParameters()[0].ParameterType != typeof(string));
            if (withNull != null)
                return Invoke(withNull, null);
            throw new StorageException(string.Format("Type {0} has no constructor that takes its container.", type.FullName));
        }

        private static object NextContainer(object obj)
        {
            object container;
            // A container that is itself ends the walk, which would otherwise never stop.
            if (ObjectWriter.TryGetContainer(obj, out container) && !ReferenceEquals(container, obj))
                return container;
            return null;
        }

        private static IStorageObject Invoke(ConstructorInfo constructor, object argument)
        {
            try
            {
                var args = constructor.GetParameters().Length == 0 ? new object[0] : new[] { argument };
                return (IStorageObject)constructor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw new StorageException(string.Format("Creating {0} failed: {1}", constructor.DeclaringType.Name, e.InnerException.Message), e.InnerException);
            }
        }

        /// <summary>
        /// An ID to be resolved after reading, with the property and owner it is for and the map of
        /// the unit it was read in.
        /// </summary>
        private class PendingReference
        {
            public PendingReference(Guid id, CachedProperty property, IStorageObject owner, Dictionary<Guid, IStorageObject> unitObjects)
            {
                ID = id;
                Property = property;
                Owner = owner;
                UnitObjects = unitObjects;
            }

            public Guid ID { get; private set; }

            public CachedProperty Property { get; private set; }

            public IStorageObject Owner { get; private set; }

            public Dictionary<Guid, IStorageObject> UnitObjects { get; private set; }
        }
    }
}
