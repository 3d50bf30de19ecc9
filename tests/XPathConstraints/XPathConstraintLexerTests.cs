/*
 * Runs constraint strings through the lexer wrapped in FilledTokenStream and compares the
 * non-hidden tokens, written as "type:text", with the expected lists. The helper first proves the
 * lexer keeps every character, then drops the hidden tokens.
 */
using System.Linq;
using Antlr.Runtime;
using Xunit;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.XPathConstraints;

namespace Zenranix.Modeler.Tests.XPathConstraints
{
    // An XPath constraint is lexed as XPathConstraint.CreateLexer does, for its parser, colouring and completion.
    public class XPathConstraintLexerTests
    {
        private static string[] Tokens(string text)
        {
            var tokens = new FilledTokenStream(new XPathConstraintLexer(new ANTLRStringStream(text))).GetTokens();
            // The texts of all tokens, hidden ones included, must join back into the input, so
            // whitespace and partial input are never lost.
            Assert.Equal(text, string.Concat(tokens.Select(t => t.Text)));
            return tokens.Where(t => t.Channel != BaseRecognizer.Hidden).Select(t => t.Type + ":" + t.Text).ToArray();
        }

        [Fact]
        public void ConstraintTokens()
        {
            Assert.Equal(new[]
            {
                "4:[", "19:M.Order_Customer", "14:/", "19:M.Customer", "14:/", "15:Name", "8:!=", "12:empty",
                "6:or", "15:Age", "8:>=", "10:1.5", "7:and", "15:id", "8:=", "13:$currentUser", "5:]",
                "4:[", "15:contains", "16:(", "15:Name", "17:,", "11:'[%CurrentUser%]'", "18:)", "5:]",
            }, Tokens("[M.Order_Customer/M.Customer/Name != empty or Age >= 1.5 and id = $currentUser][contains(Name, '[%CurrentUser%]')]"));
        }

        [Fact]
        public void IncompleteTokensWhileTyping()
        {
            // While typing, "M." lexes as type 23 rather than the 19 of a full name, and the
            // unterminated "'ab" as 21 rather than the 11 of a closed string.
            Assert.Equal(new[] { "4:[", "23:M.", "14:/", "15:Name", "8:=", "21:'ab" }, Tokens("[M./Name = 'ab"));
            Assert.Equal(new[] { "4:[", "25:$", "8:<", "26:%", "9:12" }, Tokens("[$ < %12"));
        }
    }
}
