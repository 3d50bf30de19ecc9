using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenranix.Modeler.Storage.Caches;

namespace Zenranix.Modeler.Storage.Mpr
{
    /// <summary>
    /// A stored object as it is in the project file, without creating the model class: its ID,
    /// its stored type name ("Namespace$Name") and its properties. A property value is a
    /// primitive (string, long, double, bool or null), an MprObject, or a list of either.
    /// References to other objects are kept as the ID string of the object.
    /// </summary>
    public class MprObject
    {
        private readonly List<MprProperty> properties = new List<MprProperty>();

        public MprObject(Guid id, string type)
        {
            ID = id;
            Type = type;
        }

        public Guid ID { get; private set; }

        public string Type { get; private set; }

        public IList<MprProperty> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// The value of the property, or null when the object has no such property.
        /// </summary>
        public object this[string propertyName]
        {
            get { return GetValue(propertyName); }
        }

        public MprProperty GetProperty(string name)
        {
            return properties.FirstOrDefault(p => p.Name == name);
        }

        public object GetValue(string name)
        {
            var property = GetProperty(name);
            return property == null ? null : property.Value;
        }

        public MprObject GetObject(string name)
        {
            return GetValue(name) as MprObject;
        }

        public List<MprObject> GetObjects(string name)
        {
            var list = GetValue(name) as IList;
            return list == null ? new List<MprObject>() : list.OfType<MprObject>().ToList();
        }

        /// <summary>
        /// The objects this one holds directly, in property order.
        /// </summary>
        public IEnumerable<MprObject> GetContainedObjects()
        {
            foreach (var property in properties)
            {
                if (property.IsPrimitive)
                    continue;
                if (property.IsList)
                {
                    foreach (var item in ((IList)property.Value).OfType<MprObject>())
                        yield return item;
                }
                else if (property.Value is MprObject)
                {
                    yield return (MprObject)property.Value;
                }
            }
        }

        /// <summary>
        /// This object and every object below it, by ID.
        /// </summary>
        public Dictionary<Guid, MprObject> CreateDictionary()
        {
            var result = new Dictionary<Guid, MprObject>();
            AddToDictionary(result);
            return result;
        }

        private void AddToDictionary(Dictionary<Guid, MprObject> result)
        {
            result[ID] = this;
            foreach (var contained in GetContainedObjects())
                contained.AddToDictionary(result);
        }

        /// <summary>
        /// The name of the type as the user knows it: the description of the model class when it
        /// is known, else the part of the stored name after the '$', split into words.
        /// With lowerCase the first letter is made lower case.
        /// </summary>
        public string GetTypeName(bool lowerCase)
        {
            var typeCache = Database.TypeCache;
            string name = Type.Substring(Type.IndexOf('$') + 1);
            if (typeCache != null && typeCache.HasType(Type))
                name = typeCache.GetCachedType(Type).Attribute.Name;
            if (name.EndsWith("Impl"))
                name = name.Substring(0, name.Length - 4);
            name = SplitWords(name);
            if (lowerCase && name.Length > 0)
                name = char.ToLowerInvariant(name[0]) + name.Substring(1);
            return name;
        }

        /// <summary>
        /// A short description: the summary registered for the model class (SummaryEntry), or
        /// else the type name followed by the name of the object when it has one.
        /// </summary>
        public string GetSummary(bool lowerCase)
        {
            var summary = Database.FindSummary(Type);
            if (summary != null)
                return summary(this);
            var name = GetValue("Name") as string;
            var typeName = GetTypeName(lowerCase);
            return string.IsNullOrEmpty(name) ? typeName : typeName + " '" + name + "'";
        }

        /// <summary>
        /// A copy of this tree where every ID in the map (of objects and in references) is
        /// replaced.
        /// </summary>
        internal MprObject WithIDs(IDictionary<Guid, Guid> map)
        {
            Guid newID;
            var result = new MprObject(map.TryGetValue(ID, out newID) ? newID : ID, Type);
            foreach (var property in properties)
            {
                var value = property.IsList
                    ? (object)((IList)property.Value).Cast<object>().Select(v => MapValue(v, map)).ToList()
                    : MapValue(property.Value, map);
                result.properties.Add(new MprProperty(property.Name, value, property.IsList, property.IsPrimitive));
            }
            return result;
        }

        private static object MapValue(object value, IDictionary<Guid, Guid> map)
        {
            var obj = value as MprObject;
            if (obj != null)
                return obj.WithIDs(map);
            var text = value as string;
            Guid id, newID;
            if (text != null && text.Length == 36 && Guid.TryParse(text, out id) && map.TryGetValue(id, out newID))
                return newID.ToString("D");
            return value;
        }

        public override string ToString()
        {
            return Type + " " + ID;
        }

        private static string SplitWords(string name)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c) && !char.IsUpper(name[i - 1]))
                {
                    sb.Append(' ');
                    sb.Append(char.ToLowerInvariant(c));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// One property of an MprObject.
    /// </summary>
    public class MprProperty
    {
        public MprProperty(string name, object value, bool isList, bool isPrimitive)
        {
            Name = name;
            Value = value;
            IsList = isList;
            IsPrimitive = isPrimitive;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public bool IsList { get; set; }

        /// <summary>
        /// The value (or every list item) is a primitive, not an MprObject.
        /// </summary>
        public bool IsPrimitive { get; set; }

        public override string ToString()
        {
            return Name + " = " + Value;
        }
    }
}
