using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions
{
	partial class ChangeListExpressionWizardForm
	{
		private IContainer components;
		private Button btnCancel;
		private Button btnOk;
		private ComboBox cmbInput;
		private ComboBox cmbAssociation;
		private GroupBox groupBox1;
		private Label lblMember;
		private Label label1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			btnCancel = new Button();
			btnOk = new Button();
			cmbInput = new ComboBox();
			cmbAssociation = new ComboBox();
			groupBox1 = new GroupBox();
			label1 = new Label();
			lblMember = new Label();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(293, 95);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.Location = new Point(212, 95);
			btnOk.Name = "btnOk";
			btnOk.Size = new Size(75, 23);
			btnOk.TabIndex = 1;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new EventHandler(btnOk_Click);
			// 
			// cmbInput
			// 
			cmbInput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cmbInput.DisplayMember = "DisplayMember";
			cmbInput.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbInput.FormattingEnabled = true;
			cmbInput.Location = new Point(95, 25);
			cmbInput.Name = "cmbInput";
			cmbInput.Size = new Size(260, 21);
			cmbInput.TabIndex = 1;
			cmbInput.SelectedIndexChanged += new EventHandler(cmbInput_SelectedIndexChanged);
			// 
			// cmbAssociation
			// 
			cmbAssociation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cmbAssociation.DisplayMember = "Name";
			cmbAssociation.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbAssociation.FormattingEnabled = true;
			cmbAssociation.Location = new Point(95, 52);
			cmbAssociation.Name = "cmbAssociation";
			cmbAssociation.Size = new Size(260, 21);
			cmbAssociation.TabIndex = 3;
			// 
			// groupBox1
			// 
			groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(lblMember);
			groupBox1.Controls.Add(cmbAssociation);
			groupBox1.Controls.Add(cmbInput);
			groupBox1.Location = new Point(5, 5);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(363, 84);
			groupBox1.TabIndex = 0;
			groupBox1.TabStop = false;
			groupBox1.Text = "Value";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(24, 28);
			label1.Name = "label1";
			label1.Size = new Size(45, 13);
			label1.TabIndex = 0;
			label1.Text = "Variable";
			// 
			// lblMember
			// 
			lblMember.AutoSize = true;
			lblMember.Location = new Point(24, 55);
			lblMember.Name = "lblMember";
			lblMember.Size = new Size(61, 13);
			lblMember.TabIndex = 2;
			lblMember.Text = "Association";
			// 
			// ChangeListExpressionWizardForm
			// 
			AcceptButton = btnOk;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(372, 123);
			Controls.Add(groupBox1);
			Controls.Add(btnCancel);
			Controls.Add(btnOk);
			Name = "ChangeListExpressionWizardForm";
			Text = "Expression";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
