/*
 * Range boundary node over one variable, typed by applying ToSingle to the variable's type. It
 * accepts only date-time, float or integer range variables and forwards every other pass to the
 * variable.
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
	public class RangeExpr : Expr
	{
		bool isBegin;

		readonly VariableExpr expr;

		internal RangeExpr(IToken rangeFunctionToken, VariableExpr expr)
		{
			// The match is case-insensitive, so 'RANGEBEGIN' or 'rangeBegin' sets isBegin, and any
			// other function name such as 'rangeend' leaves it false.
			this.isBegin = rangeFunctionToken.Text.ToLowerInvariant() == "rangebegin";
			this.expr = expr;
		}

		internal override DataType GetExprType(IHasContext context)
		{
			return expr.GetExprType(context).ToSingle();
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
			CheckType(context, errors, expr, DataTypeKind.DateTimeRange, DataTypeKind.FloatRange, DataTypeKind.IntegerRange);
			expr.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			expr.CollectReferredColumns(columns, inAggregate);
		}
	}
}
