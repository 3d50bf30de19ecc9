namespace Zenranix.Modeler.Security
{
	partial class ModuleSelectorControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkSelectAll = new System.Windows.Forms.CheckBox();
			this.lstModules = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// chkSelectAll
			// 
			this.chkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkSelectAll.AutoSize = true;
			this.chkSelectAll.Location = new System.Drawing.Point(0, 310);
			this.chkSelectAll.Name = "chkSelectAll";
			this.chkSelectAll.Size = new System.Drawing.Size(120, 17);
			this.chkSelectAll.TabIndex = 3;
			this.chkSelectAll.Text = "Select / deselect all";
			this.chkSelectAll.UseVisualStyleBackColor = true;
			this.chkSelectAll.Click += new System.EventHandler(this.chkSelectAll_Click);
			// 
			// lstModules
			// 
			this.lstModules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lstModules.CheckOnClick = true;
			this.lstModules.Location = new System.Drawing.Point(0, 0);
			this.lstModules.Name = "lstUserRoles";
			this.lstModules.Size = new System.Drawing.Size(300, 304);
			this.lstModules.TabIndex = 2;
			this.lstModules.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstUserRoles_ItemCheck);
			// 
			// SelectUserRolesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkSelectAll);
			this.Controls.Add(this.lstModules);
			this.Name = "SelectUserRolesControl";
			this.Size = new System.Drawing.Size(300, 327);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckBox chkSelectAll;
		private System.Windows.Forms.CheckedListBox lstModules;


	}
}
