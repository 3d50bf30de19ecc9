/*
 * Builds a fixed-size password dialog in code: two masked boxes, an OK button whose handler
 * validates, and a Cancel button that closes with DialogResult.Cancel. Enter triggers OK and
 * Escape triggers Cancel through AcceptButton and CancelButton. Callers read NewPassword after
 * ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
	/// <summary>
	/// Asks for a new password twice; OK only closes the dialog when both entries are the same and
	/// not empty. The caller hashes NewPassword.
	/// </summary>
	public class ChangePasswordForm : ModelerForm
	{
		private readonly TextBox txtPassword;
		private readonly TextBox txtConfirm;

		public ChangePasswordForm()
		{
			Text = "Set Password";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 110);

			Controls.Add(new Label { Text = "New password", Location = new Point(12, 15), AutoSize = true });
			txtPassword = new TextBox { UseSystemPasswordChar = true, Location = new Point(130, 12), Size = new Size(198, 20) };
			Controls.Add(txtPassword);
			Controls.Add(new Label { Text = "Confirm password", Location = new Point(12, 45), AutoSize = true });
			txtConfirm = new TextBox { UseSystemPasswordChar = true, Location = new Point(130, 42), Size = new Size(198, 20) };
			Controls.Add(txtConfirm);

			// OK has no DialogResult of its own, so pressing it does not close the form by itself;
			// only the handler sets the result, after its checks pass.
			var btnOK = new Button { Text = "OK", Location = new Point(172, 76), Size = new Size(75, 23) };
			btnOK.Click += btnOK_Click;
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 76), Size = new Size(75, 23) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public string NewPassword
		{
			get { return txtPassword.Text; }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// This check runs before the match check, so two empty boxes report the missing
			// password instead of passing as equal.
			if (txtPassword.Text == "")
			{
				Dialogs.Error("Please enter a password.");
				return;
			}
			if (txtPassword.Text != txtConfirm.Text)
			{
				Dialogs.Error("The passwords do not match.");
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
