/*
 * Connects the constraint grammar to the text editor, providing auto-completion, trigger and
 * confirm characters, syntax coloring and error checking. Each call lexes or parses the text
 * again. GetAutoCompletionInfo parses only the text before the cursor, with auto-completion
 * enabled, so the parser records which AutoCompletionState applies there. It then locates the
 * token at the cursor to find the typed prefix and the range to replace. The context is used for
 * parsing, for completion and for post-processing before error checks, and the constructor and
 * setter reject null.
 */
using System;
using Antlr.Runtime;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.XPathConstraints.Ast;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.XPathConstraints
{
    public class XPathConstraintLanguage : ITextEditorLanguage
    {
        /// <summary>
        /// IsTriggerChar answers true only for these characters, and never inside string literals.
        /// </summary>
        private static readonly char[] TRIGGER_CHARS = { '$', '/', '.', '[' };
        /// <summary>
        /// IsConfirmChar answers true only for these characters, and never inside string literals.
        /// </summary>
        private static readonly char[] CONFIRM_CHARS = { '.', '/', ']', ' ', '(' };

        private XPathConstraintContext context;
        /// <summary>
        /// Token types whose text counts as a partly typed word to complete; compared by number
        /// against token.Type.
        /// </summary>
        private readonly int[] completionTokenTypes = new int [] {
            15,
            19,
            23,
            13,
            25,
            11,
            21,
        };

        public XPathConstraintLanguage(XPathConstraintContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.context = context;
        }

        public XPathConstraintContext Context
        {
            get
            {
                return context;
            }
            // Rejecting null keeps Equals and GetHashCode able to read Context.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                context = value;
            }
        }

        public AutoCompletionInfo GetAutoCompletionInfo(string text, int cursor, int selectionLength)
        {
            XPathConstraintLexer lexer = new XPathConstraintLexer(
                new ANTLRStringStream(text.Substring(0, cursor)));
            CommonTokenStream tokens = new CommonTokenStream(lexer);
            XPathConstraintParser parser = new XPathConstraintParser(tokens);
            parser.SetText(text, cursor);
            parser.EnableAutoCompletion();
            try
            {
                // Parse errors are expected on unfinished text and are ignored, because only the
                // recorded completion state is used.
                parser.xPathConstraint(context);
            }
            catch (RecognitionException) { }

            // determine the state of the AutoCompletion handler
            AutoCompletionState state = parser.GetAutoCompletionState();

            string completionText = "";
            // Default range from the cursor and selection, kept when no qualifying token is at the
            // cursor.
            TextRange replacementRange = TextRange.FromCursor(text, cursor, selectionLength);
            int offsetPerChar;
            // The whole text is lexed here, unlike the parse above; offsetPerChar receives the
            // value subtracted from the cursor below.
            IToken token = AntlrUtil.FindToken(XPathConstraint.CreateLexer(text), cursor, out offsetPerChar);
            if (token != null)
            {
                if (Array.IndexOf(this.completionTokenTypes, token.Type) >= 0
                    || NameUtil.IsValidName(NameConfig.AllowReservedWordsConfig, token.Text).Successful)
                {
                    // The prefix is the part of the token before the cursor. With offsetPerChar 10
                    // and cursor 12, token "Name" gives "Na". The replacement then covers the
                    // whole token, 4 characters, from its line and column.
                    completionText = token.Text.Substring(0, cursor - offsetPerChar);
                    replacementRange = new TextRange(
                        token.Line, token.CharPositionInLine, token.Text.Length);
                }
            }

            return new AutoCompletionInfo(
                state.GetAutoCompletionItems(completionText),
                completionText,
                replacementRange);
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
            // cannot perform auto-completion inside string literals
            IToken token = AntlrUtil.FindToken(XPathConstraint.CreateLexer(text), cursor);
            // Inside a string or incomplete string token the answer is false whatever the
            // character.
            if (token != null)
            {
                if (token.Type == XPathConstraintLexer.STRING
                    || token.Type == XPathConstraintLexer.INCOMPLETE_STRING)
                {
                    return false;
                }
            }
            return Array.IndexOf(chars, c) >= 0;
        }

        public SyntaxColoringString GetSyntaxColoringString(string text)
        {
            SyntaxColoringString result = new SyntaxColoringString();
            XPathConstraintLexer lexer = XPathConstraint.CreateLexer(text);
            CommonTokenStream tokens = new Utility.FilledTokenStream(lexer);
            int parsedLength = 0;

            // Every token is added in order with one style, so coloring follows the token
            // sequence.
            foreach (IToken token in tokens.GetTokens())
            {
                // Running length of all token text, compared with the input length after the loop.
                parsedLength += token.Text.Length;
                SyntaxColoringStyle style = StyleSheet.DefaultStyle;
                switch (token.Type)
                {
                    case 6:
                    case 7:
                    case 12:
                        style = StyleSheet.KeywordStyle;
                        break;
                    case 9:
                    case 10:
                    case 11:
                    case 21:
                        // Quoted literals shaped like "'[%CurrentUser%]'" get the token style;
                        // other literals of these types get the literal style.
                        if (token.Text.StartsWith("'[%") && token.Text.EndsWith("%]'"))
                        {
                            style = StyleSheet.XasTokenStyle;
                        }
                        else
                        {
                            style = StyleSheet.LiteralStyle;
                        }
                        break;
                    case 15:
                        // For this type, "id" is colored as a keyword and allowed function names
                        // as functions; any other text is colored as an identifier.
                        if (token.Text == "id")
                        {
                            style = StyleSheet.KeywordStyle;
                        }
                        else if (Array.IndexOf(FunctionCallExpr.ALLOWED_FUNCTION_NAMES, token.Text) > -1)
                        {
                            style = StyleSheet.FunctionStyle;
                        }
                        else
                        {
                            style = StyleSheet.IdentifierStyle;
                        }
                        break;
                    case 19:
                    case 23:
                        style = StyleSheet.IdentifierStyle;
                        break;
                    case 13:
                    case 25:
                        style = StyleSheet.VariableStyle;
                        break;
                    default:
                        break;
                }
                result.AddItem(new SyntaxColoringItem(token.Text, style));
            }

            // catch-all for any unparsed parts. Useful when Antlr 3 fails
            // due to a syntax error.
            if (parsedLength != text.Length)
            {
                // If the text is 20 characters and the tokens cover 15, the last 5 are added as
                // one default-styled item.
                result.AddItem(new SyntaxColoringItem(text.Substring(parsedLength), StyleSheet.DefaultStyle));
            }

            return result;
        }

        public ErrorCollection CheckForErrors(string text)
        {
            XPathConstraint constraint = XPathConstraint.FromString(text);
            if (constraint == null)
            {
                // Blank text reports no errors.
                return new ErrorCollection();
            }
            // The constraint is post-processed against this language's context before it is
            // checked.
            constraint.PostProcess(context);
            return constraint.CheckForErrors(context);
        }

        #region Object methods

        public override string ToString()
        {
            if (this.Context == null || this.Context.ContextObject == null)
            {
                return base.ToString();
            }
            return "XPathConstraintLanguage, ContextObject = " + this.Context.ContextObject;
        }

        public override bool Equals(object obj)
        {
            XPathConstraintLanguage other = obj as XPathConstraintLanguage;
            // Languages are equal when their contexts are equal; GetHashCode uses the context too,
            // so the two agree.
            return other != null && other.Context.Equals(this.Context);
        }

        public override int GetHashCode()
        {
            return this.Context.GetHashCode();
        }

        #endregion
    }
}
