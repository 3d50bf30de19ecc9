/*
 * Base for predicates that test one value, such as null tests, pattern matches and set membership.
 * Every pass is applied to the tested value, and subclasses call these first and then handle their
 * own operands. The result type is always Boolean.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public abstract class PredicateExpr : Expr
	{
		private readonly Expr value;
		/// <summary>
		/// Only stored here; negation does not change the Boolean result type.
		/// </summary>
		private bool not;

		internal PredicateExpr(Expr value)
		{
			this.value = value;
			not = false;
		}

		internal Expr Value
		{
			get { return value; }
		}

		internal bool Not
		{
			get { return not; }
			set { not = value; }
		}

		/// <summary>
		/// The type is Boolean whatever the tested value's type is, so type checks on the value are
		/// left to the subclasses.
		/// </summary>
		internal override DataType GetExprType(IHasContext context)
		{
			return DataType.Boolean;
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			value.PostProcess(context, scope);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			value.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			value.CheckForErrors(context, errors);
		}

		internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
		{
			value.CollectReferredColumns(columns, inAggregate);
		}
	}
}
