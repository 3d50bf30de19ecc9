/*
 * Lexes expression text into tokens and checks two things. All token texts, hidden ones included,
 * must join back into the input. The visible tokens are compared as type:text pairs, for complete
 * expressions and for the partial tokens left while someone is still typing.
 */
using System.Linq;
using Antlr.Runtime;
using Xunit;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.MicroFlows
{
    // A microflow expression is lexed as MicroFlowExpression.CreateLexer does, for its parser, colouring and completion.
    public class MicroFlowExpressionLexerTests
    {
        private static string[] Tokens(string text)
        {
            var tokens = new FilledTokenStream(new MicroFlowExpressionLexer(new ANTLRStringStream(text))).GetTokens();
            // Every input character must end up in some token; a lexer that dropped any text fails
            // here before any type is compared.
            Assert.Equal(text, string.Concat(tokens.Select(t => t.Text)));
            return tokens.Where(t => t.Channel != BaseRecognizer.Hidden).Select(t => t.Type + ":" + t.Text).ToArray();
        }

        [Fact]
        public void ExpressionTokens()
        {
            Assert.Equal(new[]
            {
                "4:if", "21:$Order", "47:/", "20:Amount", "39:>=", "15:1.5", "5:then", "18:@Mod.Discount",
                "6:else", "16:'it''s'", "40:+", "19:[%CurrentUser%]", "35:!=", "17:Mod.Status.Open",
                "8:and", "21:$Order", "47:/", "22:Mod.Order_Customer", "34:=", "13:empty",
            }, Tokens("if $Order/Amount >= 1.5 then @Mod.Discount else 'it''s' + [%CurrentUser%] != Mod.Status.Open and $Order/Mod.Order_Customer = empty"));
        }

        [Fact]
        public void IncompleteTokensWhileTyping()
        {
            Assert.Equal(new[] { "29:$", "30:@", "27:Mod.", "28:Mod.Status.", "31:[%Curr" }, Tokens("$ @ Mod. Mod.Status. [%Curr"));
            // The unclosed string 'ab is still one visible token rather than an error, so a
            // half-typed call lexes fully.
            Assert.Equal(new[] { "20:length", "44:(", "24:'ab" }, Tokens("length('ab"));
        }
    }
}
