/*
 * Lets TypeConverter-based code show an identifier as text. Conversion to string yields an empty
 * string for null and otherwise the bare Name, not the dotted FullName that ToString and ToStorage
 * produce, so the parent part is dropped.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public class IdentifierConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return "";

				var identifier = (Identifier) value;
				return identifier.Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof (string) || base.CanConvertTo(context, destinationType);
		}
	}
}
