/*
 * Property-grid editor for a microflow action. When the current value is null, it asks the
 * enclosing ActionActivity to pick an action, then opens that action's own edit dialog. It returns
 * whatever action results, which is still null if none was picked.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Zenranix.Modeler.Common;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.MicroFlows.Actions;

namespace Zenranix.Modeler.MicroFlows
{
    public class ActionEditor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {

            MicroflowAction action = (MicroflowAction)value;

            var actionActivity = UITypeEditorUtil.ExtractDocumentObject<ActionActivity>(context);
            if (action == null)
            {               
                actionActivity.SelectMicroflowAction(out action);
            }
            if (action != null)
            {
                action.Edit();
            }
            return action;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show an ellipsis button that calls EditValue.
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

    }

}
