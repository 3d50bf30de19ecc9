namespace Zenranix.Modeler.MicroFlows.Actions.Object.Create
{
	partial class CreateActionForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtMetaObject = new System.Windows.Forms.TextBox();
			this.btnSelectMetaObject = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.chkRefreshInClient = new System.Windows.Forms.CheckBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(302, 79);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(221, 79);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 7;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Variable name";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(106, 32);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(271, 20);
			this.txtName.TabIndex = 4;
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(33, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Entity";
			// 
			// txtMetaObject
			// 
			this.txtMetaObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMetaObject.Location = new System.Drawing.Point(106, 6);
			this.txtMetaObject.Name = "txtMetaObject";
			this.txtMetaObject.ReadOnly = true;
			this.txtMetaObject.Size = new System.Drawing.Size(205, 20);
			this.txtMetaObject.TabIndex = 1;
			// 
			// btnSelectMetaObject
			// 
			this.btnSelectMetaObject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectMetaObject.Location = new System.Drawing.Point(317, 6);
			this.btnSelectMetaObject.Name = "btnSelectMetaObject";
			this.btnSelectMetaObject.Size = new System.Drawing.Size(60, 20);
			this.btnSelectMetaObject.TabIndex = 2;
			this.btnSelectMetaObject.Text = "Select...";
			this.btnSelectMetaObject.UseVisualStyleBackColor = true;
			this.btnSelectMetaObject.Click += new System.EventHandler(this.btnSelectMetaObject_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 61);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(83, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Refresh in client";
			// 
			// chkRefreshInClient
			// 
			this.chkRefreshInClient.AutoSize = true;
			this.chkRefreshInClient.Location = new System.Drawing.Point(106, 60);
			this.chkRefreshInClient.Name = "chkRefreshInClient";
			this.chkRefreshInClient.Size = new System.Drawing.Size(15, 14);
			this.chkRefreshInClient.TabIndex = 6;
			this.chkRefreshInClient.UseVisualStyleBackColor = true;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnHelp.Image = global::Zenranix.Modeler.Properties.Resources.help;
			this.btnHelp.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnHelp.Location = new System.Drawing.Point(6, 79);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(26, 23);
			this.btnHelp.TabIndex = 9;
			this.btnHelp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.toolTip1.SetToolTip(this.btnHelp, "Help");
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// CreateActionForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(383, 114);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.chkRefreshInClient);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnSelectMetaObject);
			this.Controls.Add(this.txtMetaObject);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MinimumSize = new System.Drawing.Size(300, 142);
			this.Name = "CreateActionForm";
			this.Text = "Create Persistent Object";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtMetaObject;
		private System.Windows.Forms.Button btnSelectMetaObject;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkRefreshInClient;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
