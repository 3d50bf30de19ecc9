using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Type converter for the model's enums in property grids: a member shows as its caption (its
    /// [Description], else its name split into words) and a chosen caption turns back into the member.
    /// </summary>
    public class MxEnumConverter : EnumConverter
    {
        public MxEnumConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum && Enum.IsDefined(EnumType, value))
                return ((Enum)value).GetCaption();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                var member = Enum.GetValues(EnumType).Cast<Enum>().FirstOrDefault(v => v.GetCaption() == text);
                if (member != null)
                    return member;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
