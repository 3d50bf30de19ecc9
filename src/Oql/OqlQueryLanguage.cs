/*
 * Text-editor support for OQL: autocompletion, trigger and confirm characters, syntax coloring and
 * error checking. Each entry point lexes the given text again from the start, and all of them use
 * the same context for parameters and the project. Token kinds are matched by their numeric type
 * values. The token under the cursor is found by adding up token text lengths, which assumes the
 * tokens cover the text without gaps.
 */
using System;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Oql
{
    internal class OqlQueryLanguage : ITextEditorLanguage
    {
        private readonly OqlQueryContext context;

	    private static readonly char[] TRIGGER_CHARS = new char[] { '$', '/', '.', '[' };
	    private static readonly char[] CONFIRM_CHARS = new char[] { '.', '/', ']', ' ', '(' };
	    /// <summary>
	    /// Tokens of these types may always serve as a completion prefix. Any other token under the
	    /// cursor must pass the name check in GetAutoCompletionInfo.
	    /// </summary>
	    private readonly int[] completionTokenTypes = new int[] { 12, 16, 94, 44, 93, 43, 96 };

	    public OqlQueryLanguage(OqlQueryContext context)
        {
	        if (context == null)
	        {
				throw new ArgumentNullException("context");
	        }
            this.context = context;
        }

		public AutoCompletionInfo GetAutoCompletionInfo(String text, int cursor, int selectionLength)
		{
			// The lexer sees only the text before the cursor, while SetText gives the parser the
			// whole text.
			OqlLexer lexer = OqlQuery.CreateLexer(text.Substring(0, cursor));
			CommonTokenStream tokens = new CommonTokenStream(lexer);
			OqlParser parser = new OqlParser(tokens);
			parser.SetText(text, cursor);
			parser.EnableAutoCompletion();
			try
			{
				// Partial text often fails to parse. The exception is swallowed and the completion
				// state that was collected so far is still used.
				parser.oqlQuery(context);
			}
			catch (RecognitionException)
			{
				// Ignore
			}
			AutoCompletionState state = parser.GetAutoCompletionState();

			String namePrefix = "";
			TextRange cursorWord = TextRange.FromCursor(text, cursor, selectionLength);

			// The full text is lexed again to find the token that contains the cursor.
			tokens = new Utility.FilledTokenStream(OqlQuery.CreateLexer(text));
			int offset = 0;
			foreach (IToken token in tokens.GetTokens())
			{
				// A cursor right after a token's last character counts as inside it, and a cursor
				// at its first character belongs to the token before. For example, a token "abc"
				// at offset 10 contains cursor 13 but not cursor 10.
				if (cursor > offset && cursor <= offset + token.Text.Length)
				{
					if (Array.IndexOf(this.completionTokenTypes, token.Type) < 0)
					{
						NameCheckResult result = NameUtil.IsValidName(NameConfig.AllowReservedWordsConfig, token.Text);
						if (!result.Successful)
						{
							// Leaving here keeps namePrefix empty and cursorWord as computed from
							// the cursor.
							break;
						}
					}
					// The prefix is the token text up to the cursor. With offset 10 and cursor 12,
					// that is the token's first two characters.
					namePrefix = token.Text.Substring(0, cursor - offset);
					if (token.Type == OqlLexer.QUOTED_IDENTIFIER || token.Type == OqlLexer.INCOMPLETE_QUOTED_IDENTIFIER)
					{
						// Do not include the quotes in the autocompletion selection range
						namePrefix = namePrefix.Replace("\"", "");
					}
					// The replacement range becomes the whole token, so completion replaces the
					// entire word and not only the prefix.
					cursorWord = new TextRange(token.Line, token.CharPositionInLine, token.Text.Length);
					break;
				}
				offset += token.Text.Length;
			}
			return new AutoCompletionInfo(state.GetItems(context, namePrefix), namePrefix, cursorWord);
		}

        public bool IsTriggerChar(char c, String text, int cursor)
		{
			return IsAutoCompletionChar(TRIGGER_CHARS, c, text, cursor);
        }

        public bool IsConfirmChar(char c, String text, int cursor)
		{
			return IsAutoCompletionChar(CONFIRM_CHARS, c, text, cursor);
		}

		private static bool IsAutoCompletionChar(char[] chars, char c, String text, int cursor)
		{
            // Check that the char is not appearing inside a literal
			IToken token = AntlrUtil.FindToken(OqlQuery.CreateLexer(text), cursor);
			// A trigger or confirm character typed inside a complete or unfinished string literal
			// never starts or confirms completion.
			if (token != null && (token.Type == OqlLexer.STRING_LITERAL || token.Type == OqlLexer.INCOMPLETE_STRING_LITERAL))
			{
                return false;
            }
            
			return Array.IndexOf(chars, c) >= 0;
		}

        public SyntaxColoringString GetSyntaxColoringString(String text)
		{
			SyntaxColoringString syntaxText = new SyntaxColoringString();
			OqlLexer lexer = OqlQuery.CreateLexer(text);
			CommonTokenStream tokens = new Utility.FilledTokenStream(lexer);
			int offset = 0;
			foreach (IToken token in tokens.GetTokens())
			{
				// The offset counts the text consumed by tokens, so it can be compared with the
				// text length after the loop.
				offset += token.Text.Length;
				SyntaxColoringStyle style = StyleSheet.DefaultStyle;
				switch (token.Type)
				{
					case 33:
					case 42:
					case 43:
					case 92:
					case 96:
						// Literal tokens whose text is wrapped in '[% and %]' get their own style
						// instead of the literal style.
						if (token.Text.StartsWith("'[%") && token.Text.EndsWith("%]'"))
						{
							style = StyleSheet.XasTokenStyle;
						}
						else
						{
							style = StyleSheet.LiteralStyle;
						}
						break;
					case 12:
					case 16:
					case 94:
						// Upper-casing makes the comparison ignore case, so "id" and "Id" both get
						// keyword style.
						String text2 = token.Text.ToUpperInvariant();
						if (text2 == "ID")
						{
							style = StyleSheet.KeywordStyle;
						}
						else if (text2 == "LENGTH")
						{
							style = StyleSheet.FunctionStyle;
						}
						else
						{
							style = StyleSheet.IdentifierStyle;
						}
						break;
					case 44:
					case 93:
						style = StyleSheet.VariableStyle;
						break;
					case 5: case 6: case 7: case 8: case 11: case 13:
					case 18: case 19: case 20: case 21: case 22: case 23: case 24: case 25:
					case 26: case 27: case 28: case 29: case 30: case 31: case 32:
					case 34: case 35: case 36: case 38: case 39: case 40: case 41:
					case 45: case 46: case 47: case 48: case 49:
					case 51: case 52: case 53: case 54: case 55: case 56:
					case 60: case 61: case 62: case 63: case 64: case 65: case 66: case 67: case 68: case 69: case 70:
					case 74: case 75: case 76: case 77: case 78:
					case 80: case 81:
						style = StyleSheet.KeywordStyle;
						break;
					case 50:
					case 57:
					case 58:
					case 59:
					case 71:
					case 72:
					case 73:
						style = StyleSheet.FunctionStyle;
						break;
				}
				syntaxText.AddItem(new SyntaxColoringItem(token.Text, style));
			}
			if (offset != text.Length)	// There was a lexing error
			{
				// Text the lexer did not turn into tokens is appended unstyled, so the colored
				// string still covers the whole input.
				syntaxText.AddItem(new SyntaxColoringItem(text.Substring(offset), StyleSheet.DefaultStyle));
			}
			return syntaxText;
		}

		public ErrorCollection CheckForErrors(String text)
        {
			OqlQuery query = OqlQuery.FromString(text);
			// Blank text gives an empty error collection instead of an error.
			if (query == null)
			{
				return new ErrorCollection();
			}
			// PostProcess must come first, because the parameter types and unknown-parameter
			// errors that the check reports are computed there.
			query.PostProcess(context);
			return query.CheckForErrors(context);
		}
    }
}
