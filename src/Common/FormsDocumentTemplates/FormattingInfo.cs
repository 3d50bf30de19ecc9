/*
 * Holds one form element's display-formatting settings and exposes them three ways: as
 * property-grid entries, as dialog controls, and as JSON output. Each value sits in an UndoAware
 * wrapper, and every setter goes through UndoManager.PropDo, so edits from the grid, the dialog or
 * Clear can all be undone. Which settings are offered depends on the type of the attribute that
 * the container's attribute path resolves to. BeforeCommit normalizes the custom date string,
 * Check reports problems with it, and WriteProperties turns the stored choices into JSON keys.
 */
using System.Linq;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Property;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Common.FormsDocumentTemplates
{
	[ModelClass("Forms", "FormattingInfo")]
	public class FormattingInfo : DocumentObject<IAttributePathContainer>
	{
		/// <summary>
		/// Each wrapper is registered with this object and starts at its default. The custom date
		/// string starts as "" rather than null, so the == "" test in Check and the Trim in
		/// BeforeCommit work from the start.
		/// </summary>
		public FormattingInfo(IAttributePathContainer container) : base(container)
		{
			_decimalPrecision = new UndoAware<int>(this, DEFAULT_DECIMAL_PRECISION);
			_groupDigits = new UndoAware<bool>(this, DEFAULT_GROUP_DIGITS);
			_enumFormat = new UndoAware<EnumFormat>(this, DEFAULT_ENUM_FORMAT);
			_dateFormat = new UndoAware<DateFormat>(this, DEFAULT_DATE_FORMAT);
			_customDateFormat = new UndoAware<string>(this, "");
		}

		[ModelProperty("DecimalPrecision", RetentionType.Transient)]
		public int DecimalPrecision
		{
			get { return _decimalPrecision.Value; }
			// Writes go through PropDo with a readable label, which makes each change one undoable
			// step. Reads go straight to the wrapper.
			set { UndoManager.PropDo(this, "decimal precision", () => _decimalPrecision.Value = value); }
		}

		[ModelProperty("GroupDigits", RetentionType.Transient)]
		public bool GroupDigits
		{
			get { return _groupDigits.Value; }
			set { UndoManager.PropDo(this, "group digits", () => _groupDigits.Value = value); }
		}

		[ModelProperty("EnumFormat", RetentionType.Transient)]
		public EnumFormat EnumFormat
		{
			get { return _enumFormat.Value; }
			set { UndoManager.PropDo(this, "enumeration format", () => _enumFormat.Value = value); }
		}

		[ModelProperty("DateFormat", RetentionType.Transient)]
		public DateFormat DateFormat
		{
			get { return _dateFormat.Value; }
			set { UndoManager.PropDo(this, "date format", () => _dateFormat.Value = value); }
		}

		[ModelProperty("CustomDateFormat", RetentionType.Transient)]
		public string CustomDateFormat
		{
			get { return _customDateFormat.Value; }
			set { UndoManager.PropDo(this, "custom date format", () => _customDateFormat.Value = value); }
		}

		/// <summary>
		/// Resets through the public setters rather than the fields, so each reset is recorded as
		/// an undoable change. The values match those set in the constructor.
		/// </summary>
		public void Clear()
		{
			DecimalPrecision = DEFAULT_DECIMAL_PRECISION;
			GroupDigits = DEFAULT_GROUP_DIGITS;
			EnumFormat = DEFAULT_ENUM_FORMAT;
			DateFormat = DEFAULT_DATE_FORMAT;
			CustomDateFormat = "";
		}

		/// <summary>
		/// Adds property-grid entries only for the format that fits the resolved attribute type,
		/// and only when the caller's matching enable flag is set. If the path does not resolve,
		/// nothing is added. The number entry is given no range here, unlike the dialog's numeric
		/// control.
		/// </summary>
		public void CollectProperties(PropertyCollection properties, bool enableNumberFormat, bool enableEnumFormat,
			bool enableDateFormat, bool enableCustomDateFormat = false)
		{
			var attribute = AttributePathUtil.ResolveNullable(Container.AttributePath);
			if (attribute == null)
				return;

			switch (attribute.Type)
			{
				case AttributeType.Currency:
				case AttributeType.Float:
				case AttributeType.Integer:
				case AttributeType.Long:
					if (enableNumberFormat)
					{
						properties.AddProperty("Appearance", "Decimal precision", () => DecimalPrecision)
							.Set(v => DecimalPrecision = v).DefaultValue(DEFAULT_DECIMAL_PRECISION);
						properties.AddBooleanProperty("Appearance", "Group digits", "Yes", "No",
							() => GroupDigits).Set(v => GroupDigits = v).DefaultValue(DEFAULT_GROUP_DIGITS);
					}
					break;
				case AttributeType.Enum:
					if (enableEnumFormat)
					{
						properties.AddChoiceProperty("Appearance", "Enumeration format",
							KeyValueList<EnumFormat>.FromEnum(), () => EnumFormat).Set(v => EnumFormat = v)
							.DefaultValue(DEFAULT_ENUM_FORMAT);
					}
					break;
				case AttributeType.DateTime:
					if (enableDateFormat)
					{
						// The Custom choice is listed only when enableCustomDateFormat is true.
						// For example, with the flag false the list holds every other DateFormat
						// value, each labelled by GetCaption.
						var dateFormatKeyValues = new KeyValueList<DateFormat>();
						foreach (DateFormat dateFormat in System.Enum.GetValues(typeof(DateFormat)))
						{
							if (dateFormat != DateFormat.Custom || enableCustomDateFormat)
								dateFormatKeyValues.Add(dateFormat.GetCaption(), dateFormat);
						}
						
						properties.AddChoiceProperty("Appearance", "Date format",
							dateFormatKeyValues, () => DateFormat).Set(v => DateFormat = v)
							.DefaultValue(DEFAULT_DATE_FORMAT);

						// The custom-format entry depends on the value stored when this runs, not
						// on enableCustomDateFormat. So a stored Custom still shows its text entry
						// even when Custom itself is not in the choice list.
						if (DateFormat == DateFormat.Custom)
						{
							properties.AddProperty("Appearance", "Custom date format", () => CustomDateFormat)
								.Set(v => CustomDateFormat = v);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Mirrors CollectProperties with the same type switch and flags, but builds dialog
		/// controls in a group instead of grid properties. Changes to the rules in one should be
		/// matched in the other.
		/// </summary>
		public void CollectControls(IGroup group, bool enableNumberFormat, bool enableEnumFormat, bool enableDateFormat,
			bool enableCustomDateFormat = false)
		{
			var attribute = AttributePathUtil.ResolveNullable(Container.AttributePath);
			if (attribute == null)
				return;

			switch (attribute.Type)
			{
				case AttributeType.Currency:
				case AttributeType.Float:
				case AttributeType.Integer:
				case AttributeType.Long:
					if (enableNumberFormat)
					{
						// The numeric control is passed 0, 100 and 1 alongside the default
						// precision of 2.
						group.AddNumericUpDown("Decimal precision", 0, 100, 1)
							.Get(() => DecimalPrecision).Set(v => DecimalPrecision = v)
							.DefaultValue(DEFAULT_DECIMAL_PRECISION);
						group.AddRadioButtonsBool("Group digits", "Yes", "No", GroupDigits)
							.Get(() => GroupDigits).Set(v => GroupDigits = v).DefaultValue(DEFAULT_GROUP_DIGITS);
					}
					break;
				case AttributeType.Enum:
					if (enableEnumFormat)
					{
						group.AddRadioButtonsEnum<EnumFormat>("Enumeration format", false)
							.Get(() => EnumFormat).Set(v => EnumFormat = v)
							.DefaultValue(DEFAULT_ENUM_FORMAT);
					}
					break;
				case AttributeType.DateTime:
					if (enableDateFormat)
					{
						var dateFormatKeyValues = new KeyValueList<DateFormat>();
						foreach (DateFormat dateFormat in System.Enum.GetValues(typeof(DateFormat)))
						{
							if (dateFormat != DateFormat.Custom || enableCustomDateFormat)
								dateFormatKeyValues.Add(dateFormat.GetCaption(), dateFormat);
						}
						
						// The radio buttons take the enum values, with FindKey supplying each
						// value's caption from the list built above.
						group.AddRadioButtons("Date format", dateFormatKeyValues.Values, dateFormatKeyValues.FindKey,
								vertical:true)
							.Get(() => DateFormat).Set(v => DateFormat = v)
							.DefaultValue(DEFAULT_DATE_FORMAT);

						if (DateFormat == DateFormat.Custom)
						{
							group.AddTextBox("Custom date format")
								.Get(() => CustomDateFormat).Set(v => CustomDateFormat = v);
						}
					}
					break;
			}
		}

		/// <summary>
		/// When Custom is selected, surrounding whitespace is trimmed. Any other choice empties the
		/// custom string so stale text is not kept. Always returns true.
		/// </summary>
		public bool BeforeCommit()
		{
			CustomDateFormat = (DateFormat == DateFormat.Custom) ? CustomDateFormat.Trim() : "";
			return true;
		}

		/// <summary>
		/// Reports errors only for a DateTime attribute with Custom selected. An empty string
		/// yields a single error and stops there. The test is against exactly "", so a
		/// whitespace-only string goes on to the character check.
		/// </summary>
		public void Check(Problems problems)
		{
			var attribute = AttributePathUtil.ResolveNullable(Container.AttributePath);
			if (attribute != null && attribute.Type == AttributeType.DateTime && DateFormat == DateFormat.Custom)
			{
				if (CustomDateFormat == "")
				{
					problems.AddError("Date format is custom but no format string is specified.").At(this);
					return;
				}

				// ToSet removes repeats, so "YYYY-MM-dd" reports 'Y' once. The error then reads
				// "'Y'"; several bad letters are joined with ", ".
				var illegalCharacters = CustomDateFormat
					.Where(c => !IsValidCustomDateFormatCharacter(c))
					.ToSet();
				if (illegalCharacters.Any())
				{
					problems.AddError("The following characters are not allowed in the custom date format: " +
							illegalCharacters.Select(c => "'" + c + "'").Separated(", "))
						.At(this);
				}
			}
		}

		/// <summary>
		/// Any non-letter (digits, punctuation, spaces) is allowed. A letter passes only if it
		/// appears in the literal set, and the match is case-sensitive: 'y' passes but 'Y' fails.
		/// </summary>
		private bool IsValidCustomDateFormatCharacter(char c)
		{
			return !char.IsLetter(c) || "GyMwdDahHkKmsSEzZ".Contains(c);
		}

		/// <summary>
		/// Uses the attribute passed in, not the container's path. "formatted" is written only when
		/// the attribute is numeric and grouping is on, and "precision" only for decimal
		/// attributes.
		/// </summary>
		public void WriteProperties(JsonWriter writer, IAttr attribute, string languageCode)
		{
			if (attribute.IsNumeric && GroupDigits)
				writer.WriteProperty("formatted", true);

			if (attribute.IsDecimal)
				writer.WriteProperty("precision", DecimalPrecision);

			if (attribute.Type == AttributeType.DateTime)
			{
				// The project language matching languageCode supplies the effective format. A
				// non-empty result forces the Custom selector and adds "format"; otherwise only
				// the stored DateFormat is written as the selector.
				var customFormat = GetProject().Settings.FindLanguageByCode(languageCode).GetCustomFormat(DateFormat, CustomDateFormat);
				if (customFormat != "")
				{
					writer.WriteProperty("selector", DateFormat.Custom.ToLowerString());
					writer.WriteProperty("format", customFormat);
				}
				else
				{
					writer.WriteProperty("selector", DateFormat.ToLowerString());
				}
			}
		}

		/// <summary>
		/// These defaults feed the constructor, Clear, and the DefaultValue of every grid entry and
		/// control.
		/// </summary>
		private const int DEFAULT_DECIMAL_PRECISION = 2;
		private const bool DEFAULT_GROUP_DIGITS = false;
		private const EnumFormat DEFAULT_ENUM_FORMAT = EnumFormat.Text;
		private const DateFormat DEFAULT_DATE_FORMAT = DateFormat.Date;
		private readonly UndoAware<int> _decimalPrecision;
		private readonly UndoAware<bool> _groupDigits;
		private readonly UndoAware<EnumFormat> _enumFormat;
		private readonly UndoAware<DateFormat> _dateFormat;
		private readonly UndoAware<string> _customDateFormat;
	}
}
