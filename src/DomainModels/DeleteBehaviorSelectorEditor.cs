using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.DomainModels
{
   /// <summary>
   /// A class derived from the Type editor, specialized on the delete behavior
   /// </summary>
   public class DeleteBehaviorSelectorEditor : UITypeEditor
   {
       /// <summary>
       /// Bring up the dialog which allows the user to edit the delete behavior of associations
       /// </summary>
       public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
       {
           // The dialog changes the same object through its container, so the instance that came
           // in is returned.
           AssociationDeleteBehavior a = (AssociationDeleteBehavior)value;
           a.Container.Edit();
           return a;
       }

       /// <summary>
       /// The edit style used by this ui type editor
       /// </summary>
       public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
       {
           return UITypeEditorEditStyle.Modal;
       }
   }
}
