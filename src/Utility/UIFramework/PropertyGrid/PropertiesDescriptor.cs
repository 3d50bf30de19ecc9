/*
 * Presents a properties object to the WinForms property grid as a custom type descriptor. Each
 * property comes from an IPropertyInfo and is wrapped in an InfoPropertyDescriptor. For a
 * PropertiesObjectFromFormSpec the infos are its form fields; for any other object they are its
 * browsable reflected properties. The grid reads values straight from the info, but a write goes
 * to the propertyChanged callback, so the caller decides how to write, validate and commit it. The
 * list is rebuilt on each GetProperties call, so it follows the object's current state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zenranix.Modeler.Utility.Property;

namespace Zenranix.Modeler.Utility.UIFramework.PropertyGrid
{
    /// <summary>
    /// What the property grid shows for a properties object: its properties with their categories,
    /// read-only state and converters. A change made in the grid goes to propertyChanged, which writes
    /// and validates it.
    /// </summary>
    public class PropertiesDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// Receives each edit from the grid; InfoPropertyDescriptor.SetValue calls it and never
        /// writes the new value itself.
        /// </summary>
        private readonly Action<IPropertyInfo, object> propertyChanged;

        public PropertiesDescriptor(IPropertiesObject propertiesObject, Action<IPropertyInfo, object> propertyChanged)
        {
            PropertiesObject = propertiesObject;
            this.propertyChanged = propertyChanged;
        }

        public IPropertiesObject PropertiesObject { get; private set; }

        private IEnumerable<IPropertyInfo> Infos
        {
            get
            {
                // Form-spec objects supply their own infos, with categories from their layout; any
                // other object is read through TypeDescriptor, keeping only properties marked
                // browsable.
                var fromSpec = PropertiesObject as PropertiesObjectFromFormSpec;
                if (fromSpec != null)
                {
                    return fromSpec.Properties;
                }
                return TypeDescriptor.GetProperties(PropertiesObject, new Attribute[] { BrowsableAttribute.Yes })
                    .Cast<PropertyDescriptor>()
                    .Select(p => (IPropertyInfo)new ReflectedPropertyInfo(PropertiesObject, p));
            }
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Each call wraps freshly collected infos, so the grid sees the properties as they are
            // at that moment.
            return new PropertyDescriptorCollection(Infos.Select(i => (PropertyDescriptor)new InfoPropertyDescriptor(this, i)).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored: the infos already decide what is shown.
            return GetProperties();
        }

        public override PropertyDescriptor GetDefaultProperty()
        {
            // The first info marked as default wins. Reflected infos are never default, so for
            // those objects null is returned.
            IPropertyInfo info = Infos.FirstOrDefault(i => i.IsDefaultProperty);
            return info == null ? null : new InfoPropertyDescriptor(this, info);
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The descriptor itself is the component the grid hands back to the property
            // descriptors; they ignore it and work through their info.
            return this;
        }

        public override string GetClassName()
        {
            return PropertiesObject.GetType().Name;
        }

        private class InfoPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertiesDescriptor owner;
            private readonly IPropertyInfo info;

            public InfoPropertyDescriptor(PropertiesDescriptor owner, IPropertyInfo info)
                : base(info.PropertyName, Attributes(info))
            {
                this.owner = owner;
                this.info = info;
            }

            private static Attribute[] Attributes(IPropertyInfo info)
            {
                // A null category becomes an empty one.
                var attributes = new List<Attribute> { new CategoryAttribute(info.Category ?? "") };
                if (info.EditorType != null)
                {
                    // With no editor type no EditorAttribute is added, and the grid falls back to
                    // the editor of the property type.
                    attributes.Add(new EditorAttribute(info.EditorType, typeof(System.Drawing.Design.UITypeEditor)));
                }
                return attributes.ToArray();
            }

            public override Type ComponentType
            {
                get { return typeof(PropertiesDescriptor); }
            }

            public override bool IsReadOnly
            {
                get { return info.IsReadOnly; }
            }

            public override Type PropertyType
            {
                get { return info.PropertyType; }
            }

            public override TypeConverter Converter
            {
                // Falls back to the converter the base descriptor finds for the property type, for
                // example for a field that is not a choice field.
                get { return info.Converter ?? base.Converter; }
            }

            public override bool CanResetValue(object component)
            {
                // Reset is never offered, so ResetValue has nothing to do.
                return false;
            }

            public override object GetValue(object component)
            {
                return info.GetValue();
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                // Read before the callback, so the value the field showed can be put back if the
                // change is refused.
                object shown = info.GetValue();
                var fromSpec = owner.PropertiesObject as PropertiesObjectFromFormSpec;
                // Commits rises only when a change is committed, so an unchanged count after the
                // callback means the change was not. Other objects have no count and are never
                // restored here.
                int commits = fromSpec == null ? 0 : fromSpec.Commits;
                owner.propertyChanged(info, value);
                // A refused change is rolled back in the model but not in the form field it was typed
                // into: the field gets back the value it showed.
                if (fromSpec != null && fromSpec.Commits == commits && !Equals(info.GetValue(), shown))
                    info.SetValue(shown);
                // Raised even when the old value was put back, so the grid redraws either way.
                OnValueChanged(component, EventArgs.Empty);
            }

            /// <summary>
            /// True for a value other than the default, which the property grid shows in bold.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                // Example: a field with default 0 and value 3 is bold. A property without a
                // default, such as any reflected one, is never bold.
                return info.HasDefaultValue && !Equals(info.GetValue(), info.DefaultValue);
            }
        }

        /// <summary>
        /// A plain property of a properties object that has no form specification.
        /// </summary>
        private class ReflectedPropertyInfo : IPropertyInfo
        {
            private readonly object component;
            private readonly PropertyDescriptor property;

            public ReflectedPropertyInfo(object component, PropertyDescriptor property)
            {
                this.component = component;
                this.property = property;
            }

            public string PropertyName
            {
                // Uses the display name, so a DisplayName attribute renames the row.
                get { return property.DisplayName; }
            }

            public string Category
            {
                get { return property.Category; }
            }

            public Type PropertyType
            {
                get { return property.PropertyType; }
            }

            public bool IsReadOnly
            {
                get { return property.IsReadOnly; }
            }

            public bool IsDefaultProperty
            {
                get { return false; }
            }

            public TypeConverter Converter
            {
                get { return property.Converter; }
            }

            public Type EditorType
            {
                get { return null; }
            }

            public bool HasDefaultValue
            {
                get { return false; }
            }

            public object DefaultValue
            {
                get { return null; }
            }

            public object GetValue()
            {
                return property.GetValue(component);
            }

            public void SetValue(object value)
            {
                property.SetValue(component, value);
            }

            public Result Validate()
            {
                // Reflected properties have no validators; every value passes.
                return Result.Success();
            }
        }
    }
}
