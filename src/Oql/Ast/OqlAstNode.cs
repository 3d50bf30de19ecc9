/*
 * Root of OQL syntax nodes, holding the TextRange that errors point at. GetTokenText removes all
 * double quotes from a token's text.
 */
using System;
using Antlr.Runtime;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Oql.Ast
{
	public abstract class OqlAstNode
	{
		TextRange range;

		internal TextRange Range
		{
			get { return range; }
			set { range = value; }
		}


		internal static string GetTokenText(IToken token)
		{
		    return token.Text.Replace("\"", "");
		}
	}
}
