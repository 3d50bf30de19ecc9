/*
 * Shows a form specification or a form object as a modal FormsForm and returns whether the user
 * closed it with OK. The form is disposed as soon as the dialog returns. Both overloads take their
 * owner window from the Owner property.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Shows form objects and form specifications as modal dialogs; true when confirmed with OK.
    /// </summary>
    public static partial class FormSpecUtil
    {
        public static bool ShowDialog(this IFormSpec spec)
        {
            using (var form = new FormsForm(spec))
            {
                return form.ShowDialog(Owner) == DialogResult.OK;
            }
        }

        public static bool ShowDialog(this IFormObject formObject, string title = "", string helpPageName = null, int width = 480)
        {
            using (var form = new FormsForm(title, formObject, new PropertiesFormConfig { HelpPageName = helpPageName }) { Width = width })
            {
                return form.ShowDialog(Owner) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Picks the visible active form, otherwise the visible main form. When neither is visible
        /// it gives null, and ShowDialog then falls back to its own default owner.
        /// </summary>
        private static IWin32Window Owner
        {
            get
            {
                Form active = Form.ActiveForm;
                return active != null && active.Visible ? active : (Dialogs.MainForm != null && Dialogs.MainForm.Visible ? Dialogs.MainForm : null);
            }
        }
    }
}
