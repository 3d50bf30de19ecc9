/*
 * Form for editing a constant: its name, documentation, data type, and a default value whose input
 * control depends on the data type. Documentation, type and value are written to the constant as
 * soon as their controls set them. The new name is held in a field and applied only in
 * BeforeCommit through Rename. Changing the type rewrites the default value into the text format
 * of the new type. AddValueControl is public and static, so other forms can build the same typed
 * value editors.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Constants
{
    public class ConstantForm : OldDocumentObjectForm<Constant>
    {
        /// <summary>
        /// Holds the edited name until commit instead of writing it to the constant right away.
        /// </summary>
        private string newName;

        public ConstantForm(Constant constant)
            : base(constant)
        {
            newName = constant.Name;
        }

        public override void CollectControls(FormSpec form)
        {
            var commonGroup = form.AddGroupBox("Common");
            commonGroup.AddTextBox("Name")
                .Get(() => newName)
                .Set(v => newName = v);

            commonGroup.AddMultilineTextBox("Documentation", 5)
                .Get(() => Element.Documentation)
                .Set(v => Element.Documentation = v);

            var typeGroup = form.AddGroupBox("Type");

            // Setting the type also converts the stored default value, so it fits the new kind.
            typeGroup.AddComboBox("Type", Constant.AllowedTypes, t => t.ToString())
                .Get(() => Element.DataType)
                .Set(v =>
                {
                    Element.DataType = v;
                    UpdateValues();
                });

            var valueGroup = form.AddGroupBox("Value");
            // The value control is picked from the data type current at the time the controls are
            // collected.
            AddValueControl(valueGroup, "Default value", Element.DataType,
                            () => Element.DefaultValue,
                            v => Element.DefaultValue = v);
        }

        /// <summary>
        /// Text that does not parse becomes a default: false, the current time, 0 or 0.0. For
        /// example, switching to Integer with the default "abc" stores "0", and switching to
        /// Boolean with "true" stores "True". Other kinds keep their text unchanged.
        /// </summary>
        private void UpdateValues()
        {
            switch (Element.DataType.Kind)
            {
                case DataTypeKind.Boolean:
                    Element.DefaultValue = ParseBoolean(Element.DefaultValue) ? "True" : "False";
                    break;

                case DataTypeKind.DateTime:
                    // The "s" pattern is the same one ParseDateTime reads, so the stored text
                    // reads back without loss.
                    Element.DefaultValue = ParseDateTime(Element.DefaultValue).ToString("s");
                    break;

                case DataTypeKind.Integer:
                    Element.DefaultValue = ParseLong(Element.DefaultValue).ToString();
                    break;

                case DataTypeKind.Float:
                    // The invariant number format keeps a dot as the decimal separator whatever
                    // the user's culture.
                    Element.DefaultValue = ParseDouble(Element.DefaultValue).ToString(DoubleUtil.InvariantNumberFormatInfo);
                    break;
            }
        }

        /// <summary>
        /// Boolean, DateTime and Integer kinds get typed editors that convert to and from the
        /// stored string. Every other kind uses a plain text box, and only a Float value is
        /// validated there.
        /// </summary>
        public static void AddValueControl(IGroup group, string controlName, DataType dataType, Func<string> getValue,
                                           Action<string> setValue)
        {
            switch (dataType.Kind)
            {
                case DataTypeKind.Boolean:
                    group.AddRadioButtonsBool(controlName, "True", "False")
                        .Get(() => getValue() == "True")
                        .Set(v => setValue(v ? "True" : "False"));
                    break;
                case DataTypeKind.DateTime:
                    group.AddFormControl(controlName, new DateTimeEditController())
                        .Get(() => ParseDateTime(getValue()))
                        .Set(v => setValue(v.ToString("s")));
                    break;
                case DataTypeKind.Integer:
                    // The editor's range spans the whole long type, with a step of 1.
                    group.AddFormControl(controlName, new NumericUpDownInt64EditController(long.MinValue, long.MaxValue, 1, true))
                        .Get(() => ParseLong(getValue()))
                        .Set(v => setValue(v.ToString()));
                    break;
                default:
                    group.AddTextBox(controlName)
                        .Get(getValue)
                        .Set(setValue)
                        .Validate(() => ValidateValue(controlName, dataType, getValue()));
                    break;
            }
        }

        private static bool ParseBoolean(string value)
        {
            // The comparison ignores case, so "true" and "TRUE" both count. Any other text,
            // including null, is false.
            return "True".Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        private static DateTime ParseDateTime(string value)
        {
            try
            {
                // Any failure, such as null or text in another pattern, falls back to the current
                // local time.
                return DateTime.ParseExact(value, "s", null);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        private static long ParseLong(string value)
        {
            try
            {
                // A bad format, an out-of-range number or null all give 0.
                return long.Parse(value);
            }
            catch
            {
                return 0;
            }
        }

        private static double ParseDouble(string value)
        {
            try
            {
                return double.Parse(value, DoubleUtil.InvariantNumberFormatInfo);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Null means no validation message; only Float values are checked.
        /// </summary>
        private static Validation ValidateValue(string propertyName, DataType dataType, string value)
        {
            return dataType.Kind == DataTypeKind.Float ? ValidateFloatValue(propertyName, value) : null;
        }

        private static Validation ValidateFloatValue(string propertyName, string value)
        {
            try
            {
                // Only the exceptions matter here; the parsed value is thrown away. For example,
                // "abc" leads to the format message.
                double.Parse(value, DoubleUtil.InvariantNumberFormatInfo);
                return null;
            }
            catch (FormatException)
            {
                return Validation.BlockingError(propertyName + " should be a floating-point number with a dot as decimal separator.");
            }
            catch (OverflowException)
            {
                return Validation.BlockingError(propertyName + " is too large.");
            }
        }

        public override bool BeforeCommit()
        {
            // The name is applied only here, in CheckAndDo mode, and the boolean result of Rename
            // is what this method returns.
            return Element.Rename(ActionMode.CheckAndDo, newName);
        }
    }
}
