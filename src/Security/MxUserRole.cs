/*
 * Models a user role in project security: a name, a description, stored module role and manageable
 * role ids, and permission flags. Edits go through UndoManager or undo-aware fields so they can be
 * undone, and renames go through Refactoring.Rename. Development-only properties hold the stored
 * values, and runtime-only ones derive what the runtime gets: ManageAllRoles expands to every
 * role, and it also implies managing users without roles. The role's effective module roles are
 * its stored ids plus every module role of each external module, and access checks, validation and
 * allowed-role queries all use that combined list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Collections;
using Zenranix.Modeler.Utility.OldGrid;

namespace Zenranix.Modeler.Security
{
	[ModelClass("Security", "UserRole")]
	[DebuggerDisplay("User role {Name}")]
	[UIName("User role")]
	[FocusObject]
	public class MxUserRole : DocumentObject<ProjectSecurity>, IIdentifiable	
	{
		/// <summary>
		/// A fresh value is generated in the constructor for each new role.
		/// </summary>
		[ModelProperty("GUID", RetentionType.ModelOnly, IsIdentifier = true)]
		internal Guid Guid { get; set; }

	    private string name;
		[ModelProperty("Name", RetentionType.ModelOnly)]
		public string Name
		{
			get { return name; }
		    // Private, so renaming goes through Rename, which checks the new name and records an
		    // undo step.
		    private set { name = value; }
		}

		[GridEditorColumn("Name", 20, false)]
		public string GridName
		{
			get{ return Name;}
			// The input is trimmed before validation, so "  Admin " is checked as "Admin";
			// Rename's boolean result is discarded.
			set{ Rename(ActionMode.CheckAndDo, value.Trim()); }
		}

		private readonly UndoAware<string> _description;
		[ModelProperty("Description", RetentionType.ModelOnly)]
		[GridEditorColumn("Description", 40, false)]
		public string Description
		{
			get { return _description.Value; }
			// PropDo records the change with the label "description" so it can be undone.
			set { UndoManager.PropDo(this, "description", () => _description.Value = value); }
		}

		private readonly UndoAwareList<ModuleRoleIdentifier> moduleRoleIds;
		[ModelProperty("ModuleRoles", RetentionType.DevelopmentOnly)]
		public UndoAwareList<ModuleRoleIdentifier> DbModuleRoleIds
		{
			get { return moduleRoleIds; }
		}

		private readonly UndoAware<bool> _manageAllRoles;
		[ModelProperty("ManageAllRoles", RetentionType.DevelopmentOnly)]
		public bool ManageAllRoles
		{
			get { return _manageAllRoles.Value; }
			set { UndoManager.PropDo(this, "manage all roles", () => _manageAllRoles.Value = value); }
		}

	    public IEnumerable<MxUserRole> ManageableRoles
	    {
	        // Each stored identifier is resolved against this role every time the sequence is
	        // enumerated.
	        get { return DbManageableRoleIds.Select(id => id.ApplyResolve(this)); }
	    }

	    private readonly UndoAwareList<UserRoleIdentifier> manageableRoleIds;
		[ModelProperty("ManageableRoles", RetentionType.DevelopmentOnly)]
		public UndoAwareList<UserRoleIdentifier> DbManageableRoleIds
		{
			get { return manageableRoleIds; }
		}

		[ModelProperty("ManageableRoles", RetentionType.RuntimeOnly)]
		public IList<UserRoleIdentifier> RuntimeManageableRoles
		{
			get
			{
			    // With ManageAllRoles set, this yields a new list of every role's identifier in
			    // the container, including this role's own; otherwise it returns the stored list
			    // itself.
			    return ManageAllRoles
			               ? Container.UserRoles.Select(u => u.Identifier).ToList()
			               : manageableRoleIds;
			}
		}

		[ModelProperty("IsSystemAdministrator", RetentionType.RuntimeOnly)]
		protected bool IsSystemAdministrator
		{
			// Checks the resolved module roles, which include external module roles, for the
			// System module's administrator role.
			get { return ModuleRoles.Contains(SystemModule.GetAdministratorModuleRole(this)); }
		}
		
		private readonly UndoAware<bool> _manageUsersWithoutRoles;
		[ModelProperty("ManageUsersWithoutRoles", RetentionType.DevelopmentOnly)]
		public bool ManageUsersWithoutRoles
		{
			get { return _manageUsersWithoutRoles.Value; }
			set { UndoManager.PropDo(this, "manage users without roles", () => _manageUsersWithoutRoles.Value = value); }
		}

		[ModelProperty("ManageUsersWithoutRoles", RetentionType.RuntimeOnly)]
		protected bool RuntimeManageUsersWithoutRoles
		{
			// Example: ManageAllRoles true with ManageUsersWithoutRoles false still yields true at
			// runtime.
			get { return ManageAllRoles || ManageUsersWithoutRoles; }
		}

        public UserRoleIdentifier Identifier
        {
            // Built from the current Name on every access, so it reflects renames.
            get { return new UserRoleIdentifier(Name); }
        }

		private readonly UndoAware<bool> _checkSecurity;
		[ModelProperty("CheckSecurity", RetentionType.ModelOnly)]
		public bool CheckSecurity
		{
			get { return _checkSecurity.Value; }
			set { UndoManager.PropDo(this, "check security", () => _checkSecurity.Value = value); }
		}

	    /// <summary>
	    /// New roles start with a fresh Guid, an empty description, no module or manageable roles,
	    /// both manage flags off, and CheckSecurity on.
	    /// </summary>
	    public MxUserRole(ProjectSecurity container, string name)
			:base(container)
		{			
			Guid = Guid.NewGuid();
			this.name = name;
			_description = new UndoAware<string>(this, "");
			moduleRoleIds = new UndoAwareList<ModuleRoleIdentifier>(this);
			_manageAllRoles = new UndoAware<bool>(this, false);
			manageableRoleIds = new UndoAwareList<UserRoleIdentifier>(this);
			_manageUsersWithoutRoles = new UndoAware<bool>(this, false);
			_checkSecurity = new UndoAware<bool>(this, true);
        }

		[UsedImplicitly]
		private MxUserRole(ProjectSecurity container) : this(container, "")
		{
		}

		/// <summary>
		/// Reserved words are allowed and names are capped at 255 characters; Rename and Check
		/// share this config.
		/// </summary>
		private static readonly NameConfig nameConfig = new NameConfig {AllowReservedWords = true, MaxLength=255};

		public static NameConfig NameConfig
		{
			get{ return nameConfig; }
		}

		public bool Rename(ActionMode mode, string newName)
		{
			// The old name is captured for the restore action, and the other role names are passed
			// to Refactoring for its checks.
			var oldName = name;
		    return Refactoring.Rename(mode, this, nameConfig, name, newName,
		        Container.GetUserRoleNames(),
		        () => name = newName,
		        () => name = oldName);
		}
	    
        private IEnumerable<ModuleRoleIdentifier> ModuleRoleIds
        {
            // Every external module's roles are appended to the stored ids and re-evaluated on
            // each enumeration, so they count for every role without being stored.
            get { return moduleRoleIds.Concat(GetProject().ExternalModules.SelectMany(m => m.ModuleSecurity.ModuleRoles.Select(mr => mr.Identifier))); }
        }

        internal void SetModuleRoleIds(IEnumerable<ModuleRoleIdentifier> newModuleRoleIds)
        {
            // Clear and AddRange form one undo step; unlike SetManageableRoleNames, duplicates are
            // kept.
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
                // Duplicates are dropped, for example A, B, A is stored as A, B.
                foreach (var manageableRoleName in newManageableRoleNames)
                    if (!manageableRoleIds.Contains(manageableRoleName))
                        manageableRoleIds.Add(manageableRoleName);
            });
        }

		public void CollectUsages(Usages usages)
		{
			// Under CheckNothing, module role usages are ignored in checks, while manageable role
			// usages always count.
			bool inactiveProblems = Container.SecurityLevel == SecurityLevel.CheckNothing;
            foreach (var manageableRole in DbManageableRoleIds)
                usages.AddUsage(this, manageableRole, "Manageable roles");
            foreach (var moduleRole in DbModuleRoleIds)
                usages.AddUsage(this, moduleRole, "Module roles").IgnoreInChecks(inactiveProblems);
		}

		internal void Check(Problems problems)
		{
			problems.CheckName(nameConfig, this, Name);
			
			// With security disabled, only the name is checked.
			if (Container.SecurityLevel != SecurityLevel.SecurityDisabled)
			{
				if(!(ModuleRoles.Any(m=>m.GetModule().Equals(SystemModule.GetModule(this)))))
					problems.AddError("User role should have at least one System module role.").At(this);
				// All is true for an empty sequence, so a role with no module roles gets both
				// errors; roles from external modules satisfy this check.
				if((ModuleRoles.All(m=>m.GetModule().Equals(SystemModule.GetModule(this)))))
					problems.AddError("User role should have at least one module role from another module than System.").At(this);
			}
		}

		public bool HasAccessTo(ISecuredDocument secObj)
		{
		    if (secObj == null)
		        return false;

		    // Returns false when the document allows no roles; otherwise access holds if any
		    // effective module role id, stored or external, is allowed.
		    var allowedModuleRoleIds = secObj.AllowedRoleIds.Cast<Identifier<ModuleRole>>().ToSet();
            return ModuleRoleIds.Any(allowedModuleRoleIds.Contains);
		}

	    #region IIdentifiable Members

        /// <summary>
        /// Exposes the typed UserRoleIdentifier through the interface.
        /// </summary>
        Identifier IIdentifiable.Identifier
		{
			get { return Identifier; }
		}

	    #endregion

        public static List<UserRoleIdentifier> ComputeAllowedUserRoles(IProject project, IEnumerable<ModuleRoleIdentifier> moduleRoleIds)
        {
            // A role matches if it shares at least one effective module role id; because external
            // module roles count for every role, passing one of them matches all roles.
            return project.Security.UserRoles.Where(userRole => userRole.ModuleRoleIds.Intersect(moduleRoleIds).Any()).Select(userRole => userRole.Identifier).ToList();
        }

		public IEnumerable<ModuleRole> ModuleRoles
		{
			// Resolves each id against this role, external module roles included.
			get { return ModuleRoleIds.Select(id=>id.Resolve(this)); }
		}

		public override string GetHelpPageName()
		{
			return "User+Role";
		}
		
        /// <summary>
        /// Adds the identifier directly to the undo-aware list without checking for duplicates.
        /// </summary>
        public void AddModuleRole(ModuleRole moduleRole)
        {
            DbModuleRoleIds.Add(moduleRole.Identifier);
        }

        public void AddModuleRole(ModuleRoleIdentifier moduleRoleId)
        {
            DbModuleRoleIds.Add(moduleRoleId);
        }

        /// <summary>
        /// Removes only a stored identifier; an external module's role still shows up through
        /// ModuleRoleIds.
        /// </summary>
        public void RemoveModuleRole(ModuleRole moduleRole)
        {
            DbModuleRoleIds.Remove(moduleRole.Identifier);
        }
    }
}
