/*
 * Represents an infix operator with a left and a right operand. The operator text is upper-cased
 * once in the constructor, and both GetExprType and CheckForErrors switch on that text.
 * Comparisons and logical operators yield Boolean. '+' also accepts strings, while the other
 * arithmetic operators need numbers. Post-processing, identifier collection and column collection
 * visit the left operand before the right one.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public class BinaryExpr : Expr
  {
    static readonly string[] allowedOps = new[] {"OR", "AND", "=", "!=", ">", "<", ">=", "<=", "+", "-", "*", ":", "%", "^"};
    readonly string op;
    readonly Expr lhs;
    readonly Expr rhs;

    internal BinaryExpr(string op, Expr lhs, Expr rhs)
    {
      // Upper-casing lets 'and' or 'Or' written in the query match the "AND" and "OR" cases;
      // symbol operators are unaffected.
      op = op.ToUpperInvariant();
      this.op = op;
      this.lhs = lhs;
      this.rhs = rhs;
    }

    internal string Op
    {
      get { return op; }
    }

    internal Expr Lhs
    {
      get { return lhs; }
    }

    internal Expr Rhs
    {
      get { return rhs; }
    }

    internal override DataType GetExprType(IHasContext context)
    {
      var lhsType = lhs.GetExprType(context);
      var rhsType = rhs.GetExprType(context);
      switch (op)
      {
        case "OR":
        case "AND":
        case "=":
        case "!=":
        case ">":
        case "<":
        case ">=":
        case "<=":
          return DataType.Boolean;
        // '+' gives String if either side is a String, else Float if either side is Float, else
        // the left type. Example: Integer + String is String, Integer + Float is Float, Integer +
        // Integer is Integer.
        case "+":
          if (lhsType.Kind == DataTypeKind.String || rhsType.Kind == DataTypeKind.String)
            return DataType.String;
          if (lhsType.Kind == DataTypeKind.Float || rhsType.Kind == DataTypeKind.Float)
            return DataType.Float;
          return lhsType;
        case "-":
        case "*":
        case ":":
        case "%":
        case "^":
          // Same numeric widening as '+', without the String case.
          if (lhsType.Kind == DataTypeKind.Float || rhsType.Kind == DataTypeKind.Float)
            return DataType.Float;
          return lhsType;
        default:
          // An unknown operator throws here, whereas CheckForErrors only raises a debug assertion
          // for it.
          throw new System.InvalidOperationException("Invalid operator '" + op + "'.");
      }
    }

    internal override void PostProcess(OqlQueryContext context, OqlScope scope)
    {
      lhs.PostProcess(context, scope);
      rhs.PostProcess(context, scope);
    }

    internal override void CollectIdentifiers(List<Identifier> identifiers)
    {
      lhs.CollectIdentifiers(identifiers);
      rhs.CollectIdentifiers(identifiers);
    }

    /// <summary>
    /// The operator-level type checks run first, then both operands are checked recursively. A bad
    /// operand can therefore add errors both here and in its own check.
    /// </summary>
    internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
    {
      switch (op)
      {
        case "OR":
        case "AND":
          CheckType(context, errors, lhs, DataTypeKind.Boolean);
          CheckType(context, errors, rhs, DataTypeKind.Boolean);
          break;
        case "=":
        case "!=":
          // When the right side is a string literal compared with a Boolean or enumeration, the
          // literal is validated instead. The general compatibility check is then skipped.
          if (!CheckBoolOrEnum(context, errors))
            CheckCompatibleTypes(context, errors, lhs, rhs, Range);
          break;
        case ">":
        case "<":
        case ">=":
        case "<=":
          // Ordering comparisons accept strings and dates as well as numbers, and both sides must
          // also be compatible with each other.
          CheckType(context, errors, lhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String, DataTypeKind.DateTime);
          CheckType(context, errors, rhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String, DataTypeKind.DateTime);
          CheckCompatibleTypes(context, errors, lhs, rhs, Range);
          break;
        case "+":
          CheckType(context, errors, lhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String);
          CheckType(context, errors, rhs, DataTypeKind.Integer, DataTypeKind.Float, DataTypeKind.String);
          break;
        case "-":
        case "*":
        case ":":
        case "%":
        case "^":
          CheckType(context, errors, lhs, DataTypeKind.Integer, DataTypeKind.Float);
          CheckType(context, errors, rhs, DataTypeKind.Integer, DataTypeKind.Float);
          break;
        default:
          // Debug.Fail only has an effect in debug builds. Otherwise the operands are still
          // checked below.
          Debug.Fail("Unknown operator " + op);
          break;
      }
      lhs.CheckForErrors(context, errors);
      rhs.CheckForErrors(context, errors);
    }

    /// <summary>
    /// Returns true when the special literal case applied, even if it added an error, so the caller
    /// knows to skip CheckCompatibleTypes. The literal must be on the right side. Example: flag =
    /// 'TRUE' passes because the test ignores case, while flag = 'yes' adds an error.
    /// </summary>
    bool CheckBoolOrEnum(IHasContext context, ErrorCollection errors)
    {
      var lhsType = lhs.GetExprType(context);
      var rhsType = rhs.GetExprType(context);
      if (rhs is LiteralExpr && rhsType.Kind == DataTypeKind.String)
      {
        string literal = ((LiteralExpr)rhs).GetText();
        if (lhsType.IsBoolean)
        {
          if (literal.ToLowerInvariant() != "true" && literal.ToLowerInvariant() != "false")
            errors.AddError(string.Format("'{0}' is not a valid Boolean value.", literal), Range);
          return true;
        }
        if (lhsType.IsEnumeration)
        {
          var enumeration = IdentifierUtil.Resolve<Enumerations.Enumeration>(lhsType.EnumerationId, context);
          // If the enumeration cannot be resolved, no value error is added here, but the general
          // compatibility check is still skipped.
          if (enumeration != null && enumeration.FindValue(literal) == null)
            errors.AddError(string.Format("'{0}' is not a valid enumeration value for {1}.", literal, lhsType), Range);
          return true;
        }
      }
      return false;
    }

    internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
    {
      lhs.CollectReferredColumns(columns, inAggregate);
      rhs.CollectReferredColumns(columns, inAggregate);
    }
  }
}
