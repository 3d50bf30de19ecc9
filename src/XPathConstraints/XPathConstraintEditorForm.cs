/*
 * Modal dialog for editing a constraint as text. The editor control gets an
 * XPathConstraintLanguage built from the given context and starts with the constraint's text. On
 * OK the text is parsed again, and an invalid result is kept only after the user confirms.
 * Constraint then holds the new result, which may be null for blank text. Without OK it keeps the
 * value passed in.
 */
namespace Zenranix.Modeler.XPathConstraints
{
    using System;
    using System.Windows.Forms;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.TextEditor;
    using Zenranix.Modeler.Common;

    public partial class XPathConstraintEditorForm : ModelerForm
    {
        private XPathConstraint _constraint;

        public XPathConstraintEditorForm(XPathConstraint constraint, XPathConstraintContext context)
            : base()
        {
            this.InitializeComponent();
            // A null context throws; a null constraint is allowed.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.txtEditor.SetLanguage(new XPathConstraintLanguage(context));
            // A null constraint shows as empty text.
            this.txtEditor.Text = (constraint == null ? "" : constraint.ToString());
            _constraint = constraint;
        }

        public XPathConstraint Constraint
        {
            get
            {
                return this._constraint;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Blank text gives null, which is accepted without a prompt and becomes the new
            // Constraint.
            XPathConstraint rawConstraint = XPathConstraint.FromString(this.txtEditor.Text);
            if (rawConstraint != null && !rawConstraint.IsValid)
            {
                // Declining the warning returns early and keeps the dialog open with the text
                // unchanged.
                if (!Dialogs.AskWarning("The XPath constraint is not valid. "
                    + "References will not be updated. Are you sure you want to leave this dialog?"))
                {
                    return;
                }
            }
            // An invalid constraint is stored as is once the user confirms.
            this._constraint = rawConstraint;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override string GetHelpPageName()
        {
            return "XPath+Constraints";
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            base.OpenHelpPage();
        }
    }
}
