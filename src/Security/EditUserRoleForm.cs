/*
 * A dialog that edits one UserRole: the constructor copies the role's name, description, security
 * flag, module-role ids and manageable roles into controls, and OK writes them back. OK first asks
 * the role to rename itself and stops, leaving the dialog open, if that returns false; only then
 * are the other fields copied. A placeholder entry in the checked list stands for managing users
 * without roles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
namespace Zenranix.Modeler.Security
{
	public class EditUserRoleForm : ModelerForm
	{
		private static readonly Image editIcon = Resources.Edit;
		/// <summary>
		/// FillUserRole tells the placeholder apart from real roles only by comparing each checked
		/// item's name with this caption.
		/// </summary>
		private const string NO_USER_ROLES_CAPTION = "(No user roles)";

		private readonly UserRole userRole;
		/// <summary>
		/// Working list shown by the grid and handed to the selector dialog; it reaches the role
		/// only through FillUserRole after a successful rename.
		/// </summary>
		private List<ModuleRoleIdentifier> moduleRoleIds;

		private IContainer components;
		private TextBox txtDescription;
		private Label label3;
		private Button btnCancel;
		private Button btnOk;
		private GroupBox grpGrantableRoles;
		private GroupBox groupBox2;
		private CheckedListBox lstManageableRoles;
		private RadioButton radSelected;
		private RadioButton radAll;
		private Label label2;
		private Label label4;
		private Button btnHelp;
		private TextBox txtName;
		private Label label1;
		private Grid grdModuleRoles;
		private CheckBox chkCheckSecurity;
		private Label label5;

		public EditUserRoleForm(UserRole userRole)
		{
			this.userRole = userRole;

			InitializeComponent();
			FillControls();
		}

		private void FillControls()
		{
			Text = "User Role '" + userRole.Name + "'";
			txtName.Text = userRole.Name;
			txtDescription.Text = userRole.Description;
			InitModuleRolesGrid();
			chkCheckSecurity.Checked = userRole.CheckSecurity;
			// Setting radAll to true raises radAll_CheckedChanged, which disables the list; when
			// it stays false no event fires and the list keeps its enabled state.
			radAll.Checked = userRole.ManageAllRoles;
			radSelected.Checked = !userRole.ManageAllRoles;
			FillManageableRolesList();
		}

		private void InitModuleRolesGrid()
		{
			// ToList takes a separate list, so grid edits stay off the role's own ids until OK.
			moduleRoleIds = userRole.DbModuleRoleIds.ToList();

			// The grid pulls rows through this delegate, so it reads whatever list moduleRoleIds
			// holds at that moment.
			grdModuleRoles.Init(
				() => moduleRoleIds,
				(GridConfig<ModuleRoleIdentifier> config) =>
				{
					var colName = config.AddTextColumn("Name", 10, m => m.ToString());
					colName.Sort();

					// The selected rows passed in are not used; the selector always gets the role
					// and the whole working list.
					var colActions = config.AddToolCustomButton("Edit", (List<ModuleRoleIdentifier> mris) =>
						{
							using (var frm = new ModuleRole_Selector(userRole, moduleRoleIds))
								frm.ShowDialog();
						});
					colActions.Image(editIcon).DefaultButton();
				});
		}

		private void FillManageableRolesList()
		{
			lstManageableRoles.DisplayMember = "Name";
			foreach (UserRole possibleRole in userRole.Container.UserRoles)
			{
				// Every role in the container is listed, and it starts checked when
				// ManageableRoles already contains it.
				lstManageableRoles.Items.Add(possibleRole, userRole.ManageableRoles.Contains(possibleRole));
			}

			// Appended last, this unsaved placeholder is checked when the role already manages
			// users without roles.
			lstManageableRoles.Items.Add(new UserRole(userRole.Container, NO_USER_ROLES_CAPTION), userRole.ManageUsersWithoutRoles);
		}

		private void radAll_CheckedChanged(object sender, EventArgs e)
		{
			lstManageableRoles.Enabled = !radAll.Checked;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			string newName = txtName.Text.Trim();
			// On false nothing has been copied to the role yet, so returning here leaves the
			// role's other fields untouched.
			if (!userRole.Rename(ActionMode.CheckAndDo, newName))
				return;

			FillUserRole();

			DialogResult = DialogResult.OK;
			Close();
		}

		private void FillUserRole()
		{
			userRole.Description = txtDescription.Text;
			userRole.ManageAllRoles = radAll.Checked;
			// Cleared first and set again only when the placeholder is checked under Selected, so
			// choosing All always clears it.
			userRole.ManageUsersWithoutRoles = false;
			userRole.CheckSecurity = chkCheckSecurity.Checked;
			userRole.SetModuleRoleIds(moduleRoleIds);
			var roleNames = new List<UserRoleIdentifier>();
			if (radSelected.Checked)
			{
				// The loop variable hides the field, which is why the role being edited is reached
				// through this.userRole.
				foreach (var userRole in lstManageableRoles.CheckedItems.Cast<UserRole>())
				{
					if (userRole.Name == NO_USER_ROLES_CAPTION)
						this.userRole.ManageUsersWithoutRoles = true;
					else
						roleNames.Add(userRole.Identifier);
				}
			}
			// With All chosen the list stays empty, so any earlier manageable roles are replaced
			// by none.
			this.userRole.SetManageableRoleNames(roleNames);
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			OpenHelpPage();
		}

		protected override string GetHelpPageName()
		{
			return userRole.GetHelpPageName();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(EditUserRoleForm));
			txtDescription = new TextBox();
			label3 = new Label();
			btnCancel = new Button();
			btnOk = new Button();
			grpGrantableRoles = new GroupBox();
			label4 = new Label();
			lstManageableRoles = new CheckedListBox();
			radSelected = new RadioButton();
			radAll = new RadioButton();
			groupBox2 = new GroupBox();
			chkCheckSecurity = new CheckBox();
			label5 = new Label();
			txtName = new TextBox();
			label1 = new Label();
			grdModuleRoles = new Grid();
			label2 = new Label();
			btnHelp = new Button();
			grpGrantableRoles.SuspendLayout();
			groupBox2.SuspendLayout();
			SuspendLayout();
			// 
			// txtDescription
			// 
			txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtDescription.Location = new Point(100, 45);
			txtDescription.Multiline = true;
			txtDescription.Name = "txtDescription";
			txtDescription.Size = new Size(439, 99);
			txtDescription.TabIndex = 3;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(6, 48);
			label3.Name = "label3";
			label3.Size = new Size(79, 13);
			label3.TabIndex = 2;
			label3.Text = "Documentation";
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(474, 583);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(77, 23);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.Location = new Point(391, 583);
			btnOk.Name = "btnOk";
			btnOk.Size = new Size(77, 23);
			btnOk.TabIndex = 2;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new EventHandler(btnOk_Click);
			// 
			// grpGrantableRoles
			// 
			grpGrantableRoles.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grpGrantableRoles.Controls.Add(label4);
			grpGrantableRoles.Controls.Add(lstManageableRoles);
			grpGrantableRoles.Controls.Add(radSelected);
			grpGrantableRoles.Controls.Add(radAll);
			grpGrantableRoles.Location = new Point(6, 367);
			grpGrantableRoles.Name = "grpGrantableRoles";
			grpGrantableRoles.Size = new Size(545, 210);
			grpGrantableRoles.TabIndex = 1;
			grpGrantableRoles.TabStop = false;
			grpGrantableRoles.Text = "User management";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(6, 22);
			label4.Name = "label4";
			label4.Size = new Size(380, 13);
			label4.TabIndex = 3;
			label4.Text = "Users with this user role can manage users with at most the following user roles.";
			// 
			// lstManageableRoles
			// 
			lstManageableRoles.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lstManageableRoles.CheckOnClick = true;
			lstManageableRoles.FormattingEnabled = true;
			lstManageableRoles.Location = new Point(100, 65);
			lstManageableRoles.Name = "lstManageableRoles";
			lstManageableRoles.Size = new Size(439, 139);
			lstManageableRoles.TabIndex = 2;
			// 
			// radSelected
			// 
			radSelected.AutoSize = true;
			radSelected.Location = new Point(9, 65);
			radSelected.Name = "radSelected";
			radSelected.Size = new Size(67, 17);
			radSelected.TabIndex = 1;
			radSelected.TabStop = true;
			radSelected.Text = "Selected";
			radSelected.UseVisualStyleBackColor = true;
			// 
			// radAll
			// 
			radAll.AutoSize = true;
			radAll.Location = new Point(9, 42);
			radAll.Name = "radAll";
			radAll.Size = new Size(36, 17);
			radAll.TabIndex = 0;
			radAll.TabStop = true;
			radAll.Text = "All";
			radAll.UseVisualStyleBackColor = true;
			radAll.CheckedChanged += new EventHandler(radAll_CheckedChanged);
			// 
			// groupBox2
			// 
			groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBox2.Controls.Add(chkCheckSecurity);
			groupBox2.Controls.Add(label5);
			groupBox2.Controls.Add(txtName);
			groupBox2.Controls.Add(label1);
			groupBox2.Controls.Add(grdModuleRoles);
			groupBox2.Controls.Add(label2);
			groupBox2.Controls.Add(txtDescription);
			groupBox2.Controls.Add(label3);
			groupBox2.Location = new Point(6, 6);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(545, 355);
			groupBox2.TabIndex = 0;
			groupBox2.TabStop = false;
			groupBox2.Text = "General";
			// 
			// chkCheckSecurity
			// 
			chkCheckSecurity.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			chkCheckSecurity.AutoSize = true;
			chkCheckSecurity.Location = new Point(100, 332);
			chkCheckSecurity.Name = "chkCheckSecurity";
			chkCheckSecurity.Size = new Size(386, 17);
			chkCheckSecurity.TabIndex = 7;
			chkCheckSecurity.Text = "(for example, roles used for web services should not be checked for security)";
			chkCheckSecurity.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			label5.AutoSize = true;
			label5.Location = new Point(6, 333);
			label5.Name = "label5";
			label5.Size = new Size(77, 13);
			label5.TabIndex = 6;
			label5.Text = "Check security";
			// 
			// txtName
			// 
			txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtName.Location = new Point(100, 19);
			txtName.Name = "txtName";
			txtName.Size = new Size(439, 20);
			txtName.TabIndex = 1;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(6, 22);
			label1.Name = "label1";
			label1.Size = new Size(35, 13);
			label1.TabIndex = 0;
			label1.Text = "Name";
			// 
			// grdModuleRoles
			// 
			grdModuleRoles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grdModuleRoles.Location = new Point(100, 150);
			grdModuleRoles.Name = "grdModuleRoles";
			grdModuleRoles.Size = new Size(439, 176);
			grdModuleRoles.TabIndex = 5;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(6, 153);
			label2.Name = "label2";
			label2.Size = new Size(67, 13);
			label2.TabIndex = 4;
			label2.Text = "Module roles";
			// 
			// btnHelp
			// 
			btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnHelp.Image = Resources.help;
			btnHelp.ImageAlign = ContentAlignment.BottomCenter;
			btnHelp.Location = new Point(6, 583);
			btnHelp.Name = "btnHelp";
			btnHelp.Size = new Size(26, 23);
			btnHelp.TabIndex = 4;
			btnHelp.TextAlign = ContentAlignment.TopCenter;
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Click += new EventHandler(btnHelp_Click);
			// 
			// EditUserRoleForm
			// 
			AcceptButton = btnOk;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(557, 612);
			Controls.Add(btnHelp);
			Controls.Add(groupBox2);
			Controls.Add(grpGrantableRoles);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "EditUserRoleForm";
			Text = "See constructor";
			grpGrantableRoles.ResumeLayout(false);
			grpGrantableRoles.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			ResumeLayout(false);
		}
	}
}
