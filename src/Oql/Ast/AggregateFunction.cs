using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Oql.Ast.Visitors;
using Zenranix.Modeler.Oql.ModelValidation;

namespace Zenranix.Modeler.Oql.Ast
{
	/// <summary>
	/// The order differs from AggregateFunctionEnum; map the two by name.
	/// </summary>
	public enum AggregateFunction
	{
		Sum,
		Count,
		Average,
		Minimum,
		Maximum
	}
}
