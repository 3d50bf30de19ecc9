using System.Collections.Generic;
using Antlr.Runtime;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A token stream whose GetTokens() gives every token of the text, without the end-of-file token, as the
    /// CommonTokenStream of the older ANTLR runtime did; the 3.5 runtime's gives only the tokens read so far and
    /// counts the end-of-file token in. Syntax colouring, ToString and the token lists of the expression, XPath
    /// and OQL texts rely on it.
    /// </summary>
    public class FilledTokenStream : CommonTokenStream
    {
        public FilledTokenStream(ITokenSource tokenSource)
            : base(tokenSource)
        {
        }

        public override List<IToken> GetTokens()
        {
            Fill();
            return base.GetTokens().FindAll(token => token.Type != TokenTypes.EndOfFile);
        }
    }
}
