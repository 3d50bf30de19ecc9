using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.Tests.TextEditor
{
    public class TextEditorControlTests
    {
        /// <summary>
        /// A language whose only error is the word "bad", reported at its line, column and length as
        /// the parsers report their errors.
        /// </summary>
        private class BadWordLanguage : ITextEditorLanguage
        {
            public AutoCompletionInfo GetAutoCompletionInfo(string text, int cursor, int selectionLength)
            {
                return new AutoCompletionInfo(new AutoCompletionItem[0], "", TextRange.FromCursor(text, cursor, selectionLength));
            }

            public bool IsTriggerChar(char c, string text, int cursor)
            {
                return false;
            }

            public bool IsConfirmChar(char c, string text, int cursor)
            {
                return false;
            }

            public SyntaxColoringString GetSyntaxColoringString(string text)
            {
                var coloring = new SyntaxColoringString();
                coloring.AddItem(new SyntaxColoringItem(text, new SyntaxColoringStyle(Color.Blue)));
                return coloring;
            }

            public ErrorCollection CheckForErrors(string text)
            {
                var errors = new ErrorCollection();
                string[] lines = text.Split('\n');
                for (int line = 0; line < lines.Length; line++)
                {
                    int column = lines[line].IndexOf("bad", StringComparison.Ordinal);
                    if (column >= 0)
                        errors.AddError("'bad' is not allowed.", new TextRange(line + 1, column, 3));
                }
                return errors;
            }
        }

        /// <summary>
        /// The error of the second line is marked (red, underlined) on exactly its three characters;
        /// once the text is valid no character is marked, and each text reaches TextChangedEvent.
        /// </summary>
        [Fact]
        public void MarksTheErrorsAtTheirRangesAndNoneForValidText()
        {
            using (var form = new Form())
            {
                var editor = new TextEditorControl();
                form.Controls.Add(editor);
                editor.SetLanguage(new BadWordLanguage());
                string changed = null;
                editor.TextChangedEvent += text => changed = text;
                form.Show();
                RichTextBox box = editor.Controls.OfType<RichTextBox>().Single();

                editor.Text = "1 +\n2 + bad";
                Application.DoEvents();
                Assert.Equal("1 +\n2 + bad", changed);
                Assert.Equal(new[] { 8, 9, 10 }, MarkedCharacters(box));

                editor.Text = "1 +\n2 + 3";
                Application.DoEvents();
                Assert.Equal("1 +\n2 + 3", changed);
                Assert.Empty(MarkedCharacters(box));
            }
        }

        private static int[] MarkedCharacters(RichTextBox box)
        {
            return Enumerable.Range(0, box.TextLength).Where(i =>
            {
                box.Select(i, 1);
                return box.SelectionFont.Underline && box.SelectionColor.ToArgb() == Color.Red.ToArgb();
            }).ToArray();
        }
    }
}
