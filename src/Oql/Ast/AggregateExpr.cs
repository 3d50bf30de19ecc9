/*
 * Represents an aggregate function applied to one inner expression. Post-processing and identifier
 * collection are passed straight to the inner expression. Column collection also passes through,
 * but every column is marked as inside an aggregate whatever flag the caller gave. COUNT always
 * yields Integer; the other functions take the inner expression's type.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public class AggregateExpr : Expr
  {
    readonly AggregateFunction aggregateFunction;
    readonly Expr expr;

    internal AggregateExpr(AggregateFunction aggregateFunction, Expr expr)
    {
      this.aggregateFunction = aggregateFunction;
      this.expr = expr;
    }

    internal override DataType GetExprType(IHasContext context)
    {
      // Examples: COUNT over a String column is Integer, SUM over a Float column is Float, and
      // AVERAGE over an Integer column is reported as Integer.
      return aggregateFunction == AggregateFunction.Count ? DataType.Integer : expr.GetExprType(context);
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
      // SUM and AVERAGE need a numeric operand. The '*' check below applies to every function, not
      // only these two.
      if (aggregateFunction == AggregateFunction.Sum || aggregateFunction == AggregateFunction.Average)
        CheckType(context, errors, expr, DataTypeKind.Integer, DataTypeKind.Float);
      // Only COUNT over a path ending in '*' may use the asterisk. In every other case
      // ColumnExpr's normal check rejects a trailing '*'.
      if (aggregateFunction == AggregateFunction.Count && expr is ColumnExpr && ((ColumnExpr)expr).Path.Path is AllColumnsStep)
        ((ColumnExpr)expr).CheckForErrors(context, errors, true);
      else
        expr.CheckForErrors(context, errors);
    }

    internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
    {
      // Passes true instead of the caller's flag, so nested columns are recorded as aggregated.
      expr.CollectReferredColumns(columns, true);
    }
  }
}
