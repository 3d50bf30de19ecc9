/*
 * Security plugin that offers an entity access tab at the CheckEverything security level, whatever
 * the module contains.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Security;

namespace Zenranix.Modeler.Security
{
    [Export(typeof(IModuleSecurityPlugin))]
    internal class EntityAccessPlugin : IModuleSecurityPlugin
    {
        public string Name
        {
            get { return "Entity access"; }
        }

        public float Weight
        {
            get { return 2f; }
        }

        public bool Show(IModule module, SecurityLevel securityLevel)
        {
            return securityLevel == SecurityLevel.CheckEverything;
        }

        public IModuleSecurityFormTabPage CreateTabPage(ModuleSecurity moduleSecurity, ModuleRolesFormPart moduleRolesFormPart)
        {
            return new EntityAccessFormPart(moduleSecurity);
        }

        public bool IsConfigured(IModule module, System.Collections.Generic.HashSet<Common.IIdentifier> publicIds)
        {
            // Configured when every entity in the domain model has at least one access rule; a
            // domain model with no entities counts as configured.
            return module.DomainModel.Entities.All(entity => entity.AccessRules.Count > 0);
        }
    }
}
