/*
 * Access tab for microflows. It passes "Microflow" as the type name and false for usedImplicitly,
 * so the yellow highlighting and its note apply.
 */
using System.Collections.Generic;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Security;

namespace Zenranix.Modeler.MicroFlows.Security
{
	internal class MicroflowAccessFormPart : AccessFormPart
	{
		public MicroflowAccessFormPart(ModuleSecurity document, IEnumerable<ISecuredDocument> documents, ModuleRolesFormPart moduleRolesFormPart) :
			base(document, documents, "Microflow", false, moduleRolesFormPart)
		{
		}
	}
}
