using System;
using System.ComponentModel;

namespace Zenranix.Modeler.Utility.UIFramework.PropertyGrid
{
    /// <summary>
    /// One property as the properties view shows it: read, written and validated through its field.
    /// </summary>
    public interface IPropertyInfo
    {
        string PropertyName { get; }

        string Category { get; }

        Type PropertyType { get; }

        bool IsReadOnly { get; }

        /// <summary>
        /// Whether typing on the selected element starts editing this property.
        /// </summary>
        bool IsDefaultProperty { get; }

        /// <summary>
        /// Converts between the value and the text shown; null for the type's own converter.
        /// </summary>
        TypeConverter Converter { get; }

        /// <summary>
        /// The UITypeEditor that edits the value; null for the type's own editor.
        /// </summary>
        Type EditorType { get; }

        /// <summary>
        /// Whether the property has a default value (a new element's value); the view then shows
        /// other values in bold.
        /// </summary>
        bool HasDefaultValue { get; }

        object DefaultValue { get; }

        object GetValue();

        void SetValue(object value);

        Result Validate();
    }

    /// <summary>
    /// An element that explains itself in the help pane of the properties view.
    /// </summary>
    public interface IHelpTextProvider
    {
        string HelpText { get; }
    }
}
