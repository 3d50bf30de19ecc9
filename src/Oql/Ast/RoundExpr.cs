/*
 * Rounding node over one numeric expression and a digit count. Its type is always Float, even for
 * an Integer argument. CheckForErrors accepts only the Integer or Float kinds and then recurses,
 * and the other passes forward to the argument.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.Oql.Ast
{
	public class RoundExpr : Expr
	{
		readonly Expr expr;

		int digits;

		internal RoundExpr(Expr expr, int digits)
		{
			this.expr = expr;
			this.digits = digits;
		}

		internal override DataType GetExprType(IHasContext context)
		{
			return DataType.Float;
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			expr.PostProcess(context, scope);
		}

		internal override void CollectIdentifiers(List<Common.Identifier> identifiers)
		{
			expr.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// This is a kind check, so Unknown and Empty argument types pass as well.
			CheckType(context, errors, expr, DataTypeKind.Integer, DataTypeKind.Float);
			expr.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			expr.CollectReferredColumns(columns, inAggregate);
		}
	}
}
