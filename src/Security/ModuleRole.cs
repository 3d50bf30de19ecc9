/*
 * Defines a named role inside a module's security settings, with a description whose changes go
 * through the undo manager. Its identifier is rebuilt on each read from the owning module's
 * identifier and the current name, so the identifier follows the name. Check validates the name
 * against the strict name rules. Unless the project's security level is CheckNothing, it also
 * warns when no user role lists this role's identifier.
 */
using System.Diagnostics;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    [ModelClass("Security", "ModuleRole"), DebuggerDisplay("Module role {Name}")]
    [FocusObject]
    public class ModuleRole : DocumentObject<ModuleSecurity>, IIdentifiable, INamedObject, IHasContext
    {
        private static readonly NameConfig nameConfig = NameConfig.Strict;
        private string name;
        private readonly UndoAware<string> _description;

        public ModuleRole(ModuleSecurity container, string name, string documentation = "") : base(container)
        {
            this.name = name;
            _description = new UndoAware<string>(this, documentation);
        }

        [UsedImplicitly]
        private ModuleRole(ModuleSecurity container) : this(container, "", "") { }

        [ModelProperty("Name", RetentionType.Eager)]
        public string Name
        {
            get { return name; }
            private set { name = value; }
        }

        [ModelProperty("Description", RetentionType.Eager)]
        public string Description
        {
            get { return _description.Value; }
            // Wraps the assignment in PropDo so the description change is recorded by the undo
            // manager.
            set { UndoManager.PropDo(this, "description", () => { _description.Value = value; }); }
        }

        public ModuleRoleIdentifier Identifier
        {
            // Container is the ModuleSecurity, and its container is the module whose identifier is
            // used. A new identifier is built on each call, so a copy kept elsewhere does not
            // follow a later rename.
            get { return new ModuleRoleIdentifier(Container.Container.Identifier, Name); }
        }

        public static NameConfig NameConfig
        {
            get { return nameConfig; }
        }

        /// <summary>
        /// Assigns the name directly, outside the undo manager. User roles that list the identifier
        /// built from the old name no longer match this role.
        /// </summary>
        public void UnsafeRename(string newName)
        {
            name = newName;
        }
        
        Identifier IIdentifiable.Identifier
        {
            get { return Identifier; }
        }

        internal void Check(Problems problems)
        {
            problems.CheckName(nameConfig, this, Name);
            // If security is enabled, check that module roles are member of a user role
            if (GetProject().Security.SecurityLevel != SecurityLevel.CheckNothing)
            {
                // Membership is decided by identifier equality against each user role's
                // ModuleRoleIds.
                if (!GetProject().Security.UserRoles.Any(r => r.ModuleRoleIds.Contains(Identifier)))
                    problems.AddWarning("Module role is not part of any user role.").At(this);
            }
        }

        public override string GetHelpPageName()
        {
            return "Module+Role";
        }
    }
}
