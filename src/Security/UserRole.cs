/*
 * Holds one user role in the project's security settings: its stored module role ids, the other
 * user roles it may manage, and several flags, all kept in undo-aware fields so that edits go
 * through UndoManager and can be undone. The model-only properties expose the stored data. The
 * runtime-only properties derive values from it, such as expanding ManageAllRoles into every role
 * in the container. Module role checks merge the stored ids with every module role of the
 * project's external modules, and that merged set drives Check, HasAccessTo and
 * ComputeAllowedUserRoles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.Security
{
	[DebuggerDisplay("User role {Name}")]
	[ModelClass("Security", "UserRole"), FocusObject]
	[UINameAttribute("User role")]
	public class UserRole : DocumentObject<ProjectSecurity>, IUserRole, IIdentifiable
	{
		private readonly UndoAware<string> _description;

		private readonly UndoAwareList<ModuleRoleIdentifier> moduleRoleIds;
		private readonly UndoAware<bool> _manageAllRoles;
		private readonly UndoAwareList<UserRoleIdentifier> manageableRoleIds;
		private readonly UndoAware<bool> _manageUsersWithoutRoles;
		private readonly UndoAware<bool> _checkSecurity;

		/// <summary>
		/// Shared by Rename, Check and the public NameConfig property: names may be up to 255
		/// characters, and reserved words are accepted.
		/// </summary>
		private static readonly NameConfig nameConfig = new NameConfig
		{
			AllowReservedWords = true,
			MaxLength = 255,
		};

		public UserRole(ProjectSecurity container, string name) : base(container)
		{
			Guid = System.Guid.NewGuid();
			this.name = name;
			_description = new UndoAware<string>(this, "");
			moduleRoleIds = new UndoAwareList<ModuleRoleIdentifier>(this);
			_manageAllRoles = new UndoAware<bool>(this, false);
			manageableRoleIds = new UndoAwareList<UserRoleIdentifier>(this);
			_manageUsersWithoutRoles = new UndoAware<bool>(this, false);
			// CheckSecurity starts true, while the other flags start false and the description
			// starts empty.
			_checkSecurity = new UndoAware<bool>(this, true);
		}

		/// <summary>
		/// Chains to the public constructor with an empty name, so every undo-aware field is still
		/// created.
		/// </summary>
		[UsedImplicitly]
		private UserRole(ProjectSecurity container) : this(container, "")
		{
		}

		[ModelProperty("GUID", RetentionType.ModelAndClient, IsIdentifier = true)]
		internal Guid Guid { get; set; }

		private string name;
		[ModelProperty("Name", RetentionType.ModelAndClient)]
		public string Name
		{
			get { return name; }
			private set { name = value; }
		}

		[GridEditorColumn("Name", 20)]
		public string GridName
		{
			get { return Name; }
			// Trims the entered text and renames in CheckAndDo mode, so a grid edit gets the same
			// name validation as a direct Rename.
			set { Rename(ActionMode.CheckAndDo, value.Trim()); }
		}

		[ModelProperty("Description", RetentionType.ModelAndClient)]
		[GridEditorColumn("Description", 40)]
		public string Description
		{
			get { return _description.Value; }
			set { UndoManager.PropDo(this, "description", () => _description.Value = value); }
		}

		[ModelProperty("ModuleRoles", RetentionType.ModelOnly)]
		public UndoAwareList<ModuleRoleIdentifier> DbModuleRoleIds
		{
			get { return moduleRoleIds; }
		}

		[ModelProperty("ManageAllRoles", RetentionType.ModelOnly)]
		public bool ManageAllRoles
		{
			get { return _manageAllRoles.Value; }
			set { UndoManager.PropDo(this, "manage all roles", () => _manageAllRoles.Value = value); }
		}

		public IEnumerable<UserRole> ManageableRoles
		{
			get { return DbManageableRoleIds.Select(id => IdentifierUtil.ApplyResolve<UserRole>(id, this)); }
		}

		[ModelProperty("ManageableRoles", RetentionType.ModelOnly)]
		public UndoAwareList<UserRoleIdentifier> DbManageableRoleIds
		{
			get { return manageableRoleIds; }
		}

		[ModelProperty("ManageableRoles", RetentionType.RuntimeOnly)]
		public IList<UserRoleIdentifier> RuntimeManageableRoles
		{
			// With ManageAllRoles set, this builds a new list of the identifiers of all user roles
			// in the container and ignores the stored list. Otherwise it returns the stored
			// undo-aware list itself.
			get { return ManageAllRoles ? Container.UserRoles.Select(u => u.Identifier).ToList() : (IList<UserRoleIdentifier>)manageableRoleIds;  }
		}

		[ModelProperty("IsSystemAdministrator", RetentionType.RuntimeOnly)]
		protected bool IsSystemAdministrator
		{
			get { return moduleRoleIds.Contains(SystemModule.AdministratorModuleRoleId); }
		}

		[ModelProperty("ManageUsersWithoutRoles", RetentionType.ModelOnly)]
		public bool ManageUsersWithoutRoles
		{
			get { return _manageUsersWithoutRoles.Value; }
			set { UndoManager.PropDo(this, "manage users without roles", () => _manageUsersWithoutRoles.Value = value); }
		}

		[ModelProperty("ManageUsersWithoutRoles", RetentionType.RuntimeOnly)]
		protected bool RuntimeManageUsersWithoutRoles
		{
			// At runtime, ManageAllRoles also implies managing users that have no roles.
			get { return ManageAllRoles || ManageUsersWithoutRoles; }
		}

		public UserRoleIdentifier Identifier
		{
			// Built from Name alone on each call, so a rename changes the identifier that other
			// objects refer to.
			get { return new UserRoleIdentifier(Name); }
		}

		[ModelProperty("CheckSecurity", RetentionType.ModelAndClient)]
		public bool CheckSecurity
		{
			get { return _checkSecurity.Value; }
			set { UndoManager.PropDo(this, "check security", () => _checkSecurity.Value = value); }
		}

		public static NameConfig NameConfig
		{
			get { return nameConfig; }
		}

		public bool Rename(ActionMode mode, string newName)
		{
			// The old name is captured before renaming so that the second callback can restore it.
			string oldName = name;
			return Refactoring.Rename(mode, this, nameConfig, name, newName, Container.GetUserRoleNames(),
				() => { name = newName; }, () => { name = oldName; });
		}

		public IEnumerable<ModuleRoleIdentifier> ModuleRoleIds
		{
			get
			{ 
				// Evaluated anew on each enumeration. For example, a stored [A.R1] and one
				// external module with roles X.R1 and X.R2 give A.R1, X.R1, X.R2.
				return moduleRoleIds.Concat(GetProject().ExternalModules.SelectMany(m => m.ModuleSecurity.ModuleRoles.Select(mr => mr.Identifier)));
			}
		}

		internal void SetModuleRoleIds(IEnumerable<ModuleRoleIdentifier> newModuleRoleIds)
		{
			// Clear and AddRange run as one undo step, so undoing restores the whole previous
			// list. Duplicates are not filtered here.
			UndoManager.Do(this, "set module roles", () =>
			{
				moduleRoleIds.Clear();
				moduleRoleIds.AddRange(newModuleRoleIds);
			});
		}

		public void SetManageableRoleNames(IEnumerable<UserRoleIdentifier> newManageableRoleNames)
		{
			UndoManager.Do(this, "change manageable roles of role '" + Name + "'", () =>
			{
				manageableRoleIds.Clear();

				// Duplicates are skipped, so the input [a, b, a] is stored as [a, b].
				foreach (var userRole in newManageableRoleNames)
				{
					if (!manageableRoleIds.Contains(userRole))
						manageableRoleIds.Add(userRole);
				}
			});

		}

		public void CollectUsages(Usages usages)
		{
			// Under CheckNothing, only module role usages are marked as ignored in checks;
			// manageable-role usages are always checked.
			bool ignore = Container.SecurityLevel == SecurityLevel.CheckNothing;

			foreach (UserRoleIdentifier manageableRoleId in DbManageableRoleIds)
				usages.AddUsage(this, manageableRoleId, "Manageable roles");

			foreach (ModuleRoleIdentifier role in DbModuleRoleIds)
				usages.AddUsage(this, role, "Module roles").IgnoreInChecks(ignore);
		}

		internal void Check(Problems problems)
		{
			problems.CheckName(nameConfig, this, Name);

			if(Container.SecurityLevel != SecurityLevel.CheckNothing)
			{
				// Both rules use the merged ids, so external module roles count too. An empty set
				// fails both rules: Any is false and All is true.
				if (!ModuleRoleIds.Any(m => m.ParentId.Equals(SystemModule.ModuleId)))
					problems.AddError("User role should have at least one System module role.").At(this);

				if (ModuleRoleIds.All(m => m.ParentId.Equals(SystemModule.ModuleId)))
					problems.AddError("User role should have at least one module role from another module than System.").At(this);
			}
		}

		public bool HasAccessTo(ISecuredDocument secObj)
		{
			if (secObj == null)
				return false;

			// Returns true when any merged module role id of this role appears among the object's
			// allowed ids.
			HashSet<ModuleRoleIdentifier> objectRoles = secObj.AllowedRoleIds.Cast<ModuleRoleIdentifier>().ToSet();
			return ModuleRoleIds.Any(objectRoles.Contains);
		}

		Identifier IIdentifiable.Identifier
		{
			get { return Identifier; }
		}

		public static List<UserRoleIdentifier> ComputeAllowedUserRoles(IProject project, IEnumerable<ModuleRoleIdentifier> moduleRoleIds)
		{
			// A user role qualifies when any of its merged module role ids is in the given set, so
			// external module roles can make every role qualify.
			return project.Security.UserRoles
				.Where(ur => ur.ModuleRoleIds.Any(moduleRoleIds.Contains))
				.Select(userRole => userRole.Identifier)
				.ToList();
		}

		public override string GetHelpPageName()
		{
		    return "User+Role";
		}

		/// <summary>
		/// These add to or remove from the stored list directly, with no duplicate check.
		/// </summary>
		public void AddModuleRole(ModuleRole moduleRole)
		{
			DbModuleRoleIds.Add(moduleRole.Identifier);
		}

		public void AddModuleRole(ModuleRoleIdentifier moduleRoleId)
		{
			DbModuleRoleIds.Add(moduleRoleId);
		}

		public void RemoveModuleRole(ModuleRole moduleRole)
		{
			DbModuleRoleIds.Remove(moduleRole.Identifier);
		}
	}
}
