/*
 * Holds the first FROM element and the joins that follow it, and decides which aliases and columns
 * each of them can see. PostProcess builds the scopes step by step. AddToScope publishes every
 * element into a scope the caller supplies. CheckForErrors rejects duplicate aliases before
 * checking each element and join.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public class FromClause : OqlAstNode
  {
    private readonly FromElement element;
    private readonly List<JoinElement> joins;

    internal FromClause(FromElement element)
    {
      this.element = element;
      this.joins = new List<JoinElement>();
    }

    internal FromElement Element
    {
      get { return element; }
    }

    internal List<JoinElement> Joins
    {
      get { return joins; }
    }

    /// <summary>
    /// The first element gets the incoming scope. Each join gets a copy of thisScope after the
    /// elements before it were added. Example: for FROM A JOIN B JOIN C, B sees A, and C sees A and
    /// B; no join sees itself or a later join.
    /// </summary>
    internal void PostProcess(OqlQueryContext context, OqlScope scope)
    {
      element.PostProcess(context, scope);
      var thisScope = scope.GetCopy();
      FromElement lastElement = element;
      foreach (var join in joins)
      {
        lastElement.AddToScope(context, thisScope);
        var joinScope = thisScope.GetCopy();
        join.PostProcess(context, joinScope);
        lastElement = join.FromElement;
      }
    }

    /// <summary>
    /// Adds the first element and then every join's element, in order, to the given scope.
    /// </summary>
    internal void AddToScope(IHasContext context, OqlScope oqlScope)
    {
      element.AddToScope(context, oqlScope);
      foreach (var join in this.joins)
        join.FromElement.AddToScope(context, oqlScope);
    }

    internal void CollectIdentifiers(List<Identifier> identifiers)
    {
      element.CollectIdentifiers(identifiers);
      foreach (var join in joins)
        join.CollectIdentifiers(identifiers);
    }

    internal void CheckForErrors(IHasContext context, ErrorCollection errors)
    {
      // The first element's alias is always put in the list. Example: FROM X AS a JOIN Y AS a
      // reports the duplicate at the second alias's range.
      var aliases = new List<string>();
      aliases.Add(element.Alias);
      foreach (var join in joins)
        if (join.FromElement.Alias != null && aliases.Contains(join.FromElement.Alias))
          errors.AddError("Duplicate alias '" + join.FromElement.Alias + "'.", join.FromElement.AliasRange);
        else
          aliases.Add(join.FromElement.Alias);
      element.CheckForErrors(context, errors);
      foreach (var join in joins)
        join.CheckForErrors(context, errors);
    }

    /// <summary>
    /// Only the joins are visited; the first element contributes no columns here.
    /// </summary>
    internal void CollectReferredColumns(List<ColumnInfo> columns, bool inAggregate)
    {
      foreach (var join in joins)
        join.CollectReferredColumns(columns, inAggregate);
    }
  }
}
