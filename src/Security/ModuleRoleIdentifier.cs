/*
 * Identifies a module role by its module's identifier plus the role's name. FromString parses
 * stored text with a module identifier as the parent part. GetObjectsInSameScope supplies a
 * module's roles as the objects that share this identifier's scope.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    [UINameAttribute("Module role")]
    public class ModuleRoleIdentifier : IdentifierWithParent<ModuleRoleIdentifier, ModuleRole, IModule>
    {
        public ModuleRoleIdentifier(ModuleIdentifier moduleId, string moduleRoleName) : base(moduleId, moduleRoleName) { }

        [FromStorage]
        public static new ModuleRoleIdentifier FromString(string text)
        {
            // The single ModuleIdentifier type describes the parent part expected in the stored
            // text.
            return FromString<ModuleRoleIdentifier>(text, new[] { typeof(ModuleIdentifier) });
        }

        protected override IEnumerable<ModuleRole> GetObjectsInSameScope(IModule parent)
        {
            return parent.ModuleSecurity.ModuleRoles;
        }
    }
}
