using System.Globalization;
using Antlr.Runtime;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Helpers shared by the ANTLR lexers and parsers of the expression, XPath and OQL languages.
    /// </summary>
    public static class AntlrUtil
    {
        /// <summary>
        /// The token the cursor is in or right after, or null when there is none (for example at the start
        /// of the text).
        /// </summary>
        public static IToken FindToken(ITokenSource lexer, int cursor)
        {
            int tokenStart;
            return FindToken(lexer, cursor, out tokenStart);
        }

        /// <summary>
        /// The token the cursor is in or right after; tokenStart is the offset of its first character in
        /// the text. A cursor between two tokens gives the one before it, the one that is being typed.
        /// </summary>
        public static IToken FindToken(ITokenSource lexer, int cursor, out int tokenStart)
        {
            for (IToken token = lexer.NextToken(); token.Type != TokenTypes.EndOfFile; token = lexer.NextToken())
            {
                if (token.StartIndex < cursor && cursor <= token.StopIndex + 1)
                {
                    tokenStart = token.StartIndex;
                    return token;
                }
            }
            tokenStart = cursor;
            return null;
        }

        /// <summary>
        /// The value of a whole-number literal that the parser just matched. A value that does not fit in
        /// a long fails the parse at that literal.
        /// </summary>
        public static long ParseLong(string text, IIntStream input)
        {
            long value;
            if (!long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                throw new RecognitionException("The number " + text + " is too large.", input, -1);
            }
            return value;
        }

        /// <summary>
        /// The value of a decimal literal (digits, a dot and digits) that the parser just matched.
        /// </summary>
        public static double ParseDouble(string text, IIntStream input)
        {
            double value;
            if (!double.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
            {
                throw new RecognitionException("The number " + text + " is not a valid decimal number.", input, -1);
            }
            return value;
        }
    }
}
