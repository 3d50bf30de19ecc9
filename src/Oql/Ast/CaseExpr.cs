/*
 * Represents a CASE expression: an optional switch expression, WHEN/THEN pairs added through
 * AddWhen, and an optional ELSE. The result type comes from the first THEN, widened to Float when
 * the first is Integer and any THEN is Float. Without a switch expression each WHEN is checked as
 * Boolean; with one, each WHEN must match the switch type. GetExprType and CheckForErrors both
 * read whens[0], so at least one WHEN must be added before either runs.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public class CaseExpr : Expr
  {
    private Expr switchExpr;
    private readonly List<WhenClause> whens;
    private Expr elseExpr;

    internal CaseExpr()
    {
      switchExpr = null;
      whens = new List<WhenClause>();
      elseExpr = null;
    }

    internal Expr SwitchExpr
    {
      get { return switchExpr; }
      set { switchExpr = value; }
    }

    internal Expr ElseExpr
    {
      get { return elseExpr; }
      set { elseExpr = value; }
    }

    internal override DataType GetExprType(IHasContext context)
    {
      // Example: THEN 1 ... THEN 2.5 gives Float. If the first THEN is Float and a later one is
      // Integer, the type stays Float, because only an Integer first type is widened.
      var type = whens[0].ThenExpr.GetExprType(context);
      if (type.Kind == DataTypeKind.Integer && whens.Exists(w => w.ThenExpr.GetExprType(context).Kind == DataTypeKind.Float))
        type = DataType.Float;
      return type;
    }
    
    internal void AddWhen(Expr whenExpr, Expr thenExpr)
    {
      whens.Add(new WhenClause(whenExpr, thenExpr));
    }

    internal override void PostProcess(OqlQueryContext context, OqlScope scope)
    {
      if (switchExpr != null)
        switchExpr.PostProcess(context, scope);
      foreach (var when in whens)
      {
        when.WhenExpr.PostProcess(context, scope);
        when.ThenExpr.PostProcess(context, scope);
      }
      if (elseExpr != null)
        elseExpr.PostProcess(context, scope);
    }

    internal override void CollectIdentifiers(List<Identifier> identifiers)
    {
      if (switchExpr != null)
        switchExpr.CollectIdentifiers(identifiers);
      foreach (var when in whens)
      {
        when.WhenExpr.CollectIdentifiers(identifiers);
        when.ThenExpr.CollectIdentifiers(identifiers);
      }
      if (elseExpr != null)
        elseExpr.CollectIdentifiers(identifiers);
    }

    internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
    {
      // Without a switch expression, WHEN expressions are checked against Boolean, as conditions.
      var switchType = switchExpr == null ? DataType.Boolean : switchExpr.GetExprType(context);
      // A known but non-primitive switch type is reported, and then no WHEN is checked against it.
      // An unknown switch type is not reported here.
      if (switchType.IsKnown && !switchType.IsPrimitive)
        errors.AddError("CASE expression must be of a primitive type.", switchExpr.Range);
      else
        foreach (var when in whens)
          if (!CheckBoolOrEnum(context, errors, when.WhenExpr, switchType))
            CheckType(context, errors, when.WhenExpr, switchType);
      // Unlike the switch, THEN values may also be objects. Every other THEN and the ELSE are
      // compared with the first THEN.
      var thenType = whens[0].ThenExpr.GetExprType(context);
      if (thenType.IsKnown && !thenType.IsPrimitive && !thenType.IsObject)
      {
        errors.AddError("THEN expression must be of a primitive type.", whens[0].ThenExpr.Range);
      }
      else
      {
        // The loop also compares the first THEN with itself.
        foreach (var when in whens)
          if (!CheckCompatibleTypes(context, whens[0].ThenExpr, when.ThenExpr))
            errors.AddError(string.Format("Incompatible types in THEN expressions: {0}, {1}.", thenType, when.ThenExpr.GetExprType(context)), when.ThenExpr.Range);
        if (elseExpr != null && !CheckCompatibleTypes(context, whens[0].ThenExpr, elseExpr))
          errors.AddError(string.Format("Incompatible types in THEN and ELSE expressions: {0}, {1}.", thenType, elseExpr.GetExprType(context)), elseExpr.Range);
      }
      // Child expressions are checked after the CASE-level type checks, whatever those checks
      // found.
      if (switchExpr != null)
        switchExpr.CheckForErrors(context, errors);
      foreach (var when in whens)
      {
        when.WhenExpr.CheckForErrors(context, errors);
        when.ThenExpr.CheckForErrors(context, errors);
      }
      if (elseExpr != null)
        elseExpr.CheckForErrors(context, errors);
    }

    /// <summary>
    /// Same literal rule as in BinaryExpr, applied to one WHEN against the switch type. Errors are
    /// placed on the whole CASE expression's range, not on the WHEN literal.
    /// </summary>
    private bool CheckBoolOrEnum(IHasContext context, ErrorCollection errors, Expr whenExpr, DataType whenType)
    {
      if (whenExpr is LiteralExpr)
      {
        if (whenExpr.GetExprType(context).Kind == DataTypeKind.String)
        {
          string literal = ((LiteralExpr)whenExpr).GetText();
          if (whenType.IsBoolean)
          {
            if (literal.ToLowerInvariant() != "true" && literal.ToLowerInvariant() != "false")
              errors.AddError(string.Format("'{0}' is not a valid Boolean value.", literal), Range);
            return true;
          }
          if (whenType.IsEnumeration)
          {
            var enumeration = IdentifierUtil.Resolve<Enumerations.Enumeration>(whenType.EnumerationId, context);
            if (enumeration != null && enumeration.FindValue(literal) == null)
              errors.AddError(string.Format("'{0}' is not a valid enumeration value for {1}.", literal, whenType), Range); 
            return true;
          }
        }
      }
      return false;
    }

    internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
    {
      if (switchExpr != null)
        switchExpr.CollectReferredColumns(columns, inAggregate);
      foreach (var when in whens)
      {
        when.WhenExpr.CollectReferredColumns(columns, inAggregate);
        when.ThenExpr.CollectReferredColumns(columns, inAggregate);
      }
      if (elseExpr != null)
        elseExpr.CollectReferredColumns(columns, inAggregate);
    }

    /// <summary>
    /// An immutable WHEN/THEN pair; neither part can be replaced after construction.
    /// </summary>
    private class WhenClause
    {
      private readonly Expr whenExpr;
      private readonly Expr thenExpr;

      public WhenClause(Expr whenExpr, Expr thenExpr)
      {
        this.whenExpr = whenExpr;
        this.thenExpr = thenExpr;
      }

      public Expr WhenExpr
      {
        get { return whenExpr; }
      }

      public Expr ThenExpr
      {
        get { return thenExpr; }
      }
    }
  }
}
