/*
 * Binding converter that negates a boolean in both directions; ConvertBack reuses Convert, since
 * negation is its own inverse.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenranix.Modeler.WindowsGui.Dashboard.Views
{
	internal class InverseBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or non-boolean input throws rather than producing a default value.
			if (!(value is bool))
				throw new InvalidOperationException("Value is not a boolean");

			return !(bool) value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert(value, targetType, parameter, culture);
		}
	}
}
