/*
 * A binary list operation registered under the Intersect model name; its result takes the first
 * list's type.
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
		[ModelClass("Microflows", "Intersect")]
		internal class Intersect : BinaryListOperation
		{
			public Intersect(ListOperationsAction container)
				: base(container)
			{
			}
		}
}
