/*
 * Builds the property fields for the project's administrator account: user name, password and user
 * role. Each field is bound to ProjectSecurity through getter and setter lambdas. The constructor
 * subscribes to the rename and delete events of UserRoleProperties so that the stored admin role
 * name stays in step with role edits. An empty role name means no role, and the role field's
 * validation reports it as an error.
 */
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Security
{
	internal class AdminProperties
	{
		private readonly ProjectSecurity componentSecurity;
		/// <summary>
		/// Read only when CollectProperties runs, so the kind of password box changes only after
		/// the properties are collected again.
		/// </summary>
		private bool showAdminPassword;

		public AdminProperties(ProjectSecurity componentSecurity, UserRoleProperties userRoleProperties)
		{
			this.componentSecurity = componentSecurity;
			userRoleProperties.UserRoleRenamed += RenameUserRole;
			userRoleProperties.UserRoleDeleted += RemoveUserRole;
		}
		
		public void CollectProperties(IGroup properties)
		{
			// User name
			properties.AddTextBox("User name")
				.Get(() => componentSecurity.AdminUserName)
				.Set(v => componentSecurity.AdminUserName = v)
				.Validate(delegate
				{
					// A null Validation means the name passes; otherwise the NameUtil error
					// message is shown.
					Result result = NameUtil.IsValidName(ProjectSecurity.AdminNameConfig, componentSecurity.AdminUserName);
					return result.Successful ? null : new Validation(ValidationType.Error, result.ErrorMessage);
				});
			
			// Password
			TableSpec tbl = properties.AddTable();
			ColumnSpec passwordCol = tbl.AddColumn(250, true);
			TextBoxSpec password = showAdminPassword ? passwordCol.AddTextBox("Password") : passwordCol.AddNonHashedPasswordTextBox("Password");
			password
				.Get(() => componentSecurity.AdminPassword)
				.Set(v => componentSecurity.AdminPassword = v);
			// Narrow spacer column between the password box and the check box.
			tbl.AddColumn(6, true);
			tbl.AddColumn(150, true).AddCheckBox("Show password")
				.Get(() => showAdminPassword)
				.Set(v => showAdminPassword = v);
			
			// User role
			var roles = KeyValueList<string>.FromList(componentSecurity.UserRoles.Select(r => r.Name));
			properties.AddComboBox("User role", roles.Values, roles.FindKey)
				.Get(() => componentSecurity.AdminUserRoleName)
				.Set(v => componentSecurity.AdminUserRoleName = v)
				.Validate(() => componentSecurity.AdminUserRoleName == "" ? new Validation(ValidationType.Error, "Please select the administrator user role.") : null);
		}




		private void RenameUserRole(UserRole userRole, string oldName, string newName)
		{
			if (componentSecurity.AdminUserRoleName == oldName)
				componentSecurity.AdminUserRoleName = newName;
		}


		private void RemoveUserRole(UserRole userRole)
		{
			if (componentSecurity.AdminUserRoleName == userRole.Name)
				componentSecurity.AdminUserRoleName = "";
		}
	}
}
