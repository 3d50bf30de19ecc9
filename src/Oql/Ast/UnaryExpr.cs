/*
 * A prefix operator applied to one operand; the expression's type is the operand's type unchanged.
 */
using System;
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class UnaryExpr : Expr
	{
		private readonly string op;
		private readonly Expr expr;

		internal UnaryExpr(string op, Expr expression)
		{
			this.op = op;
			this.expr = expression;
		}

		internal string Op
		{
			get { return op; }
		}

		internal Expr Expr
		{
			get { return expr; }
		}

		internal override DataType GetExprType(IHasContext context)
		{
			return expr.GetExprType(context);
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			expr.PostProcess(context, scope);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			expr.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// "+" and "-" require an Integer or Float operand and "NOT" a Boolean one; any other
			// operator string gets no type check. The operand's own errors are checked in every
			// case.
			switch (op) {
				case "+":
				case "-":
					Expr.CheckType(context, errors, expr, DataTypeKind.Integer, DataTypeKind.Float);
					break;
				case "NOT":
					Expr.CheckType(context, errors, expr, DataTypeKind.Boolean);
					break;
			}
			expr.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			expr.CollectReferredColumns(columns, inAggregate);
		}
	}
}
