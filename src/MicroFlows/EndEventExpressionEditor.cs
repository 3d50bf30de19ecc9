using System;
using System.ComponentModel;
using System.Drawing.Design;
using Zenranix.Modeler.MicroFlows.Expressions;

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// Modal editor that opens the end event's own properties dialog. It always returns the
    /// incoming value, so the grid value is never replaced here.
    /// </summary>
    class EndEventExpressionEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var endEvent = Common.UITypeEditorUtil.ExtractDocumentObject<EndEvent>(context);
            endEvent.EditProperties();
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
