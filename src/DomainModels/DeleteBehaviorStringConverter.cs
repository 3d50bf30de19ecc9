using System;
using System.ComponentModel;
using System.Drawing.Design;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.DomainModels
{
   public class DeleteBehaviorStringConverter : TypeConverter
   {
       /// <summary>
       /// Convert the association delete behavior settings to a human readable text
       /// To be used in the delete behavior selector
       /// </summary>
       public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
       {
           // Only the combination where both sides keep references counts as "Not set"; any other
           // combination shows as "Set".
           AssociationDeleteBehavior a = (AssociationDeleteBehavior)value;
           if (a.ChildDeleteBehavior == DeletingBehavior.DeleteMeButKeepReferences && a.ParentDeleteBehavior == DeletingBehavior.DeleteMeButKeepReferences)
               return "Not set";
           else
               return "Set";
       }
   }
}
