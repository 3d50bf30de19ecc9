using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.JavaActions
{
    /// <summary>
    /// Edits the name and type of a Java action parameter. Nothing changes until OK is pressed with
    /// a valid name and type; a parameter already in the action is renamed through its checked
    /// rename, a new one just gets its name.
    /// </summary>
    public class JavaActionParameterForm : ModelerForm
    {
        private readonly JavaAction container;
        private readonly JavaActionParameter parameter;

        private Label lblName;
        private TextBox txtName;
        private Label lblType;
        private DataTypeControl uscType;
        private Button btnOK;
        private Button btnCancel;

        public JavaActionParameterForm(JavaAction container, JavaActionParameter parameter)
        {
            InitializeComponent();
            this.container = container;
            this.parameter = parameter;
            bool isNew = !container.Parameters.Contains(parameter);
            Text = isNew ? "Add parameter" : "Edit parameter";
            txtName.Text = parameter.Name;
            uscType.Init(container.GetFolderBase(), parameter.Type, new List<DataTypeKind>(JavaAction.ALLOWED_PARAMETER_TYPES));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            // IsValid returns its error text through the ref argument.
            string reason = "";
            if (!uscType.IsValid(ref reason))
            {
                Dialogs.Error(reason);
                return;
            }
            if (container.Parameters.Contains(parameter))
            {
                if (name != parameter.Name && !parameter.Rename(ActionMode.CheckAndDo, name))
                {
                    return;
                }
            }
            else
            {
                Result validName = NameUtil.IsValidName(NameConfig.Strict, name);
                if (!validName.Successful)
                {
                    Dialogs.Error(validName.ErrorMessage);
                    return;
                }
                parameter.Name = name;
            }
            parameter.Type = uscType.GetDataType();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblType = new Label();
            this.uscType = new DataTypeControl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(10, 9);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(100, 6);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(318, 20);
            this.txtName.TabIndex = 0;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(10, 35);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type";
            // 
            // uscType
            // 
            this.uscType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.uscType.Location = new Point(100, 32);
            this.uscType.Name = "uscType";
            this.uscType.Size = new Size(318, 47);
            this.uscType.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(262, 88);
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
            this.btnCancel.Location = new Point(343, 88);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // JavaActionParameterForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(424, 117);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.uscType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new Size(412, 151);
            this.Name = "JavaActionParameterForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
