/*
 * A binary list operation registered under the Union model name; its result takes the first list's
 * type.
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
	[ModelClass("Microflows", "Union")]
	internal class Union : BinaryListOperation
	{	public Union(ListOperationsAction container)
			: base(container)
		{
		}
	}
}
