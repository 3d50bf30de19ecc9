/*
 * An attribute value that is stored rather than calculated, holding an undoable default value as
 * text. CheckDefaultValue validates that text against the attribute's type, length and
 * enumeration, and Check calls it with the owning attribute's values. GetDefaultDefaultValue
 * supplies a starting text for each type, which FixDefaultValue writes back. It contributes no
 * usages.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Stored value.
    /// </summary>
    [ModelClass("DomainModels", "StoredValue")]
    public class StoredValue : ValueType
    {
        private readonly UndoAware<string> _defaultValue;

        /// <summary>
        /// The default empty string means no default value, which CheckDefaultValue accepts except
        /// for AutoNumber and Boolean.
        /// </summary>
        public StoredValue(Attr container, string defaultValue = "")
            : base(container)
        {
            _defaultValue = new UndoAware<string>(this, defaultValue);
        }

        [UsedImplicitly]
        protected StoredValue(Attr container)
            : this(container, "")
        {
        }

        [ModelProperty("DefaultValue", RetentionType.Full)]
        public string DefaultValue
        {
            get { return _defaultValue.Value; }
            // Each assignment is registered with UndoManager.PropDo under the label "default
            // value", unlike the plain assignment made in the constructor.
            set { UndoManager.PropDo(this, "default value", delegate { _defaultValue.Value = value; }); }
        }

        public void FixDefaultValue()
        {
            // Replaces the default with the starting text for the attribute's current type, e.g.
            // "0.00" for Currency; every such text passes CheckDefaultValue for the same type.
            DefaultValue = GetDefaultDefaultValue(Container.Type);
        }

        internal static string GetDefaultDefaultValue(AttributeType attributeType)
        {
            switch (attributeType)
            {
                case AttributeType.AutoNumber:
                    return "1";
                case AttributeType.Currency:
                    return "0.00";
                case AttributeType.Integer:
                case AttributeType.Long:
                    return "0";
                case AttributeType.Float:
                    return "0.0";
                case AttributeType.Boolean:
                    return "false";
                default:
                    // Every other type, such as String, DateTime, Enum or Binary, starts empty.
                    return "";
            }
        }

        public override void Check(Problems problems)
        {
            Result r = CheckDefaultValue(Container.Type, Container.Length, DefaultValue, Container.Enumeration);
            if (r.Failed)
            {
                problems.AddError(r).AtProperty(this, "Default value");
            }
        }

        public override void CollectUsages(Usages usages)
        {
            // StoredValue contains no usages
        }

        public static Result CheckDefaultValue(AttributeType type, int attributeLength, string defaultValue, Enumerations.Enumeration enumeration)
        {
            // Empty text is settled here, before any type rule runs.
            if (defaultValue == "")
            {
                if (type == AttributeType.AutoNumber || type == AttributeType.Boolean)
                {
                    return
                        Result.Failure("Attribute of type {0} must have a default value.",
                                       type);
                }
                return Result.Success();
            }

            // Text of the form [%...%] counts as a token and is allowed only for DateTime, where
            // the case below accepts only [%CurrentDateTime%] without parsing.
            if (defaultValue.StartsWith("[%") && defaultValue.EndsWith("%]") && type != AttributeType.DateTime)
            {
                return Result.Failure("Tokens in default values are only supported in DateTime attributes.");
            }

            switch (type)
            {
                case AttributeType.Boolean:
                    if (defaultValue != "true" && defaultValue != "false")
                    {
                        return Result.Failure("Default value must be either 'true' or 'false'.");
                    }
                    break;

                case AttributeType.Enum:
                    // Without an enumeration any text is accepted; otherwise it must equal the
                    // Name of one of its values.
                    if (enumeration != null && !enumeration.Values.Exists(v => v.Name == defaultValue))
                    {
                        return Result.Failure("Default value must be empty or one of the enumeration values.");
                    }
                    break;
                case AttributeType.DateTime:
                    if (defaultValue != "[%CurrentDateTime%]")
                    {
                        try
                        {
                            // Any exception from parsing is reported as an invalid date, whatever
                            // its type.
                            Attr.ParseDateTime(defaultValue);
                        }
                        catch
                        {
                            return
                                Result.Failure("Default value should be empty, '[%CurrentDateTime%]' or a valid date (and time) in the format 'yyyy-mm-dd [hh:mm[:ss]]'.");
                        }
                    }
                    break;
                    
                case AttributeType.AutoNumber:
                case AttributeType.Integer:
                case AttributeType.Long:
                    try
                    {
                        // AutoNumber and Integer parse as int, Long as long; e.g. "3000000000" is
                        // "too large" for Integer but accepted for Long, and "0" fails only for
                        // AutoNumber.
                        long value = type == AttributeType.Long ? long.Parse(defaultValue) : int.Parse(defaultValue);
                        if (type == AttributeType.AutoNumber && value < 1)
                        {
                            return Result.Failure("Default value should be at least one.");
                        }
                    }
                    catch (FormatException)
                    {
                        return Result.Failure("Default value should be empty or a whole number.");
                    }
                    catch (OverflowException)
                    {
                        return Result.Failure("Default value too large.");
                    }
                    break;
                    
                case AttributeType.Currency:
                case AttributeType.Float:
                    try
                    {
                        // Parsed with the invariant format so the dot is the decimal separator;
                        // the parsed number itself is discarded.
                        double.Parse(defaultValue, DoubleUtil.InvariantNumberFormatInfo);
                    }
                    catch (FormatException)
                    {
                        return Result.Failure("Default value should be empty or a floating-point number with a dot as decimal separator.");
                    }
                    catch (OverflowException)
                    {
                        return Result.Failure("Default value too large.");
                    }
                    break;
                    
                case AttributeType.Binary:
                    // Empty text already returned above, so any value that reaches this case is
                    // rejected.
                    if (defaultValue != "")
                    {
                        return Result.Failure("Attributes of type Binary cannot have a default value.");
                    }
                    break;
                    
                case AttributeType.String:
                    // A length of 0 means no limit; e.g. with length 5, "abcdef" (6 characters)
                    // fails while "abcde" passes.
                    if (attributeLength != 0 && defaultValue.Length > attributeLength)
                    {
                        return Result.Failure("Default value is longer than maximum length.");
                    }
                    break;
            }
            // Types without a case here, such as HashString, accept any text that is not a token.
            return Result.Success();
        }
    }
}
