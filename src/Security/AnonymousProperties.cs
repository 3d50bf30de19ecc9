/*
 * Builds the anonymous-access property fields: a yes/no switch, the role given to anonymous users
 * and the sign-in microflow, all bound to ProjectSecurity. The role and microflow fields are
 * editable only when guest access is on. The role handlers registered in the constructor keep
 * GuestUserRoleName matching a renamed role and clear it to an empty string when its role is
 * deleted.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Security
{
	internal class AnonymousProperties
	{
		private readonly ProjectSecurity componentSecurity;
		
		public AnonymousProperties(ProjectSecurity componentSecurity, UserRoleProperties userRoleProperties)
		{
			this.componentSecurity = componentSecurity;
			userRoleProperties.UserRoleRenamed += RenameUserRole;
			userRoleProperties.UserRoleDeleted += RemoveUserRole;
		}

		public void CollectProperties(IGroup properties)
		{
			// Allow guest access?
			properties.AddRadioButtonsBool("Allow anonymous users", "Yes", "No", false)
				.Get(() => componentSecurity.EnableGuestAccess)
				.Set(v => componentSecurity.EnableGuestAccess = v);
			properties.AddLabel("If anonymous users is enabled, signing in is not necessary. This setting is not applicable for sandboxes as they do not support anonymous users.");
			
			// Anonymous user role
			var roles = KeyValueList<string>.FromList(componentSecurity.UserRoles.Select(r => r.Name));
			// The role list is a snapshot of the role names taken when the properties are
			// collected; an empty role name counts as an error only while guest access is enabled.
			properties.AddComboBox("Anonymous user role", roles.Values, roles.FindKey)
				.Get(() => componentSecurity.GuestUserRoleName)
				.Set(v => componentSecurity.GuestUserRoleName = v)
				.Editable(componentSecurity.EnableGuestAccess)
				.Validate(() => componentSecurity.EnableGuestAccess && componentSecurity.GuestUserRoleName == "" ? new Validation(ValidationType.Error, "Please select the user role for anonymous users.") : null);
			
			// Sign in microflow
			properties.AddIdentifierSelector(componentSecurity, "Sign-in microflow", SelectSignInMicroflow)
				.Get(() => componentSecurity.SignInMicroflowId)
				.Set(v => componentSecurity.SignInMicroflowId = v)
				.Editable(componentSecurity.EnableGuestAccess);
		}

		#region Event handlers
		private Option<IMicroflow> SelectSignInMicroflow(IMicroflow oldMicroflow)
		{
			// Offers only microflows with the sign-in parameter list from ProjectSecurity and no
			// return value, drawn from system and user modules.
			return CommonSelectors.SelectMicroflow(ModelerGui.Instance.Project, oldMicroflow,
				componentSecurity.GetSignInMicroflowParameters(), DataType.Void, ModuleCategory.SystemAndUser);
		}
		#endregion
		
		#region Maintenance of anonymous user roles in case of name changes
		private void RenameUserRole(UserRole userRole, string oldName, string newName)
		{
			if (componentSecurity.GuestUserRoleName == oldName)
				componentSecurity.GuestUserRoleName = newName;
		}


		private void RemoveUserRole(UserRole userRole)
		{
			// An empty name marks the role as unset, which the validation above reports while
			// guest access is on.
			if (componentSecurity.GuestUserRoleName == userRole.Name)
				componentSecurity.GuestUserRoleName = "";
		}
		#endregion
	}
}
