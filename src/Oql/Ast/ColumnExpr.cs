/*
 * Represents a path identifier used as a value. The path must end in an attribute, column, column
 * alias, id, association or '*'. Type inference, post-processing and identifier collection go to
 * the path. Column collection records the path itself with the caller's aggregate flag, without
 * looking further into it.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public class ColumnExpr : Expr
  {
    private PathIdentifier path;

    internal ColumnExpr(PathIdentifier path)
    {
      this.path = path;
    }

    /// <summary>
    /// Settable, so the path can be replaced after construction.
    /// </summary>
    internal PathIdentifier Path
    {
      get { return path; }
      set { path = value; }
    }

    internal override DataType GetExprType(IHasContext context)
    {
      return path.GetPathType(context);
    }

    internal override void PostProcess(OqlQueryContext context, OqlScope scope)
    {
      path.PostProcess(context, scope);
    }

    internal override void CollectIdentifiers(List<Identifier> identifiers)
    {
      path.CollectIdentifiers(identifiers);
    }

    internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
    {
      // '*' is rejected by default. AggregateExpr calls the three-argument overload with true for
      // COUNT.
      CheckForErrors(context, errors, false);
    }

    internal void CheckForErrors(IHasContext context, ErrorCollection errors, bool allowAsterisk)
    {
      // Without a resolved step path, the last-step checks are skipped, but the path's own check
      // below still runs.
      if (path.Path != null)
      {
        var step = path.Path.LastStep;
        if (!(step is AttributeStep || step is ColumnStep || step is ColumnAliasStep || step is IdStep || step is AssociationStep || step is AllColumnsStep))
          errors.AddError("The path '" + path.Text + "' does not resolve to a column or association.", path.Range);
        // A path ending in '*' passes the first test, since AllColumnsStep is in the list above,
        // and fails only this one when '*' is not allowed.
        if (!allowAsterisk && step is AllColumnsStep)
          errors.AddError("A path ending in '*' is not allowed here.", path.Range);
      }
      path.CheckForErrors(context, errors, false);
    }

    internal override void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
    {
      columns.Add(new ColumnInfo(path, inAggregate));
    }
  }
}
