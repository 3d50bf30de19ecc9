/*
 * Property grid for rules, reusing the shared microflow grid unchanged.
 */
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows
{
	internal class RuleGridSpec : MicroflowBaseGridSpec<Rule>
	{
		public RuleGridSpec(Rule document) : base(document)
		{
		}
	}
}
