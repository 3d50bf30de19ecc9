using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Property grid editor for long texts: a button opens a StringEditorForm with the value; a
    /// cancelled dialog keeps the old value.
    /// </summary>
    public class StringEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var title = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : "Edit text";
            using (var form = new StringEditorForm(title, value as string ?? ""))
            {
                return form.ShowDialog() == DialogResult.OK ? form.Value : value;
            }
        }
    }
}
