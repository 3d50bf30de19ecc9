/*
 * Represents a one-argument function call in an OQL query syntax tree. The name is lower-cased at
 * construction, so LENGTH and length pass the same checks. The only function recognised is length,
 * which is typed as Integer and requires a String argument; any other name gets Unknown type and
 * is reported as an error. Post-processing, identifier collection and column collection pass
 * straight to the argument.
 */
namespace Zenranix.Modeler.Oql.Ast
{
    using System.Collections.Generic;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Utility.TextEditor;

    public class FunctionCallExpr : Expr
    {
        private readonly string functionName;
        private readonly Expr expr;

        public FunctionCallExpr(string functionName, Expr expr)
        {
            this.functionName = functionName.ToLowerInvariant();
            this.expr = expr;
        }

        internal override DataType GetExprType(IHasContext context)
        {
            if (functionName == "length")
            {
                return DataType.Integer;
            }
            return DataType.Unknown;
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
            if (functionName == "length")
            {
                // The type error for a non-string argument and any errors inside the argument are
                // added to the same collection.
                CheckType(context, errors, expr, DataType.String);
                expr.CheckForErrors(context, errors);
            }
            else
            {
                // The argument is not checked for an unknown function, so this node reports only
                // the one error.
                errors.AddError("Unknown function '" + functionName + "'.", Range);
            }
        }

        internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
        {
            expr.CollectReferredColumns(columns, inAggregate);
        }
    }
}
