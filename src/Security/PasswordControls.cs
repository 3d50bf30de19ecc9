/*
 * Shows whether a password hash is set and lets the user pick a new password through a dialog,
 * storing only its hash. The hash is made with the algorithm chosen in the current project's
 * settings. The controller wraps the control for property editing. It subscribes to
 * PasswordChanged when it builds the control, and on that event writes the hash into the bound
 * property and raises a value-changed notice. On refresh it copies the property's value and
 * editability back into the control, so the control's hash is the state the two share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Projects.Security;
using System.Drawing.Design;

namespace Zenranix.Modeler.Security
{
    public class PasswordEditControl : UserControl
    {
        /// <summary>
        /// An empty string stands for "no password"; the label treats empty and null alike as not
        /// set.
        /// </summary>
        private string passwordHash;

        private IContainer components;
        private Button btnSetAdminPassword;
        private Label lblAdminPasswordSet;

        public event Action PasswordChanged;

        public PasswordEditControl()
        {
            InitializeComponent();

            // Reset password
            this.passwordHash = "";
        }

        public string PasswordHash
        {
            get { return this.passwordHash; }
            set 
            { 
                this.passwordHash = value;

                // The label also follows hashes assigned from outside, such as the controller's
                // refresh, not only those chosen in the dialog.
                UpdatePasswordLabel();
            }
        }

        public bool Editable
        {
            get { return btnSetAdminPassword.Enabled; }
            set
            {
                // The button and label are switched together, but the getter reads only the
                // button.
                lblAdminPasswordSet.Enabled =
                    btnSetAdminPassword.Enabled = value;
            }
        }

        private void btnSetAdminPassword_Click(object sender, EventArgs e)
        {
            using (ChangePasswordForm passw = new ChangePasswordForm())
            {
                // A cancelled dialog leaves the hash unchanged and raises no event.
                if (passw.ShowDialog() == DialogResult.OK)
                {
                    this.PasswordHash = CreatePasswordHash(passw.NewPassword);
                    UpdatePasswordLabel();

                    // Raised only after the new hash is stored, so handlers reading PasswordHash
                    // see the new value.
                    if (this.PasswordChanged != null)
                        this.PasswordChanged();
                }
            }
        }

        private void UpdatePasswordLabel()
        {
            if (String.IsNullOrEmpty(PasswordHash))
                lblAdminPasswordSet.Text = "Not set";
            else
                lblAdminPasswordSet.Text = "Set";
        }

        private static string CreatePasswordHash(string password)
        {
            // The project settings are read at click time, so the algorithm in effect when the
            // password changes is the one used. Any algorithm value outside the four handled cases
            // throws InvalidOperationException.
            switch (ModelerGui.Instance.Project.Settings.HashAlgorithm)
            {
                case HashAlgorithmType.MD5:
                    return HashUtil.CreateMD5Hash(password);
                case HashAlgorithmType.SHA256:
                    return HashUtil.CreateSHA256Hash(password);
                case HashAlgorithmType.SSHA256:
                    return HashUtil.CreateSSHA256Hash(password);
                case HashAlgorithmType.BCrypt:
                    return HashUtil.CreateBCryptHash(password);
                default:
                    throw new InvalidOperationException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnSetAdminPassword = new Button();
            this.lblAdminPasswordSet = new Label();
            this.SuspendLayout();
            // 
            // btnSetAdminPassword
            // 
            this.btnSetAdminPassword.Location = new Point(63, 0);
            this.btnSetAdminPassword.Name = "btnSetAdminPassword";
            this.btnSetAdminPassword.Size = new Size(87, 23);
            this.btnSetAdminPassword.TabIndex = 6;
            this.btnSetAdminPassword.Text = "Set password";
            this.btnSetAdminPassword.UseVisualStyleBackColor = true;
            this.btnSetAdminPassword.Click += new EventHandler(this.btnSetAdminPassword_Click);
            // 
            // lblAdminPasswordSet
            // 
            this.lblAdminPasswordSet.AutoSize = true;
            this.lblAdminPasswordSet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblAdminPasswordSet.Location = new Point(0, 5);
            this.lblAdminPasswordSet.Name = "lblAdminPasswordSet";
            this.lblAdminPasswordSet.Size = new Size(48, 13);
            this.lblAdminPasswordSet.TabIndex = 5;
            this.lblAdminPasswordSet.Text = "Not set";
            // 
            // PasswordEditControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnSetAdminPassword);
            this.Controls.Add(this.lblAdminPasswordSet);
            this.Name = "PasswordEditControl";
            this.Size = new Size(150, 23);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class PasswordEditController : NormalEditController<string>
    {
        private PasswordEditControl passwordControl;

        public PasswordEditController(bool showLabel) : base(showLabel) {}
        public PasswordEditController() : this(true) {}

        protected override Control CreateEditControl()
        {
            // The instance is kept so the change handler and UpdateEditControl reach the same
            // control; they rely on CreateEditControl having run first.
            this.passwordControl = new PasswordEditControl();
            this.passwordControl.PasswordChanged += passwordControl_PasswordChanged;
            return this.passwordControl;
        }

        private void passwordControl_PasswordChanged()
        {
            // The property is written before listeners are told the value changed.
            Property.SetValue(passwordControl.PasswordHash);
            RaisePropertyValueChanged();
        }

        protected override void UpdateEditControl()
        {
            string pw = Property.GetValue();
            passwordControl.PasswordHash = pw;

            // Editable is assigned only when it differs from the property's editability.
            if(passwordControl.Editable != Property.IsEditable)
                passwordControl.Editable = Property.IsEditable;
        }
    }
}
