using Antlr.Runtime;

namespace Zenranix.Modeler.XPathConstraints
{
    /// <summary>
    /// Splits an XPath constraint such as <c>[Module.Order_Customer/Module.Customer/Name = $currentUser]</c>
    /// into the tokens that XPathConstraintParser reads; the token types are the parser's. Besides the complete
    /// tokens it gives the incomplete ones that auto-completion needs while a constraint is being typed: a string
    /// without its closing quote, a "$" without a name and a qualified name ending in a dot. Whitespace goes on
    /// the hidden channel, and a character that starts no token becomes a WILDCARD token, so every character of
    /// the text is in a token.
    /// </summary>
    public class XPathConstraintLexer : Lexer
    {
        public const int EOF = -1;
        public const int BRACKET_OPEN = 4;
        public const int BRACKET_CLOSE = 5;
        public const int OR = 6;
        public const int AND = 7;
        public const int OPERATOR = 8;
        public const int INT = 9;
        public const int FLOAT = 10;
        public const int STRING = 11;
        public const int NULL = 12;
        public const int VARIABLE = 13;
        public const int SLASH = 14;
        public const int IDENTIFIER = 15;
        public const int PAREN_OPEN = 16;
        public const int COMMA = 17;
        public const int PAREN_CLOSE = 18;
        public const int QUALIFIED_NAME = 19;
        public const int DIGIT = 20;
        public const int INCOMPLETE_STRING = 21;
        public const int LETTER_OR_UNDERSCORE = 22;
        public const int INCOMPLETE_QUALIFIED_NAME = 23;
        public const int WHITESPACE = 24;
        public const int INCOMPLETE_VARIABLE = 25;
        public const int WILDCARD = 26;

        public XPathConstraintLexer()
        {
        }

        public XPathConstraintLexer(ICharStream input)
            : base(input)
        {
        }

        public XPathConstraintLexer(ICharStream input, RecognizerSharedState state)
            : base(input, state)
        {
        }

        public override string GrammarFileName
        {
            get { return "XPathConstraint.g"; }
        }

        /// <summary>
        /// The end of the text as a token without text, which the callers take as an error of no characters
        /// (FromString); it keeps its place in the text.
        /// </summary>
        public override IToken GetEndOfFileToken()
        {
            return new CommonToken(TokenTypes.EndOfFile)
            {
                Line = Line, CharPositionInLine = CharPositionInLine, StartIndex = CharIndex, StopIndex = CharIndex - 1
            };
        }

        public override void mTokens()
        {
            int c = input.LA(1);
            int type;
            int channel = DefaultTokenChannel;
            switch (c)
            {
                case '[': MatchAny(); type = BRACKET_OPEN; break;
                case ']': MatchAny(); type = BRACKET_CLOSE; break;
                case '(': MatchAny(); type = PAREN_OPEN; break;
                case ')': MatchAny(); type = PAREN_CLOSE; break;
                case ',': MatchAny(); type = COMMA; break;
                case '/': MatchAny(); type = SLASH; break;
                case '=':
                    MatchAny();
                    type = OPERATOR;
                    break;
                case '<':
                case '>':
                    // "<", "<=", ">" and ">=".
                    MatchAny();
                    if (input.LA(1) == '=')
                        MatchAny();
                    type = OPERATOR;
                    break;
                case '!':
                    if (input.LA(2) == '=')
                    {
                        Match("!=");
                        type = OPERATOR;
                    }
                    else
                    {
                        MatchAny();
                        type = WILDCARD;
                    }
                    break;
                case '\'':
                    type = mString();
                    break;
                case '$':
                    // "$currentUser"; a "$" alone is being typed.
                    MatchAny();
                    if (IsLetterOrUnderscore(input.LA(1)))
                    {
                        mName();
                        type = VARIABLE;
                    }
                    else
                    {
                        type = INCOMPLETE_VARIABLE;
                    }
                    break;
                case ' ':
                case '\t':
                case '\r':
                case '\n':
                case '\f':
                    while (IsWhitespace(input.LA(1)))
                        MatchAny();
                    type = WHITESPACE;
                    channel = Hidden;
                    break;
                default:
                    if (IsDigit(c))
                        type = mNumber();
                    else if (IsLetterOrUnderscore(c))
                        type = mNameOrKeyword();
                    else
                    {
                        MatchAny();
                        type = WILDCARD;
                    }
                    break;
            }
            state.type = type;
            state.channel = channel;
        }

        /// <summary>
        /// 'text' is a STRING; a quote that is not closed before the end of the text is an INCOMPLETE_STRING.
        /// </summary>
        private int mString()
        {
            MatchAny();
            while (input.LA(1) != '\'' && input.LA(1) != CharStreamConstants.EndOfFile)
                MatchAny();
            if (input.LA(1) == CharStreamConstants.EndOfFile)
                return INCOMPLETE_STRING;
            MatchAny();
            return STRING;
        }

        /// <summary>
        /// Digits are an INT; digits, a dot and digits a FLOAT.
        /// </summary>
        private int mNumber()
        {
            while (IsDigit(input.LA(1)))
                MatchAny();
            if (input.LA(1) == '.' && IsDigit(input.LA(2)))
            {
                MatchAny();
                while (IsDigit(input.LA(1)))
                    MatchAny();
                return FLOAT;
            }
            return INT;
        }

        /// <summary>
        /// A name is an IDENTIFIER (an attribute, a function or "id"), except the keywords "or", "and" and
        /// "empty". Module.Name is a QUALIFIED_NAME (an association or an entity); Module. alone is being typed.
        /// </summary>
        private int mNameOrKeyword()
        {
            int start = CharIndex;
            mName();
            if (input.LA(1) == '.')
            {
                MatchAny();
                if (!IsLetterOrUnderscore(input.LA(1)))
                    return INCOMPLETE_QUALIFIED_NAME;
                mName();
                return QUALIFIED_NAME;
            }
            switch (input.Substring(start, CharIndex - start))
            {
                case "or": return OR;
                case "and": return AND;
                case "empty": return NULL;
                default: return IDENTIFIER;
            }
        }

        private void mName()
        {
            MatchAny();
            while (IsLetterOrUnderscore(input.LA(1)) || IsDigit(input.LA(1)))
                MatchAny();
        }

        private static bool IsDigit(int c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool IsLetterOrUnderscore(int c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '_';
        }

        private static bool IsWhitespace(int c)
        {
            return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f';
        }
    }
}
