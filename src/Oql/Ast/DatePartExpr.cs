/*
 * Date part node over one expression, always typed Integer. Post-processing and the collection
 * passes go straight to the inner expression, while error checking first requires it to be usable
 * as DateTime and then recurses.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.Oql.Ast
{
	public class DatePartExpr : Expr
	{
		DatePartType type;

		readonly Expr expr;

		internal DatePartExpr(DatePartType type, Expr expr)
		{
			this.type = type;
			this.expr = expr;
		}

		internal override DataType GetExprType(IHasContext context)
		{
			return DataType.Integer;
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
			// This overload relies on CanBeUsedAs(DateTime), and the argument's own errors follow
			// this one.
			CheckType(context, errors, expr, DataType.DateTime);
			expr.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			expr.CollectReferredColumns(columns, inAggregate);
		}
	}
}
