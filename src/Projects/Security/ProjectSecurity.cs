/*
 * Project-wide security settings document covering the security level, administrator account, user
 * roles, guest access with its sign-in microflow, password policy and access rules for file
 * documents and images. Most settings sit in UndoAware wrappers bound to this document, so edits
 * go through the undo system, while the password policy is a plain field. Check validates the
 * settings and delegates to each role and to both rule containers, and CollectUsages reports the
 * same parts. IsComplete asks module security plugins whether each user module is configured, and
 * ApplyAccessRules pushes the two rule containers into the system module's domain model.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Zenranix.Modeler.Projects.Security
{
	[ModelClass("Security", "ProjectSecurity")]
	public class ProjectSecurity : ProjectDocument, IProjectSecurity, IHasCheck {
		/// <summary>
		/// These are the exact names the sign-in microflow parameters must have, and
		/// GetSignInMicroflowParameters uses them too.
		/// </summary>
		private const string ANONYMOUS_USER_PARAMETER_NAME = "AnonymousUser";
		private const string SIGNED_IN_USER_PARAMETER_NAME = "SignedInUser";
		private const string DEFAULT_ADMIN_USER_NAME = "MxAdmin";
		private const SecurityLevel DEFAULT_SECURITY_LEVEL = SecurityLevel.CheckNothing;

		/// <summary>
		/// This config is used to validate the administrator user name in Check.
		/// </summary>
		private static readonly NameConfig adminNameConfig = NameConfig.AllowReservedWordsConfig; 

		private readonly UndoAware<SecurityLevel> _securityLevel;
		private readonly UndoAware<bool> _checkSecurity;
		private readonly UndoAwareList<UserRole> userRoles;
		private readonly UndoAware<string> _adminUserName;
		private readonly UndoAware<string> _adminPassword;
		private readonly UndoAware<string> _adminUserRoleName;
		private readonly UndoAware<bool> _enableGuestAccess;
		private readonly UndoAware<string> _guestUserRoleName;
		private readonly UndoAware<MicroflowIdentifier> _signInMicroflowId;
		private PasswordPolicySettings passwordPolicySettings;
		private readonly UndoAware<FileDocumentAccessRuleContainer> _fileDocumentAccess;
		private readonly UndoAware<ImageAccessRuleContainer> _imageAccess;

		public ProjectSecurity(IProject container) : base(container) {
			// Defaults: nothing is checked, CheckSecurity is on, the administrator is MxAdmin, the
			// password and role names are empty, guest access is off and there is no sign-in
			// microflow. Check treats an empty string as not set.
			_securityLevel = new UndoAware<SecurityLevel>(this, DEFAULT_SECURITY_LEVEL);
			_checkSecurity = new UndoAware<bool>(this, true);
			userRoles = new UndoAwareList<UserRole>(this);
			_adminUserName = new UndoAware<string>(this, DEFAULT_ADMIN_USER_NAME);
			_adminPassword = new UndoAware<string>(this, "");
			_adminUserRoleName = new UndoAware<string>(this, "");
			_enableGuestAccess = new UndoAware<bool>(this, false);
			_guestUserRoleName = new UndoAware<string>(this, "");
			_signInMicroflowId = new UndoAware<MicroflowIdentifier>(this, null);
			// Held directly rather than in an UndoAware wrapper, unlike the other settings.
			passwordPolicySettings = new PasswordPolicySettings(this);
			_fileDocumentAccess = new UndoAware<FileDocumentAccessRuleContainer>(this, new FileDocumentAccessRuleContainer(this));
			_imageAccess = new UndoAware<ImageAccessRuleContainer>(this, new ImageAccessRuleContainer(this));
		}

		[ModelProperty("SecurityLevel", RetentionType.ReferenceToXas)]
		public SecurityLevel SecurityLevel {
			get { return _securityLevel.Value; }
			set { _securityLevel.Value = value; }
		}

		[ModelProperty("CheckSecurity", RetentionType.Namespace)]
		public bool CheckSecurity {
			get { return _checkSecurity.Value; }
			set { _checkSecurity.Value = value; }
		}

		[ModelProperty("FileDocumentAccess", RetentionType.Namespace)]
		public FileDocumentAccessRuleContainer FileDocumentAccess {
			get { return _fileDocumentAccess.Value; }
			set { _fileDocumentAccess.Value = value; }
		}

		IAccessRuleContainer IProjectSecurity.FileDocumentAccess {
			get { return FileDocumentAccess; }
		}
		
		[ModelProperty("ImageAccess", RetentionType.Namespace)]
		public ImageAccessRuleContainer ImageAccess {
			get { return _imageAccess.Value; }
			set { _imageAccess.Value = value; }
		}

		IAccessRuleContainer IProjectSecurity.ImageAccess {
			get { return ImageAccess; }
		}

		[ModelProperty("PasswordPolicySettings", RetentionType.ReferenceToXas)]
		public PasswordPolicySettings PasswordPolicySettings {
			get { return passwordPolicySettings; }
			set { passwordPolicySettings = value; }
		}

		[ModelProperty("UserRoles", RetentionType.ReferenceToXas)]
		protected UndoAwareList<UserRole> DbUserRoles {
			get { return userRoles; }
		}

		[Browsable(false)]
		public IEnumerable<UserRole> UserRoles {
			get { return userRoles; }
		}

		[ModelProperty("AdminUserName", RetentionType.ReferenceToXas)]
		public string AdminUserName {
			get { return _adminUserName.Value; }
			set { _adminUserName.Value = value; }
		}

		[ModelProperty("AdminPasswordHash", RetentionType.Legacy)]
		public string OldAdminPasswordHash { get; set; }

		[ModelProperty("AdminPassword", RetentionType.Namespace)]
		public string AdminPassword {
			get { return _adminPassword.Value; }
			set { _adminPassword.Value = value; }
		}

		[ModelProperty("AdminUserRole", RetentionType.ReferenceToXas)]
		public string AdminUserRoleName {
			get { return _adminUserRoleName.Value; }
			set { _adminUserRoleName.Value = value; }
		}

		[ModelProperty("EnableGuestAccess", RetentionType.ReferenceToXas)]
		public bool EnableGuestAccess {
			get { return _enableGuestAccess.Value; }
			set { _enableGuestAccess.Value = value; }
		}

		[ModelProperty("GuestUserRole", RetentionType.ReferenceToXas)]
		public string GuestUserRoleName {
			get { return _guestUserRoleName.Value; }
			set { _guestUserRoleName.Value = value; }
		}

		[ModelProperty("SignInMicroflow", RetentionType.ReferenceToXas)]
		public MicroflowIdentifier SignInMicroflowId {
			get { return _signInMicroflowId.Value; }
			set { _signInMicroflowId.Value = value; }
		}

		public static NameConfig AdminNameConfig {
			get { return adminNameConfig; }
		}

		public bool IsSsoEnabled {
			// True when the constant AppCloudServices.OpenIdEnabled resolves from this document,
			// whatever the constant's value.
			get
			{
				return IdentifierUtil.Resolve(NamedDocumentIdentifier<Constants.ConstantIdentifier, Constants.Constant>.FromString("AppCloudServices.OpenIdEnabled"), this) !=
					   null;
			}
		}
		
		public void Check(Problems problems) {
			// Administrator checks apply only when a security level other than CheckNothing is
			// chosen.
			if (SecurityLevel != SecurityLevel.CheckNothing) {
				Result resultForUserName = NameUtil.IsValidName(AdminNameConfig, AdminUserName);
				if (resultForUserName.Failed) {
					problems.AddError(resultForUserName)
						.AtProperty(this, "Administrator user name");
				}

				if (AdminPassword == "") {
					problems.AddError("Administrator password has not been set.")
						.At(this);
				}
				if (AdminUserRoleName == "") {
					problems.AddError("No administrator user role selected.")
						.At(this);
				}
			}

			// Names are compared ignoring case, so roles Admin and admin are reported as
			// duplicates, unlike UserRolesByName, which matches exactly.
			foreach (string userRoleName in GetUserRoleNames().Duplicates(s => s, StringComparer.InvariantCultureIgnoreCase)) {
				problems.AddError("Duplicate user role name '{0}'.", userRoleName)
					.At(this);
			}
			// Every role checks itself, whatever the security level.
			foreach (UserRole userRole in userRoles) {
				userRole.Check(problems);
			}
			// With guest access on, a guest role must be chosen, and any sign-in microflow that is
			// set must have the right parameters.
			if (EnableGuestAccess) {
				if (GuestUserRoleName == "") {
					problems.AddError("No user role for anonymous users selected even though the feature anonymous users is enabled.")
						.At(this);
				}
				CheckSignInMicroflow(problems);
			}

			// Both rule containers are checked whatever the security level.
			FileDocumentAccess.Check(problems);
			ImageAccess.Check(problems);
		}

		private void CheckSignInMicroflow(Problems problems) {
			// Having no sign-in microflow is allowed; only a chosen one is checked.
			if (SignInMicroflowId == null) {
				return;
			}
			IMicroflow microflow = IdentifierUtil.Resolve(SignInMicroflowId, this);
			List<IMicroflowParameter> microflowParameters = microflow.GetParameters().ToList();
			// There must be exactly two parameters, one named AnonymousUser and one SignedInUser,
			// both of the User object type. For example, those two plus a third gives a count of 3
			// and fails.
			bool hasCorrectParameters = microflowParameters.Count == 2 &&
				microflowParameters.Any(p => p.Name == ANONYMOUS_USER_PARAMETER_NAME && p.Type.Equals(UserType)) &&
				microflowParameters.Any(p => p.Name == SIGNED_IN_USER_PARAMETER_NAME && p.Type.Equals(UserType));
			if (!hasCorrectParameters) {
				problems.AddError("Sign-in microflow should have two parameters of type User called '{0}' and '{1}'.", ANONYMOUS_USER_PARAMETER_NAME,
				                  SIGNED_IN_USER_PARAMETER_NAME).AtProperty(this, "Sign-in microflow").At(microflow);
			}
		}

		private DataType UserType {
			// Object data type for SystemModule.UserId, resolved against this document.
			get { return DataType.Object(SystemModule.UserId, this); }
		}

		/// <summary>
		/// Lists the parameters that CheckSignInMicroflow expects, in AnonymousUser, SignedInUser
		/// order.
		/// </summary>
		public List<NameAndType> GetSignInMicroflowParameters() {
			return ListUtil.New(new NameAndType(ANONYMOUS_USER_PARAMETER_NAME, UserType), new NameAndType(SIGNED_IN_USER_PARAMETER_NAME, UserType));
		}

		public List<string> GetUserRoleNames() {
			List<string> userRoleNames = new List<string>();
			foreach (UserRole userRole in userRoles) {
				userRoleNames.Add(userRole.Name);
			}
			return userRoleNames;
		}

		/// <summary>
		/// Uses case-sensitive string equality and can return several roles when names repeat, or
		/// an empty list when none match.
		/// </summary>
		public IList<UserRole> UserRolesByName(string userRoleName) {
			List<UserRole> list = new List<UserRole>();
			foreach (UserRole userRole in userRoles) {
				if (userRole.Name.Equals(userRoleName)) {
					list.Add(userRole);
				}
			}
			return list;
		}

		public void AddUserRole(UserRole role) {
			// Adding the role and setting its container are recorded as one undoable action
			// labelled add user role.
			UndoManager.Do(this, "add user role",
			               delegate {
			               	userRoles.Add(role);
			               	role.Container = this;
			               });
		}

		public void DeleteUserRole(UserRole role) {
			// In the same undo action, the deleted role's identifier is removed from every
			// remaining role's manageable role list, so no role keeps a reference to it.
			UndoManager.Do(role, "delete " + role.TypeAndName(true, true), delegate {
			                                                     	userRoles.Remove(role);
			                                                     	foreach (UserRole aWork in userRoles) {
				                                                    	UserRole aUserRole = aWork;
				                                                    	aWork.SetManageableRoleNames(
				                                                    		aUserRole.DbManageableRoleIds.Where(
				                                                    			userRoleId =>
				                                                    			role.Identifier != userRoleId));
			                                                    	}
			                                                     });
		}

		public override void CollectUsages(Usages usages) {
			foreach (UserRole userRole in userRoles) {
				userRole.CollectUsages(usages);
			}
			// The sign-in microflow id is passed even when it is null.
			usages.AddUsage(this, SignInMicroflowId, "");
			FileDocumentAccess.CollectUsages(usages);
			ImageAccess.CollectUsages(usages);
		}

		public override string GetHelpPageName() {
			return "Project+Security";
		}

		public bool IsComplete() {
			// With nothing checked, no module configuration is needed.
			if (SecurityLevel == SecurityLevel.CheckNothing) {
				return true;
			}
			// Usages are collected across the whole project to find the identifiers that need
			// module roles, and each plugin gets that set when deciding whether a module is
			// configured.
			IUsages usagesCache = GetProject().CollectUsages();
			HashSet<IIdentifier> fromOtherModule = usagesCache.IdsThatNeedModuleRoles;
			foreach (IModuleSecurityPlugin plugin in ModuleSecurityPluginRegistry.Instance.Plugins) {
				foreach (IModule module in GetProject().UserModules) {
					// Only plugins that show for a module at the current level are consulted, and
					// the first unconfigured module ends the search with false.
					if (plugin.Show(module, SecurityLevel)) {
						if (!plugin.IsConfigured(module, fromOtherModule)) {
							return false;
						}
					}
				}
			}
			return true;
		}

		public void ApplyAccessRules() {
			// The system project itself is left unchanged.
			if (GetProject().IsSystemProject) {
				return;
			}
			// Both rule containers are applied inside a single call wrapped on the system module's
			// domain model.
			UndoManager.JustDo(GetProject().MySystemModule.DomainModel, delegate {
				FileDocumentAccess.ApplyToSystemModule();
				ImageAccess.ApplyToSystemModule();
			});
		}
	}
}
