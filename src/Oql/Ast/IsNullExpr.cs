/*
 * Null test on a single value; all behaviour, including the Boolean type and the Not flag, comes
 * from PredicateExpr.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class IsNullExpr : PredicateExpr
	{
		internal IsNullExpr(Expr value)
			: base(value)
		{
		}
	}
}
