namespace Zenranix.Modeler.MicroFlows
{
	partial class ExpressionWizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.cmbConstant = new System.Windows.Forms.ComboBox();
            this.rbnToken = new System.Windows.Forms.RadioButton();
            this.cmbTokens = new System.Windows.Forms.ComboBox();
            this.cmbInput = new System.Windows.Forms.ComboBox();
            this.rbnInput = new System.Windows.Forms.RadioButton();
            this.rbnConstant = new System.Windows.Forms.RadioButton();
            this.cmbAttribute = new System.Windows.Forms.ComboBox();
            this.txtConstant = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tpStart = new System.Windows.Forms.DateTimePicker();
            this.lblMember = new System.Windows.Forms.Label();
            this.dpStart = new System.Windows.Forms.DateTimePicker();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(303, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(222, 155);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cmbConstant
            // 
            this.cmbConstant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConstant.FormattingEnabled = true;
            this.cmbConstant.Location = new System.Drawing.Point(105, 23);
            this.cmbConstant.Name = "cmbConstant";
            this.cmbConstant.Size = new System.Drawing.Size(254, 21);
            this.cmbConstant.TabIndex = 1;
            // 
            // rbnToken
            // 
            this.rbnToken.AutoSize = true;
            this.rbnToken.Location = new System.Drawing.Point(17, 50);
            this.rbnToken.Name = "rbnToken";
            this.rbnToken.Size = new System.Drawing.Size(56, 17);
            this.rbnToken.TabIndex = 3;
            this.rbnToken.Text = "Token";
            this.rbnToken.UseVisualStyleBackColor = true;
            this.rbnToken.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // cmbTokens
            // 
            this.cmbTokens.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTokens.DisplayMember = "Name";
            this.cmbTokens.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTokens.FormattingEnabled = true;
            this.cmbTokens.Location = new System.Drawing.Point(105, 50);
            this.cmbTokens.Name = "cmbTokens";
            this.cmbTokens.Size = new System.Drawing.Size(254, 21);
            this.cmbTokens.TabIndex = 4;
            // 
            // cmbInput
            // 
            this.cmbInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInput.DisplayMember = "DisplayMember";
            this.cmbInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput.FormattingEnabled = true;
            this.cmbInput.Location = new System.Drawing.Point(105, 76);
            this.cmbInput.Name = "cmbInput";
            this.cmbInput.Size = new System.Drawing.Size(254, 21);
            this.cmbInput.TabIndex = 6;
            this.cmbInput.SelectedIndexChanged += new System.EventHandler(this.cmbInput_SelectedIndexChanged);
            // 
            // rbnInput
            // 
            this.rbnInput.AutoSize = true;
            this.rbnInput.Location = new System.Drawing.Point(17, 77);
            this.rbnInput.Name = "rbnInput";
            this.rbnInput.Size = new System.Drawing.Size(63, 17);
            this.rbnInput.TabIndex = 5;
            this.rbnInput.Text = "Variable";
            this.rbnInput.UseVisualStyleBackColor = true;
            this.rbnInput.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // rbnConstant
            // 
            this.rbnConstant.AutoSize = true;
            this.rbnConstant.Checked = true;
            this.rbnConstant.Location = new System.Drawing.Point(17, 24);
            this.rbnConstant.Name = "rbnConstant";
            this.rbnConstant.Size = new System.Drawing.Size(67, 17);
            this.rbnConstant.TabIndex = 0;
            this.rbnConstant.TabStop = true;
            this.rbnConstant.Text = "Constant";
            this.rbnConstant.UseVisualStyleBackColor = true;
            this.rbnConstant.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // cmbAttribute
            // 
            this.cmbAttribute.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAttribute.DisplayMember = "Name";
            this.cmbAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAttribute.FormattingEnabled = true;
            this.cmbAttribute.Location = new System.Drawing.Point(105, 103);
            this.cmbAttribute.Name = "cmbAttribute";
            this.cmbAttribute.Size = new System.Drawing.Size(254, 21);
            this.cmbAttribute.TabIndex = 8;
            // 
            // txtConstant
            // 
            this.txtConstant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConstant.Location = new System.Drawing.Point(105, 23);
            this.txtConstant.Name = "txtConstant";
            this.txtConstant.Size = new System.Drawing.Size(254, 20);
            this.txtConstant.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.tpStart);
            this.groupBox1.Controls.Add(this.lblMember);
            this.groupBox1.Controls.Add(this.dpStart);
            this.groupBox1.Controls.Add(this.cmbConstant);
            this.groupBox1.Controls.Add(this.txtConstant);
            this.groupBox1.Controls.Add(this.rbnToken);
            this.groupBox1.Controls.Add(this.cmbAttribute);
            this.groupBox1.Controls.Add(this.cmbTokens);
            this.groupBox1.Controls.Add(this.rbnConstant);
            this.groupBox1.Controls.Add(this.cmbInput);
            this.groupBox1.Controls.Add(this.rbnInput);
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(373, 144);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Value";
            // 
            // tpStart
            // 
            this.tpStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tpStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.tpStart.Location = new System.Drawing.Point(237, 24);
            this.tpStart.Name = "tpStart";
            this.tpStart.ShowUpDown = true;
            this.tpStart.Size = new System.Drawing.Size(122, 20);
            this.tpStart.TabIndex = 2;
            // 
            // lblMember
            // 
            this.lblMember.AutoSize = true;
            this.lblMember.Location = new System.Drawing.Point(34, 106);
            this.lblMember.Name = "lblMember";
            this.lblMember.Size = new System.Drawing.Size(46, 13);
            this.lblMember.TabIndex = 7;
            this.lblMember.Text = "Attribute";
            // 
            // dpStart
            // 
            this.dpStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dpStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpStart.Location = new System.Drawing.Point(105, 24);
            this.dpStart.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dpStart.Name = "dpStart";
            this.dpStart.Size = new System.Drawing.Size(126, 20);
            this.dpStart.TabIndex = 1;
            // 
            // ExpressionWizardForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(382, 182);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "ExpressionWizardForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Expression value";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.ComboBox cmbConstant;
		private System.Windows.Forms.RadioButton rbnToken;
		private System.Windows.Forms.ComboBox cmbTokens;
		private System.Windows.Forms.ComboBox cmbInput;
		private System.Windows.Forms.RadioButton rbnInput;
		private System.Windows.Forms.RadioButton rbnConstant;
		private System.Windows.Forms.ComboBox cmbAttribute;
		private System.Windows.Forms.TextBox txtConstant;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblMember;
		private System.Windows.Forms.DateTimePicker tpStart;
		private System.Windows.Forms.DateTimePicker dpStart;
	}
}
