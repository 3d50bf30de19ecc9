/*
 * A named, weighted module security plugin. Show decides whether it applies for a given module and
 * SecurityLevel, and CreateTabPage builds its tab page. IsConfigured tests a module against a set
 * of public identifiers.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Security;

namespace Zenranix.Modeler.Security
{
    public interface IModuleSecurityPlugin
    {
        string Name { get; }

        float Weight { get; }

        bool Show(IModule module, SecurityLevel securityLevel);

        IModuleSecurityFormTabPage CreateTabPage(ModuleSecurity moduleSecurity, ModuleRolesFormPart moduleRolesFormPart);

        bool IsConfigured(IModule module, HashSet<IIdentifier> publicIds);
    }
}
