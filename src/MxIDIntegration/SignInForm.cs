using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MxIDIntegration
{
    /// <summary>
    /// Asks for the platform user name and password. The check runs while the dialog is open; a
    /// wrong password keeps the dialog open with an empty password field, any other outcome
    /// closes it with OK and is read back through GetAuthorizationResult.
    /// </summary>
    public class SignInForm : ModelerForm
    {
        /// <summary>
        /// Shown (masked) in place of a remembered password, which is never put in the field.
        /// </summary>
        private const string RememberedPasswordPlaceholder = "********";

        private readonly bool startup;
        private readonly Func<bool, AuthorizationResult> checkCredentials;
        private readonly TextBox userNameBox;
        private readonly TextBox passwordBox;
        private readonly CheckBox rememberBox;
        private AuthorizationResult authorizationResult;
        private bool passwordModified;

        public SignInForm(string userName, bool rememberPassword, bool startup, Func<bool, AuthorizationResult> checkCredentials)
        {
            this.startup = startup;
            this.checkCredentials = checkCredentials;
            authorizationResult = AuthorizationResult.SignedOut;

            Text = "Sign In";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(340, 150);

            var userNameLabel = new Label { Text = "User name:", Location = new Point(12, 15), AutoSize = true };
            userNameBox = new TextBox { Location = new Point(100, 12), Width = 228, Text = userName ?? "" };
            var passwordLabel = new Label { Text = "Password:", Location = new Point(12, 45), AutoSize = true };
            passwordBox = new TextBox { Location = new Point(100, 42), Width = 228, UseSystemPasswordChar = true };
            rememberBox = new CheckBox { Text = "Remember my password", Location = new Point(100, 72), AutoSize = true, Checked = rememberPassword };
            var signInButton = new Button { Text = "Sign In", Location = new Point(172, 112), Width = 75 };
            var cancelButton = new Button { Text = "Cancel", Location = new Point(253, 112), Width = 75, DialogResult = DialogResult.Cancel };

            if (rememberPassword && !string.IsNullOrEmpty(userName))
                passwordBox.Text = RememberedPasswordPlaceholder;
            // Set after the placeholder, so only the user's own typing counts as a change.
            passwordBox.TextChanged += (s, e) => passwordModified = true;
            userNameBox.TextChanged += (s, e) =>
            {
                // Another user cannot use the remembered password.
                if (!passwordModified)
                    passwordBox.Text = "";
            };
            signInButton.Click += signInButton_Click;

            Controls.AddRange(new Control[] { userNameLabel, userNameBox, passwordLabel, passwordBox, rememberBox, signInButton, cancelButton });
            AcceptButton = signInButton;
            CancelButton = cancelButton;
            ActiveControl = userNameBox.Text.Length == 0 ? userNameBox : passwordBox;
        }

        private void signInButton_Click(object sender, EventArgs e)
        {
            authorizationResult = checkCredentials(startup);
            if (authorizationResult == AuthorizationResult.PasswordWrong)
            {
                ClearPassword();
                passwordBox.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }

        public AuthorizationResult GetAuthorizationResult()
        {
            return authorizationResult;
        }

        public void ClearPassword()
        {
            passwordBox.Text = "";
            passwordModified = true;
        }

        public string GetUserName()
        {
            return userNameBox.Text.Trim();
        }

        public string GetPassword()
        {
            return passwordBox.Text;
        }

        public bool GetPasswordModified()
        {
            return passwordModified;
        }

        public bool GetRememberPassword()
        {
            return rememberBox.Checked;
        }
    }
}
