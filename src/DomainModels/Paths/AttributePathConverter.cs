using System;
using System.ComponentModel;
using System.Globalization;

namespace Zenranix.Modeler.DomainModels.Paths
{
  /// <summary>
  /// Shows an attribute path in property grids by its description ("Order_Customer/Name"), like
  /// EntityPathConverter does for entity paths.
  /// </summary>
  public class AttributePathConverter : TypeConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // A null path is shown as an empty string.
        if (value == null)
          return "";
        return ((AttributePath)value).GetDescription();
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
    }
  }
}
