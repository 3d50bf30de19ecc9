/*
 * Wraps the HAVING condition and hands each pass to it, adding one rule of its own: the condition
 * must have type Boolean.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class HavingClause : OqlAstNode
	{
		private readonly Expr condition;

		internal HavingClause(Expr condition)
		{
			this.condition = condition;
		}

		internal Expr Condition
		{
			get { return condition; }
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			condition.PostProcess(context, scope);
		}

		internal void CollectIdentifiers(List<Identifier> identifiers)
		{
			condition.CollectIdentifiers(identifiers);
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// The type error does not stop the check, so a non-Boolean condition can report this
			// error as well as the condition's own errors.
			if (condition.GetExprType(context).Kind != DataTypeKind.Boolean)
			{
				errors.AddError("The condition of a having clause must be of type Boolean.", condition.Range);
			}
			condition.CheckForErrors(context, errors);
		}

		internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			condition.CollectReferredColumns(columns, inAggregate);
		}
	}
}
