/*
 * A resizable dialog with a multi-line text box filling the window above a bottom row of OK and
 * Cancel buttons. Both buttons close the dialog through their DialogResult; the caller checks that
 * result and then reads Value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>A dialog to edit a text of several lines; Value holds the text after OK.</summary>
    public class StringEditorForm : Form
    {
        private readonly TextBox textBox;

        public StringEditorForm(string title, string value)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(GraphicsUtil.FixForDpi(440), GraphicsUtil.FixForDpi(260));
            MinimumSize = new Size(GraphicsUtil.FixForDpi(240), GraphicsUtil.FixForDpi(160));

            textBox = new TextBox
            {
                Multiline = true,
                AcceptsReturn = true,
                AcceptsTab = true,
                ScrollBars = ScrollBars.Vertical,
                Text = value ?? "",
                Dock = DockStyle.Fill
            };

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            // Right-to-left flow puts the first button added, Cancel, at the right edge and OK to
            // its left.
            var buttons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
                Padding = new Padding(4)
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            // WinForms docks the control added last first, so the bottom panel claims its edge and
            // the filling text box takes what remains.
            Controls.Add(textBox);
            Controls.Add(buttons);
            // No accept button, so Enter inserts a line break in the text instead of closing the
            // dialog; Escape still closes it as cancelled.
            AcceptButton = null;
            CancelButton = cancel;
        }

        public string Value
        {
            get { return textBox.Text; }
        }
    }
}
