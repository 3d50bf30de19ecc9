using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Asks for one name (or, with UsePasswordChar, a password). OK runs the check given to
    /// CheckName or ValidateName on the trimmed text: CheckName's check reports its own errors and
    /// returns whether the name was accepted (a rename with ActionMode.CheckAndDo does the rename
    /// too); ValidateName's result message is shown here. The dialog closes only when the name is
    /// accepted; SelectedName then holds it.
    /// </summary>
    public class NameEditorForm : ModelerForm
    {
        private Func<string, bool> check;

        private Label lblName;
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public NameEditorForm(string title, string initialName)
        {
            InitializeComponent();
            Text = title;
            txtName.Text = initialName ?? "";
            txtName.SelectAll();
        }

        public string SelectedName
        {
            get { return txtName.Text.Trim(); }
        }

        public bool UsePasswordChar
        {
            set
            {
                txtName.UseSystemPasswordChar = value;
                lblName.Text = value ? "Password" : "Name";
            }
        }

        public NameEditorForm CheckName(Func<string, bool> check)
        {
            this.check = check;
            return this;
        }

        public NameEditorForm ValidateName(Func<string, Result> validate)
        {
            check = name =>
            {
                Result result = validate(name);
                if (!result.Successful)
                {
                    Dialogs.Error(result.ErrorMessage);
                }
                return result.Successful;
            };
            return this;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (check != null && !check(SelectedName))
            {
                txtName.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(10, 12);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(80, 9);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(276, 20);
            this.txtName.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(200, 40);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(281, 40);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // NameEditorForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(362, 69);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameEditorForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
