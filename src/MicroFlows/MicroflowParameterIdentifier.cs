/*
 * Identifies a microflow parameter by its parent microflow identifier and its parameter name, and
 * looks it up among that microflow's parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
	[UINameAttribute("Microflow parameter")]
	public class MicroflowParameterIdentifier :
		IdentifierWithParent<MicroflowParameterIdentifier, IMicroflowParameter, IMicroflow>
	{
		public MicroflowParameterIdentifier(MicroflowIdentifier microflowIdentifier, string parameterName)
			: base(microflowIdentifier, parameterName) {
		}

		protected override IEnumerable<IMicroflowParameter> GetObjectsInSameScope(IMicroflow parent) {
			return parent.GetParameters();
		}

		[FromStorage]
		public static new MicroflowParameterIdentifier FromString(string text) {
			// Text without a dot, such as "Amount", gets two leading parts and becomes
			// "Convert!.Me!.Amount". That gives it a part for each of the module and microflow
			// identifier types passed to the generic parser, just as qualified text has.
			var textParts = text.Split('.').ToList();
			if (textParts.Count == 1)
			{
				textParts.Insert(0, "Convert!");
				textParts.Insert(1, "Me!");
				text = textParts.Separated(".");
			}
			return Identifier.FromString<MicroflowParameterIdentifier>(text, typeof(ModuleIdentifier), typeof(MicroflowIdentifier));
		}
	}
}
