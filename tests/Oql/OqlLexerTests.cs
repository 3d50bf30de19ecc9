/*
 * Checks the tokens that OqlLexer produces from a CaseInsensitiveStringStream, the way the editor
 * lexes a query. The first test checks the whole token list; the second checks AntlrUtil.FindToken
 * at cursor offsets and ParseLong's error on a number too large for long.
 */
using System.Linq;
using Antlr.Runtime;
using Xunit;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Oql
{
    // The OQL editor colours and completes a query by its tokens, lexed as OqlQuery.CreateLexer does.
    public class OqlLexerTests
    {
        private static OqlLexer Lexer(string text)
        {
            // The case-insensitive stream lets keywords match in any case, so "select" lexes as
            // SELECT.
            return new OqlLexer(new CaseInsensitiveStringStream(text));
        }

        [Fact]
        public void AllTokensOfTheTextKeywordsInAnyCaseLongestMatchAndUnterminatedString()
        {
            // The text covers several rules: "Selected" is one IDENTIFIER, not SELECT plus more;
            // ">=" is a single token; and "'x" has no closing quote.
            const string text = "select Selected from M.E where a >= 1.5 or b = 'x";
            var all = new FilledTokenStream(Lexer(text)).GetTokens();
            // Hidden tokens are included here, so joining every token's text must rebuild the
            // input exactly, with no character lost.
            Assert.Equal(text, string.Concat(all.Select(t => t.Text)));

            // Whitespace is on the hidden channel and is dropped before the comparison.
            var visible = all.Where(t => t.Channel != BaseRecognizer.Hidden).Select(t => t.Type + ":" + t.Text).ToArray();

            Assert.Equal(new[]
            {
                OqlLexer.SELECT + ":select", OqlLexer.IDENTIFIER + ":Selected", OqlLexer.FROM + ":from",
                OqlLexer.IDENTIFIER + ":M", OqlLexer.DOT + ":.", OqlLexer.IDENTIFIER + ":E", OqlLexer.WHERE + ":where",
                OqlLexer.IDENTIFIER + ":a", OqlLexer.GREATER_OR_EQUAL + ":>=", OqlLexer.REAL + ":1.5", OqlLexer.OR + ":or",
                OqlLexer.IDENTIFIER + ":b", OqlLexer.EQUAL + ":=", OqlLexer.INCOMPLETE_STRING_LITERAL + ":'x",
            }, visible);
        }

        [Fact]
        public void TokenAtTheCursorAndTooLargeNumber()
        {
            const string text = "select 'a b' from E";
            int start;

            // Offset 10 is the "b" inside 'a b', so the string literal is found and start is set
            // to 7, the column of its opening quote.
            IToken token = AntlrUtil.FindToken(Lexer(text), 10, out start);
            Assert.Equal(OqlLexer.STRING_LITERAL, token.Type);
            Assert.Equal(7, start);
            // Offset 6 is the space right after "select", so SELECT is the token found.
            Assert.Equal(OqlLexer.SELECT, AntlrUtil.FindToken(Lexer(text), 6).Type);
            // At offset 0 no token is found.
            Assert.Null(AntlrUtil.FindToken(Lexer(text), 0));

            var tokens = new CommonTokenStream(Lexer("select 99999999999999999999 from E"));
            // The stream is moved on past the start of the query before ParseLong reads the
            // number.
            tokens.Consume();
            tokens.Consume();
            // Twenty digits is more than long.MaxValue holds, so ParseLong reports a
            // RecognitionException instead of returning a value.
            var error = Assert.Throws<RecognitionException>(() => AntlrUtil.ParseLong("99999999999999999999", tokens));
            Assert.Equal("99999999999999999999", error.Token.Text);
            // The error points at the number's column, 7.
            Assert.Equal(7, error.CharPositionInLine);
        }
    }
}
