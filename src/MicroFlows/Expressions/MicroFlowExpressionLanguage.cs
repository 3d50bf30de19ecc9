/*
 * Provides expression language support for the text editor: auto-completion, trigger and confirm
 * characters, syntax coloring and error checks, each built on the lexer and parser that
 * MicroFlowExpression creates. The context passed in is required and is shared by parsing,
 * completion and validation.
 */
using System;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions.Ast;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.MicroFlows.Expressions
{
	internal class MicroFlowExpressionLanguage : ITextEditorLanguage
	{
		private static readonly char[] TRIGGER_CHARS = { '@', '$', '.', '/', '[' };
		private static readonly char[] CONFIRM_CHARS = { '.', '/', ' ', '(' };

		private readonly MicroFlowExpressionContext context;

		/// <summary>
		/// Lexer token type codes; when the token under the cursor has one of them, completion
		/// replaces that whole token.
		/// </summary>
		private readonly int[] completionTokenTypes = { 20, 22, 27, 17, 28, 18, 30, 21, 29, 19, 31 };

		internal MicroFlowExpressionLanguage(MicroFlowExpressionContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			this.context = context;
		}

		public AutoCompletionInfo GetAutoCompletionInfo(string text, int cursor, int selectionLength)
		{
			// Only the text before the cursor is parsed, so the completion scope the parser
			// collects reflects the cursor position.
			string beforeCursor = text.Substring(0, cursor);
			MicroFlowExpressionLexer lexer = MicroFlowExpression.CreateLexer(beforeCursor);
			CommonTokenStream stream = new CommonTokenStream(lexer);
			MicroFlowExpressionParser parser = new MicroFlowExpressionParser(stream);

			parser.SetText(text, cursor);
			parser.EnableAutoCompletion();

			// Half-typed text often fails to parse; the exception is ignored because the scope
			// gathered so far is still used.
			try
			{
				parser.microFlowExpression(context);
			}
			catch (RecognitionException)
			{
			}

			AutoCompletionScope scope = parser.GetAutoCompletionScope();
			string prefix = "";
			TextRange range = TextRange.FromCursor(text, cursor, selectionLength);

			int tokenStart;
			IToken lastToken = AntlrUtil.FindToken(MicroFlowExpression.CreateLexer(text), cursor, out tokenStart);
			if (lastToken != null && Array.IndexOf(completionTokenTypes, lastToken.Type) >= 0)
			{
				// The prefix is the part of the token left of the cursor: a token starting at
				// offset 4 with the cursor at 7 gives its first three characters.
				prefix = lastToken.Text.Substring(0, cursor - tokenStart);
				range = new TextRange(lastToken.Line, lastToken.CharPositionInLine, lastToken.Text.Length);
			}

			return new AutoCompletionInfo(scope.GetItems(prefix), prefix, range);
		}

		public bool IsTriggerChar(char c, string text, int cursor)
		{
			return IsAutoCompletionChar(TRIGGER_CHARS, c, text, cursor);
		}

		public bool IsConfirmChar(char c, string text, int cursor)
		{
			return IsAutoCompletionChar(CONFIRM_CHARS, c, text, cursor);
		}

		private static bool IsAutoCompletionChar(char[] chars, char c, string text, int cursor)
		{
			// Inside a complete or unterminated string literal no character triggers or confirms
			// completion.
			IToken tempToken = AntlrUtil.FindToken(MicroFlowExpression.CreateLexer(text), cursor);
			if (tempToken != null)
			{
				if (tempToken.Type == MicroFlowExpressionLexer.STRING ||
					tempToken.Type == MicroFlowExpressionLexer.INCOMPLETE_STRING)
				{
					return false;
				}
			}
			return Array.IndexOf(chars, c) >= 0;
		}

		public SyntaxColoringString GetSyntaxColoringString(string text)
		{
			SyntaxColoringString syntaxColoringString = new SyntaxColoringString();

			MicroFlowExpressionLexer lexer = MicroFlowExpression.CreateLexer(text);
			CommonTokenStream stream = new Utility.FilledTokenStream(lexer);
			int total = 0;
			foreach (IToken token in stream.GetTokens())
			{
				// Running count of characters covered by tokens, used below to find any tail the
				// lexer did not emit.
				total += token.Text.Length;
				SyntaxColoringStyle style = StyleSheet.DefaultStyle;
				switch (token.Type)
				{
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
					case 12:
					case 13:
						style = StyleSheet.KeywordStyle;
					break;
					case 14:
					case 15:
					case 16:
					case 18:
					case 24:
					case 30:
						style = StyleSheet.LiteralStyle;
					break;
					case 20:
						// Type 20 tokens are colored as functions only when their text is an
						// allowed function name.
						if (Array.IndexOf(FunctionCallExpr.ALLOWED_FUNCTION_NAMES, token.Text) > -1)
								style = StyleSheet.FunctionStyle;
						else
								style = StyleSheet.IdentifierStyle;
						break;
					case 17:
					case 22:
					case 27:
					case 28:
						style = StyleSheet.IdentifierStyle;
						break;
					case 21:
					case 29:
						style = StyleSheet.VariableStyle;
						break;
					case 19:
					case 31:
						style = StyleSheet.XasTokenStyle;
						break;
				}
				syntaxColoringString.AddItem(new SyntaxColoringItem(token.Text, style));
			}

			// Leftover text, such as the last 3 characters of a 10-character input when tokens
			// cover 7, is added in the default style so the colored string spans the whole input.
			if (total != text.Length)
			{
				syntaxColoringString.AddItem(new SyntaxColoringItem(text.Substring(total), StyleSheet.DefaultStyle));
			}

			return syntaxColoringString;
		}

		public ErrorCollection CheckForErrors(string text)
		{
			MicroFlowExpression expression = MicroFlowExpression.FromString(text);
			// Text that does not parse yields an empty error collection; otherwise PostProcess
			// runs against the context before errors are collected.
			if (expression == null)
			{
				return new ErrorCollection();
			}
			expression.PostProcess(context);
			return expression.CheckForErrors(context);
		}
	}
}
