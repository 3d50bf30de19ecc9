using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Base of the program's own dialogs: the dialog font, centred on its owner, and F1 opening the
    /// dialog's help page.
    /// </summary>
    public partial class ModelerForm : Form
    {
        public ModelerForm()
        {
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The help page of this dialog; null when it has none.
        /// </summary>
        protected virtual string GetHelpPageName()
        {
            return null;
        }

        /// <summary>
        /// Opens the dialog's help page.
        /// </summary>
        public void OpenHelpPage()
        {
            ShowHelpPage(GetHelpPageName() ?? "");
        }

        partial void ShowHelpPage(string pageName);

        /// <summary>
        /// Fixes the height: the dialog can then only be resized horizontally.
        /// </summary>
        protected void DisallowVerticalResize(int height)
        {
            Height = height;
            MinimumSize = new Size(MinimumSize.Width, height);
            MaximumSize = new Size(int.MaxValue, height);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                OpenHelpPage();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
