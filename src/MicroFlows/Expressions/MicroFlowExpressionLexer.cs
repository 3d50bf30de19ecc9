using Antlr.Runtime;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	/// <summary>
	/// Splits a microflow expression such as <c>if $Order/Amount &gt; 10 then @Mod.Discount else 0</c> into the
	/// tokens that MicroFlowExpressionParser reads; the token types are the parser's. Names with dots are told
	/// apart by their parts: Mod.Name is a QUALIFIED_NAME (an association), Mod.Enum.Value an ENUMERATION_VALUE.
	/// Besides the complete tokens it gives the incomplete ones that auto-completion needs while an expression is
	/// being typed ("$", "@", "Mod.", "Mod.Enum.", "[%Curr", a string without its closing quote). Whitespace goes
	/// on the hidden channel, and a character that starts no token becomes a WILDCARD token, so every character of
	/// the text is in a token.
	/// </summary>
	public class MicroFlowExpressionLexer : Lexer
	{
		public const int EOF = -1;
		public const int IF = 4;
		public const int THEN = 5;
		public const int ELSE = 6;
		public const int OR = 7;
		public const int AND = 8;
		public const int DIV = 9;
		public const int MOD = 10;
		public const int TRUE = 11;
		public const int FALSE = 12;
		public const int EMPTY = 13;
		public const int INT = 14;
		public const int FLOAT = 15;
		public const int STRING = 16;
		public const int ENUMERATION_VALUE = 17;
		public const int CONSTANT = 18;
		public const int XAS_TOKEN = 19;
		public const int IDENTIFIER = 20;
		public const int VARIABLE = 21;
		public const int QUALIFIED_NAME = 22;
		public const int DIGIT = 23;
		public const int INCOMPLETE_STRING = 24;
		public const int LETTER_OR_UNDERSCORE = 25;
		public const int LETTER_OR_DIGIT_OR_UNDERSCORE = 26;
		public const int INCOMPLETE_QUALIFIED_NAME = 27;
		public const int INCOMPLETE_ENUMERATION_VALUE = 28;
		public const int INCOMPLETE_VARIABLE = 29;
		public const int INCOMPLETE_CONSTANT = 30;
		public const int INCOMPLETE_XAS_TOKEN = 31;
		public const int WHITESPACE = 32;
		public const int WILDCARD = 33;
		public const int T__34 = 34;
		public const int T__35 = 35;
		public const int T__36 = 36;
		public const int T__37 = 37;
		public const int T__38 = 38;
		public const int T__39 = 39;
		public const int T__40 = 40;
		public const int T__41 = 41;
		public const int T__42 = 42;
		public const int T__43 = 43;
		public const int T__44 = 44;
		public const int T__45 = 45;
		public const int T__46 = 46;
		public const int T__47 = 47;

		public MicroFlowExpressionLexer()
		{
		}

		public MicroFlowExpressionLexer(ICharStream input)
			: base(input)
		{
		}

		public MicroFlowExpressionLexer(ICharStream input, RecognizerSharedState state)
			: base(input, state)
		{
		}

		public override string GrammarFileName
		{
			get { return "MicroFlowExpression.g"; }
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
				case '=': MatchAny(); type = T__34; break;
				case '+': MatchAny(); type = T__40; break;
				case '-': MatchAny(); type = T__41; break;
				case '*': MatchAny(); type = T__42; break;
				case ':': MatchAny(); type = T__43; break;
				case '(': MatchAny(); type = T__44; break;
				case ')': MatchAny(); type = T__45; break;
				case ',': MatchAny(); type = T__46; break;
				case '/': MatchAny(); type = T__47; break;
				case '!':
					if (input.LA(2) == '=')
					{
						Match("!=");
						type = T__35;
					}
					else
					{
						MatchAny();
						type = WILDCARD;
					}
					break;
				case '<':
					MatchAny();
					type = T__36;
					if (input.LA(1) == '=')
					{
						MatchAny();
						type = T__38;
					}
					break;
				case '>':
					MatchAny();
					type = T__37;
					if (input.LA(1) == '=')
					{
						MatchAny();
						type = T__39;
					}
					break;
				case '\'':
					type = mString();
					break;
				case '$':
					// "$Order"; a "$" alone is being typed.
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
				case '@':
					type = mConstant();
					break;
				case '[':
					type = mXasToken();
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
		/// 'text' is a STRING, with '' for a quote inside it; a quote that is not closed before the end of the text
		/// is an INCOMPLETE_STRING.
		/// </summary>
		private int mString()
		{
			MatchAny();
			while (true)
			{
				int c = input.LA(1);
				if (c == CharStreamConstants.EndOfFile)
					return INCOMPLETE_STRING;
				if (c == '\'')
				{
					if (input.LA(2) != '\'')
						break;
					MatchAny();
				}
				MatchAny();
			}
			MatchAny();
			return STRING;
		}

		/// <summary>
		/// @Mod.Name or @Name (a constant of the shared module) is a CONSTANT; "@" alone or "@Mod." is being typed.
		/// </summary>
		private int mConstant()
		{
			MatchAny();
			if (!IsLetterOrUnderscore(input.LA(1)))
				return INCOMPLETE_CONSTANT;
			mName();
			if (input.LA(1) == '.')
			{
				MatchAny();
				if (!IsLetterOrUnderscore(input.LA(1)))
					return INCOMPLETE_CONSTANT;
				mName();
			}
			return CONSTANT;
		}

		/// <summary>
		/// [%Name%] is a XAS_TOKEN; "[", "[%" and "[%Name" are being typed.
		/// </summary>
		private int mXasToken()
		{
			MatchAny();
			if (input.LA(1) != '%')
				return INCOMPLETE_XAS_TOKEN;
			MatchAny();
			while (IsLetterOrUnderscore(input.LA(1)) || IsDigit(input.LA(1)))
				MatchAny();
			if (input.LA(1) != '%' || input.LA(2) != ']')
				return INCOMPLETE_XAS_TOKEN;
			Match("%]");
			return XAS_TOKEN;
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
		/// A name is an IDENTIFIER (an attribute or a function) unless it is a keyword; Mod.Name is a
		/// QUALIFIED_NAME and Mod.Enum.Value an ENUMERATION_VALUE, each with its incomplete form ending in a dot.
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
				if (input.LA(1) != '.')
					return QUALIFIED_NAME;
				MatchAny();
				if (!IsLetterOrUnderscore(input.LA(1)))
					return INCOMPLETE_ENUMERATION_VALUE;
				mName();
				return ENUMERATION_VALUE;
			}
			switch (input.Substring(start, CharIndex - start))
			{
				case "if": return IF;
				case "then": return THEN;
				case "else": return ELSE;
				case "or": return OR;
				case "and": return AND;
				case "div": return DIV;
				case "mod": return MOD;
				case "true": return TRUE;
				case "false": return FALSE;
				case "empty": return EMPTY;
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
