/*
 * Module security plugin exported through MEF that adds the "Microflow access" tab. The tab
 * appears at every security level except CheckNothing and lists the module's microflows.
 * IsConfigured is true when each microflow in publicIds allows at least one user role. A module
 * with no such microflows counts as configured, because All over an empty sequence is true.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Security;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
	[Export(typeof(IModuleSecurityPlugin))]
	internal class MicroflowAccessPlugin : IModuleSecurityPlugin
	{
		public string Name
		{
			get { return "Microflow access"; }
		}

		public float Weight
		{
			// Sort key for the registry, which orders plugins by ascending weight.
			get { return 1; }
		}

		public bool Show(IModule module, SecurityLevel securityLevel)
		{
			return securityLevel != SecurityLevel.CheckNothing;
		}

		public IModuleSecurityFormTabPage CreateTabPage(ModuleSecurity moduleSecurity, ModuleRolesFormPart moduleRolesFormPart)
		{
			var module = moduleSecurity.Container;
			var microflows = module.GetDocuments().OfType<Microflow>();
			return new MicroflowAccessFormPart(moduleSecurity, microflows, moduleRolesFormPart);
		}

		public bool IsConfigured(IModule module, HashSet<IIdentifier> publicIds)
		{
			var publics = module.GetDocuments<Microflow>(false).Where(m => publicIds.Contains(m.Identifier));
			return publics.All(m => m.AllowedUserRoleIds.Any());
		}
	}
}
