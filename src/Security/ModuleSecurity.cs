/*
 * Owns a module's list of roles, stored through the protected DbModuleRoles and exposed as a
 * read-only view and as a name-sorted sequence. AddModuleRole appends a role and sets its
 * container within one undo step. DeleteModuleRole takes a role out of the list. Check reports
 * role names that repeat regardless of case, then runs each role's own check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Security
{
    [ModelClass("Security", "ModuleSecurity")]
    public class ModuleSecurity : ModuleDocument, IHasCheck
    {
        private readonly UndoAwareList<ModuleRole> moduleRoles;

        public ModuleSecurity(Module container) : base(container)
        {
            moduleRoles = new UndoAwareList<ModuleRole>(this);
        }

        [ModelProperty("ModuleRoles", RetentionType.Eager)]
        protected UndoAwareList<ModuleRole> DbModuleRoles
        {
            get { return moduleRoles; }
        }

        [Browsable(false)]
        public ReadOnlyList<ModuleRole> ModuleRoles
        {
            get { return moduleRoles.ReadOnly(); }
        }
        
        [Browsable(false)]
        public IEnumerable<ModuleRole> ModuleRolesSorted
        {
            // Sorted again on each enumeration, using default string comparison on the name.
            get { return moduleRoles.OrderBy(m => m.Name); }
        }

        [Browsable(false), UIContainer]
        public new Module Container
        {
            // Casts the storage container to Module; a container of another type throws
            // InvalidCastException.
            get { return (Module)base.StorageContainer; }
            set { base.StorageContainer = value; }
        }

        public void Check(Problems problems)
        {
            // Names are compared case-insensitively, so "Admin" and "admin" are reported as a
            // duplicate pair even though they are distinct strings.
            foreach (var duplicate in ModuleRoles.Duplicates(r => r.Name, StringComparer.InvariantCultureIgnoreCase))
                problems.AddError("Duplicate module role name '{0}'.", duplicate).At(this);
            foreach (var role in moduleRoles)
                role.Check(problems);
        }

        public void AddModuleRole(ModuleRole role)
        {
            UndoManager.Do(this, "add module role", () =>
            {
                moduleRoles.Add(role);
                // The container must be set because the role's Identifier reads the module through
                // Container.Container; doing it inside the same undo step lets undo reverse both
                // changes together.
                role.Container = this;
            });
        }

        public void DeleteModuleRole(ModuleRole role)
        {
            moduleRoles.Remove(role);
        }

        public override IModule GetModule()
        {
            return Container;
        }

        public override String GetHelpPageName()
        {
            return "Module+Security";
        }
    }
}
