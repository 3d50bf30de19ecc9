using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility.Property
{
    /// <summary>
    /// The properties an element shows in a property grid, in the order they were added: each has
    /// a category, a name, a getter and optionally a setter, a default value and a list of
    /// captioned choices.
    /// </summary>
    public class PropertyCollection : IEnumerable<PropertyEntry>
    {
        private readonly List<PropertyEntry> properties = new List<PropertyEntry>();

        public PropertyEntry<T> AddProperty<T>(string category, string name, Func<T> get)
        {
            return Add(new PropertyEntry<T>(category, name, get, null));
        }

        /// <summary>A yes/no property shown with the two captions.</summary>
        public PropertyEntry<bool> AddBooleanProperty(string category, string name, string trueCaption, string falseCaption, Func<bool> get)
        {
            var choices = new List<KeyValuePair<string, bool>>
            {
                new KeyValuePair<string, bool>(trueCaption, true),
                new KeyValuePair<string, bool>(falseCaption, false)
            };
            return Add(new PropertyEntry<bool>(category, name, get, choices));
        }

        /// <summary>A property whose value is one of the captioned choices.</summary>
        public PropertyEntry<T> AddChoiceProperty<T>(string category, string name, IEnumerable<KeyValuePair<string, T>> choices, Func<T> get)
        {
            return Add(new PropertyEntry<T>(category, name, get, choices.ToList()));
        }

        private PropertyEntry<T> Add<T>(PropertyEntry<T> property)
        {
            properties.Add(property);
            return property;
        }

        public IEnumerator<PropertyEntry> GetEnumerator()
        {
            return properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One property of a PropertyCollection, without its value type.</summary>
    public abstract class PropertyEntry
    {
        protected PropertyEntry(string category, string name)
        {
            Category = category;
            Name = name;
        }

        public string Category { get; }
        public string Name { get; }
        public abstract Type ValueType { get; }
        public abstract bool IsReadOnly { get; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    public class PropertyEntry<T> : PropertyEntry
    {
        private readonly Func<T> get;
        private readonly List<KeyValuePair<string, T>> choices;
        private Action<T> set;

        internal PropertyEntry(string category, string name, Func<T> get, List<KeyValuePair<string, T>> choices)
            : base(category, name)
        {
            this.get = get;
            this.choices = choices;
        }

        public PropertyEntry<T> Set(Action<T> setter)
        {
            set = setter;
            return this;
        }

        public PropertyEntry<T> DefaultValue(T value)
        {
            Default = value;
            return this;
        }

        /// <summary>The value the property has when the user has not set it.</summary>
        public T Default { get; private set; }

        /// <summary>The captioned values the property can take, or null for a free value.</summary>
        public IList<KeyValuePair<string, T>> Choices
        {
            get { return choices; }
        }

        public override Type ValueType
        {
            get { return typeof(T); }
        }

        public override bool IsReadOnly
        {
            get { return set == null; }
        }

        public override object GetValue()
        {
            return get();
        }

        public override void SetValue(object value)
        {
            if (set == null)
                throw new InvalidOperationException("Property '" + Name + "' is read-only.");
            set((T)value);
        }
    }
}
