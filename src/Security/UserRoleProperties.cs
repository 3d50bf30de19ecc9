using System;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.Security
{
	/// <summary>
	/// Builds the user roles part of the security editor: the list of user roles with their module
	/// roles, to add, edit and remove. Renames and deletes are announced, so the administrator and
	/// anonymous parts can keep the role names they refer to in step.
	/// </summary>
	internal class UserRoleProperties
	{
		private readonly ProjectSecurity componentSecurity;

		public UserRoleProperties(ProjectSecurity componentSecurity)
		{
			this.componentSecurity = componentSecurity;
		}

		/// <summary>
		/// Raised after a user role got another name (role, old name, new name).
		/// </summary>
		public event Action<UserRole, string, string> UserRoleRenamed;

		/// <summary>
		/// Raised after a user role was removed from the project.
		/// </summary>
		public event Action<UserRole> UserRoleDeleted;

		public void CollectProperties(IGroup properties)
		{
			properties.AddGrid("User roles", () => componentSecurity.UserRoles, InitGrid, 300);
		}

		private void InitGrid(GridConfig<UserRole> config)
		{
			config.AddTextColumn("Name", 100, r => r.Name).Sort();
			config.AddTextColumn("Module roles", 300, r => string.Join(", ", r.ModuleRoleIds.Select(id => id.ToString())));

			config.AddToolAddButton(AddUserRole);
			config.AddToolEditButton(EditUserRole);
			config.AddToolRemoveButton(RemoveUserRole);
		}

		/// <summary>
		/// A new role gets a unique name and is only added when its dialog is confirmed.
		/// </summary>
		private UserRole AddUserRole()
		{
			var name = StringUtil.GetUniqueNameIgnoreCase("NewUserRole", componentSecurity.GetUserRoleNames());
			var userRole = new UserRole(componentSecurity, name);
			using (var form = new EditUserRoleForm(userRole))
			{
				if (form.ShowDialog() != DialogResult.OK)
					return null;
			}
			componentSecurity.AddUserRole(userRole);
			return userRole;
		}

		private void EditUserRole(UserRole userRole)
		{
			var oldName = userRole.Name;
			using (var form = new EditUserRoleForm(userRole))
			{
				if (form.ShowDialog() != DialogResult.OK)
					return;
			}
			if (userRole.Name != oldName && UserRoleRenamed != null)
				UserRoleRenamed(userRole, oldName, userRole.Name);
		}

		private void RemoveUserRole(UserRole userRole)
		{
			if (!Dialogs.AskConfirmation("Are you sure you want to delete " + userRole.TypeAndName(true, true) + "?"))
				return;
			componentSecurity.DeleteUserRole(userRole);
			if (UserRoleDeleted != null)
				UserRoleDeleted(userRole);
		}
	}
}
