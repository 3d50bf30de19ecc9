/*
 * Identifies a microflow by its module and its name, passing both to the generic named-document
 * identifier base.
 */
using System.Xml.Serialization;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	[UINameAttribute("Microflow")]
	public class MicroflowIdentifier : NamedDocumentIdentifier<MicroflowIdentifier, IMicroflow>
	{
		public MicroflowIdentifier(ModuleIdentifier moduleIdentifier, string microFlowName)
			: base(moduleIdentifier, microFlowName) {}
	}
}
