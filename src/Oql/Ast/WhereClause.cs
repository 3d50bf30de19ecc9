/*
 * A where clause that forwards each analysis pass to its condition expression. Error checking also
 * requires the condition's type to be Boolean.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class WhereClause : OqlAstNode
	{
		private readonly Expr condition;

		internal WhereClause(Expr condition)
		{
			this.condition = condition;
		}

		internal Expr Condition
		{
			get { return this.condition; }
		}

		internal void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			condition.PostProcess(context, scope);
		}

		internal void CollectIdentifiers(List<Common.Identifier> identifiers)
		{
			condition.CollectIdentifiers(identifiers);
		}

		internal void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			// The type check runs before the condition's own checks. A condition that reports its
			// own error can therefore also be flagged as non-Boolean.
			if (condition.GetExprType(context).Kind != DataTypeKind.Boolean)
			{
				errors.AddError("The condition of a where clause must be of type Boolean.", condition.Range);
			}
			condition.CheckForErrors(context, errors);
		}

		internal void CollectReferredColumns(List<ColumnInfo> columns, Boolean inAggregate)
		{
			condition.CollectReferredColumns(columns, inAggregate);
		}
	}
}
