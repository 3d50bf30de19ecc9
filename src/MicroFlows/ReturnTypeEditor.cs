using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// Property-grid editor for a microflow's return type. It opens a DataTypeForm seeded with the
    /// current type, the microflow's folder and the microflow's allowed return type kinds. It
    /// returns the chosen type on OK and the unchanged value otherwise.
    /// </summary>
    public class ReturnTypeEditor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {

            MicroflowBase microflow = UITypeEditorUtil.ExtractDocumentObject<MicroflowBase>(context);
            // The using block disposes the form whether the dialog was accepted or cancelled.
            using (DataTypeForm form = new DataTypeForm(microflow.GetFolderBase(), (DataType)value, new List<DataTypeKind>(microflow.GetAllowedReturnTypes())))
            {
                form.Text = "Set Return Type";
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return form.GetDataType();
                }
				return value;
            }

        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }

}
