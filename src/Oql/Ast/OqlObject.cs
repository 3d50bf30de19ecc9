/*
 * Base for AST nodes that may carry an alias. The alias is kept as its source token, so both its
 * text and its position in the query are available. Without a token, Alias is null and AliasRange
 * is TextRange.Empty.
 */
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Oql.Ast
{
  public abstract class OqlObject : OqlAstNode
  {
    private IToken aliasToken;

    protected OqlObject()
    {
      aliasToken = null;
    }

    internal IToken AliasToken
    {
      get { return aliasToken; }
      set { aliasToken = value; }
    }

    internal TextRange AliasRange
    {
      // The range starts at the token's line and column and spans the alias text's length.
      get { return aliasToken == null ? TextRange.Empty : new TextRange(aliasToken.Line, aliasToken.CharPositionInLine, aliasToken.Text.Length); }
    }

    internal string Alias
    {
      get { return aliasToken == null ? null : aliasToken.Text; }
    }
  }
}
