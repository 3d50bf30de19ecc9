/*
 * One SELECT list item: it wraps an expression and carries the Alias inherited from OqlObject. It
 * forwards every pass to the expression and defines its alias in a scope so that paths can refer
 * to it.
 */
using System.Collections.Generic;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class SelectColumn : OqlObject
	{
		private readonly Expr expr;

		internal SelectColumn(Expr expression)
		{
			this.expr = expression;
		}

		internal Expr Expression
		{
			get { return expr; }
		}

		internal DataType GetColumnType(IHasContext context)
		{
			return expr.GetExprType(context);
		}

		/// <summary>
		/// Alias wins; otherwise a one-token, non-asterisk column path gives its raw text, e.g.
		/// "Name" gives Name while "t.Name" or "COUNT(x)" without an alias give null.
		/// </summary>
		internal string GetColumnName()
		{
			if (Alias != null) {
				return Alias;
			} else if (this.expr is ColumnExpr) {
				ColumnExpr expr = (ColumnExpr) this.expr;
				if (expr.Path.Tokens.Count == 1 && !expr.Path.Asterisk) {
					return expr.Path.Tokens[0].Text;
				}
			}
			return null;
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			expr.PostProcess(context, scope);
		}

		internal void AddToScope(OqlScope oqlScope)
		{
			// An unaliased column is never defined, so no path can refer to it by name.
			if (Alias != null) {
				oqlScope.Define(Alias, this);
			}
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			expr.CollectIdentifiers(identifiers);
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			if (expr is ColumnExpr) {
				((ColumnExpr) expr).CheckForErrors(context, errors, true);
			} else {
				expr.CheckForErrors(context, errors);
			}
		}

		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			expr.CollectReferredColumns(columns, inAggregate);
		}
	}
}
