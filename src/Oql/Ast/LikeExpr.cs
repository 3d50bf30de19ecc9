/*
 * Pattern-match predicate made of the tested value and a pattern expression. The pattern is set
 * after construction and is used without null checks, so it must be set before any pass runs.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
	public class LikeExpr : PredicateExpr
	{
		private Expr pattern;

		internal LikeExpr(Expr value)
			: base(value)
		{
			pattern = null;
		}

		internal Expr Pattern
		{
			get { return pattern; }
			set { pattern = value; }
		}

		internal override void PostProcess(OqlQueryContext context, OqlScope scope)
		{
			base.PostProcess(context, scope);
			pattern.PostProcess(context, scope);
		}

		internal override void CollectIdentifiers(List<Identifier> identifiers)
		{
			base.CollectIdentifiers(identifiers);
			pattern.CollectIdentifiers(identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
		{
			base.CheckForErrors(context, errors);
			// The pattern must be a String; a type error is recorded, and the pattern's own errors
			// are still checked afterwards.
			if (!CheckType(context, pattern, new DataTypeKind[] { DataTypeKind.String })) {
				errors.AddError("The pattern of a like expression must be of type String.", pattern.Range);
            }
            pattern.CheckForErrors(context, errors);
		}
	}
}
