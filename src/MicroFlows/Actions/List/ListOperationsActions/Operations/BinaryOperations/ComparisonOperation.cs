/*
 * Comparison operations test the first list against a second list or object and always produce a
 * Boolean; Contains and Equals add nothing beyond their own model class names.
 */
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
	[ModelClass("Microflows", "ComparisonOperation")]
	internal class ComparisonOperation : BinaryOperation
	{
		protected ComparisonOperation(ListOperationsAction container)
			: base(container)
		{
		}
		public override DataType ResultDataType 
		{
			get{ return DataType.Boolean; }
		}
	}
	
	[ModelClass("Microflows", "Contains")]
	internal class Contains : ComparisonOperation
	{
		public Contains(ListOperationsAction container)
			: base(container)
		{
		}
	}

	[ModelClass("Microflows", "Equals")]
	internal class Equals : ComparisonOperation
	{
		public Equals(ListOperationsAction container)
			: base(container)
		{
		}
	}
}
