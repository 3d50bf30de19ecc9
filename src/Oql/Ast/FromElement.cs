/*
 * Base for items in a FROM clause. PostProcess stores the scope the element was resolved in, and
 * Scope returns it. AddToScope publishes the element under its alias, if it has one, and each of
 * its columns by name. Subclasses supply the columns, identifier collection and error checks.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public abstract class FromElement : OqlObject
  {
    private OqlScope scope;

    internal FromElement()
    {
      scope = null;
    }

    internal OqlScope Scope
    {
      get { return scope; }
    }

    internal virtual void PostProcess(OqlQueryContext context, OqlScope scope)
    {
      this.scope = scope;
    }

    internal virtual void AddToScope(IHasContext context, OqlScope oqlScope)
    {
      if (Alias != null)
        oqlScope.Define(Alias, this);
      // Columns are fetched from the subclass on each call and defined after the alias, in the
      // order GetColumns returns them.
      foreach (var c in GetColumns(context))
        oqlScope.Define(c.Name, c);
    }

    internal abstract void CollectIdentifiers(List<Identifier> identifiers);

    internal abstract void CheckForErrors(IHasContext context, ErrorCollection errors);

    internal abstract List<OqlColumn> GetColumns(IHasContext context);
  }
}
