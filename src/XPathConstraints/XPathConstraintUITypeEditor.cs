/*
 * Lets a property grid edit an XPathConstraint through a modal dialog. EditValue asks the document
 * object behind the property for its constraint context and opens the editor form with the current
 * value. It returns the form's constraint on OK and the original value otherwise. The form is
 * disposed in both cases.
 */
namespace Zenranix.Modeler.XPathConstraints
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;

    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Projects;

    // a UITypeEditor for editing an XPathConstraint in the properties page
    public class XPathConstraintUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid open the dialog from EditValue rather than a
            // drop-down.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            XPathConstraint xpathString = (XPathConstraint)value;
            // The context comes from the edited document object through
            // IXPathConstraintContextProvider.
            XPathConstraintContext xpathConstraintContext = UITypeEditorUtil.ExtractDocumentObject<IXPathConstraintContextProvider>(context).GetXPathConstraintContext();
            using (XPathConstraintEditorForm form = new XPathConstraintEditorForm(xpathString, xpathConstraintContext))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // May be null when the user cleared the text, which removes the constraint.
                    return form.Constraint;
                }
            }
            return xpathString;
        }
    }
}
