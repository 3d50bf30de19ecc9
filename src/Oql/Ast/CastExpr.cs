/*
 * Represents CAST(expression AS type). Its result type depends only on the target AttributeType.
 * Post-processing, identifier collection and column collection pass straight to the inner
 * expression. Error checking only asks that the source be primitive when its type is known.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public class CastExpr : Expr
  {
    private readonly Expr expression;
    private readonly AttributeType asDataType;

    internal CastExpr(Expr expression, AttributeType asDataType)
    {
      this.expression = expression;
      this.asDataType = asDataType;
    }

    internal Expr Expression
    {
      get { return expression; }
    }

    internal AttributeType AsDataType
    {
      get { return asDataType; }
    }

    internal override DataType GetExprType(IHasContext context)
    {
      // Long has no separate kind here, so it is reported as Integer, the same as Integer.
      switch (asDataType)
      {
        case AttributeType.Boolean:
          return DataType.Boolean;
        case AttributeType.Integer:
        case AttributeType.Long:
          return DataType.Integer;
        case AttributeType.Float:
          return DataType.Float;
        case AttributeType.String:
          return DataType.String;
        case AttributeType.DateTime:
          return DataType.DateTime;
        default:
          // Any AttributeType not listed above, for example an enumeration or object type, makes
          // type inference throw.
          throw new InvalidOperationException("Invalid cast data type '" + asDataType + "'.");
      }
    }

    internal override void PostProcess(OqlQueryContext context, OqlScope scope)
    {
      expression.PostProcess(context, scope);
    }

    internal override void CollectIdentifiers(List<Identifier> identifiers)
    {
      expression.CollectIdentifiers(identifiers);
    }

    internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
    {
      var s = expression.GetExprType(context);
      // An unknown source type is not reported here, so only a resolved, non-primitive type adds
      // this error.
      if (s.IsKnown && !s.IsPrimitive)
        errors.AddError("CAST expression must be of a primitive type.", expression.Range);
      expression.CheckForErrors(context, errors);
    }

    internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
    {
      expression.CollectReferredColumns(columns, inAggregate);
    }
  }
}
