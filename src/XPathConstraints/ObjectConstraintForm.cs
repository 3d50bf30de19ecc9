using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints
{
    /// <summary>
    /// Edits a named object constraint of a data set parameter: its name and its XPath constraint,
    /// written in the XPath editor with completion from the given context. The constraint is only
    /// changed when OK is pressed.
    /// </summary>
    public class ObjectConstraintForm : ModelerForm
    {
        private readonly DataSetObjectConstraint objectConstraint;

        private Label lblName;
        private TextBox txtName;
        private TextEditorControl txtEditor;
        private Button btnOK;
        private Button btnCancel;

        public ObjectConstraintForm(DataSetObjectConstraint objectConstraint, XPathConstraintContext context)
        {
            InitializeComponent();
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.objectConstraint = objectConstraint;
            txtName.Text = objectConstraint.Name;
            txtEditor.SetLanguage(new XPathConstraintLanguage(context));
            // A null constraint opens as empty text.
            txtEditor.Text = objectConstraint.Constraint == null ? "" : objectConstraint.Constraint.ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            Result validName = NameUtil.IsValidName(DataSetObjectConstraint.NameConfig, name);
            if (!validName.Successful)
            {
                Dialogs.Error(validName.ErrorMessage);
                return;
            }
            // As in XPathConstraintEditorForm: empty text gives no constraint; an invalid one is
            // kept once the user confirms.
            XPathConstraint constraint = XPathConstraint.FromString(txtEditor.Text);
            if (constraint != null && !constraint.IsValid)
            {
                if (!Dialogs.AskWarning("The XPath constraint is not valid. "
                    + "References will not be updated. Are you sure you want to leave this dialog?"))
                {
                    return;
                }
            }
            objectConstraint.Name = name;
            objectConstraint.Constraint = constraint;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override string GetHelpPageName()
        {
            return "XPath+Constraints";
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.txtEditor = new TextEditorControl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(6, 9);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(60, 6);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(566, 20);
            this.txtName.TabIndex = 0;
            // 
            // txtEditor
            // 
            this.txtEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEditor.BackColor = SystemColors.Control;
            this.txtEditor.Location = new Point(6, 32);
            this.txtEditor.MinimumSize = new Size(400, 300);
            this.txtEditor.Name = "txtEditor";
            this.txtEditor.Size = new Size(620, 311);
            this.txtEditor.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(470, 349);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(551, 349);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ObjectConstraintForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(632, 378);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtEditor);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "ObjectConstraintForm";
            this.Text = "Edit Object Constraint";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
