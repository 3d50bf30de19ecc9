/*
 * A binary list operation registered under the Subtract model name; its result takes the first
 * list's type.
 */
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
	[ModelClass("Microflows", "Subtract")]
	internal class Subtract : BinaryListOperation
	{
		public Subtract(ListOperationsAction container)
			: base(container)
		{
		}
	}
}
