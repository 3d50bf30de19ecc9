/*
 * Turns the controls of a form specification into property infos for the properties view.
 * Properties lays the specification out into a fresh FormSpec and walks it recursively. Each field
 * takes as its category the title of the nearest enclosing group box or tab page. A field's info
 * reads, writes and validates through the field's getter, setter and validators. A choice field
 * also gets a converter that shows values by caption and accepts only the listed choices.
 * Committing runs the specification's OK handler, and a count of commits lets PropertiesDescriptor
 * tell a refused change from an accepted one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Property;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Utility.UIFramework.PropertyGrid
{
    /// <summary>
    /// The fields of a form specification as properties for the properties view; a field's category is
    /// the group box or tab page it is in. Committing is the specification's OK.
    /// </summary>
    public class PropertiesObjectFromFormSpec : IPropertiesObject
    {
        private readonly IFormSpec spec;

        public PropertiesObjectFromFormSpec(IFormSpec spec, IUndoManagerProvider undoManagerProvider)
        {
            this.spec = spec;
            UndoManagerProvider = undoManagerProvider;
        }

        /// <summary>
        /// The element whose properties are shown (the undo transactions are opened on it).
        /// </summary>
        public IUndoManagerProvider UndoManagerProvider { get; private set; }

        /// <summary>
        /// The properties, collected anew from the specification so that they follow the values.
        /// </summary>
        public IEnumerable<IPropertyInfo> Properties
        {
            get
            {
                // CollectControls fills a new form on each read and nothing is kept between reads,
                // so every read builds new infos.
                var form = new FormSpec();
                spec.CollectControls(form, null);
                var properties = new List<IPropertyInfo>();
                // A form shown in the view need not have a title (the view's forms refuse theirs).
                Collect(form, "", properties);
                return properties;
            }
        }

        public bool BeforeCommit()
        {
            // A false result from the OK handler refuses the change.
            return spec.OnOKPressed();
        }

        /// <summary>
        /// How many changes were committed; a change that is refused leaves it as it was.
        /// </summary>
        public int Commits { get; private set; }

        public void AfterCommit()
        {
            // Only committed changes are counted; PropertiesDescriptor compares the count before
            // and after a write.
            Commits++;
        }

        private static void Collect(ControlSpec control, string category, List<IPropertyInfo> properties)
        {
            // Only one branch runs, and fields are checked first. Box and page only supply the
            // category of a group. A control of any other kind adds nothing.
            var box = control as GroupBoxSpec;
            var page = control as TabPageSpec;
            var group = control as GroupSpec;
            var table = control as TableSpec;
            var tabs = control as TabControlSpec;
            var split = control as SplitContainerSpec;
            var field = control as IFieldSpec;
            if (field != null)
            {
                // ToPropertyInfo may return null, in which case the field is left out.
                IPropertyInfo info = field.ToPropertyInfo(category);
                if (info != null)
                {
                    properties.Add(info);
                }
            }
            else if (group != null)
            {
                // A group box or tab page starts a new category, and any other group keeps the one
                // it was given. Example: a field in a plain group inside a box titled Layout gets
                // Layout. A box nested inside that one replaces it with its own title.
                string groupCategory = box != null ? box.Title : page != null ? page.Title : category;
                foreach (ControlSpec item in group.Items)
                {
                    Collect(item, groupCategory, properties);
                }
            }
            else if (table != null)
            {
                // Table columns, tab pages and split panels add no category of their own and pass
                // on the one they got.
                table.Columns.ForEach(c => Collect(c, category, properties));
            }
            else if (tabs != null)
            {
                tabs.Pages.ForEach(p => Collect(p, category, properties));
            }
            else if (split != null)
            {
                Collect(split.FirstPanel, category, properties);
                Collect(split.SecondPanel, category, properties);
            }
        }
    }

    /// <summary>
    /// A field of type T as a property.
    /// </summary>
    internal class FieldPropertyInfo<T> : IPropertyInfo
    {
        private readonly TypedControlSpec<T> spec;

        public FieldPropertyInfo(TypedControlSpec<T> spec, string category)
        {
            this.spec = spec;
            Category = category;
            // Only choice fields get a converter. Others keep null, and the descriptor then uses
            // the type's converter. ToList takes the choices as they are when the info is built.
            var choice = spec.Controller as ChoiceEditController<T>;
            if (choice != null)
            {
                Converter = new ChoiceConverter<T>(choice.ChoiceValues.ToList(), choice.ChoiceCaption);
            }
        }

        public string PropertyName
        {
            get { return spec.Name; }
        }

        public string Category { get; private set; }

        public Type PropertyType
        {
            get { return typeof(T); }
        }

        public bool IsReadOnly
        {
            // Read-only when there is no setter or the field is not editable at the moment.
            get { return spec.Setter == null || !spec.IsEditable; }
        }

        public bool IsDefaultProperty
        {
            get { return spec.IsDefaultProperty; }
        }

        public TypeConverter Converter { get; private set; }

        public Type EditorType
        {
            get { return spec.EditorType; }
        }

        public bool HasDefaultValue
        {
            get { return spec.HasDefaultValue; }
        }

        public object DefaultValue
        {
            get { return spec.DefaultValueOf; }
        }

        public object GetValue()
        {
            return spec.Getter();
        }

        public void SetValue(object value)
        {
            spec.Setter((T)value);
        }

        public Result Validate()
        {
            // Validators run lazily and in order; a null result means passed, and the first
            // non-null result stops the rest. Example: null, then a failure with message "Name is
            // required", gives Result.Failure with that message, and a third validator is never
            // called.
            Validation failure = spec.Validators.Select(v => v()).FirstOrDefault(v => v != null);
            return failure == null ? Result.Success() : Result.Failure(failure.Message);
        }
    }

    /// <summary>
    /// Shows the values of a choice field by their captions and offers them in a drop-down.
    /// </summary>
    internal class ChoiceConverter<T> : TypeConverter
    {
        private readonly List<T> values;
        private readonly Func<T, string> caption;

        public ChoiceConverter(List<T> values, Func<T, string> caption)
        {
            this.values = values;
            this.caption = caption;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive: the grid offers a drop-down and accepts only the listed values.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The grid turns these values into text through ConvertTo, so they appear by caption.
            return new StandardValuesCollection(values);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                foreach (T v in values)
                {
                    // Captions are compared exactly, and when two captions are equal the first
                    // value wins.
                    if (caption(v) == text)
                    {
                        return v;
                    }
                }
                // Text that matches no caption is refused with a FormatException.
                throw new FormatException("'" + text + "' is not one of the choices.");
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A null or a value of another type shows as empty text.
                return value is T ? caption((T)value) : "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
