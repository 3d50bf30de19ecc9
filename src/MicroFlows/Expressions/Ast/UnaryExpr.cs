/*
 * Represents arithmetic negation of a single operand. Its type is exactly the operand's type, and
 * CheckForErrors requires that operand to be Integer or Float before checking the operand itself.
 * The remaining traversals forward to the operand.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions.Ast
{
	/// <summary>
	/// An expression that represents a unary operation (-).
	/// </summary>
	public class UnaryExpr : Expr
	{
		private readonly Expr expr;

		internal UnaryExpr(Expr expr)
		{
			this.expr = expr;
		}

		internal override DataType GetDataType(IHasContext context)
		{
			// The type passes through unchanged, so a negated String still reports String here;
			// the mismatch is reported only by CheckForErrors.
			return expr.GetDataType(context);
		}

		internal override void PostProcess(MicroFlowExpressionContext context)
		{
			expr.PostProcess(context);
		}

		internal override void CollectIdentifiers(IHasContext context, List<Identifier> identifiers)
		{
			expr.CollectIdentifiers(context, identifiers);
		}

		internal override void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowReferences)
		{
			// The kind check on the operand runs before the operand's own checks, so this error is
			// listed first.
			CheckType(context, errors, expr, DataTypeKind.Integer, DataTypeKind.Float);

			expr.CheckForErrors(context, errors, allowReferences);
		}

		internal override void FixConstants(string sharedModuleName)
		{
			expr.FixConstants(sharedModuleName);
		}
	}
}
