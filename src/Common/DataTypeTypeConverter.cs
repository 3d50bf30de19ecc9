using System;
using System.ComponentModel;
using System.Globalization;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Shows a data type in property grids as its description ("Integer", "Object Sales.Order", ...);
	/// it is edited through a type editor (such as ReturnTypeEditor), not typed in.
	/// </summary>
	public class DataTypeTypeConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DataType)
				return ((DataType)value).ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
	}
}
