/*
 * Aggregate functions in the query syntax tree, with Count placed second.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Oql.Ast
{
	public enum AggregateFunction
	{
		Sum,
		Count,
		Average,
		Minimum,
		Maximum
	}
}
