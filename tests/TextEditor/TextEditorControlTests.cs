using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Utility.TextEditor;
using Module = Zenranix.Modeler.Projects.Module;

namespace Zenranix.Modeler.Tests.TextEditor
{
    public class TextEditorControlTests
    {
        /// <summary>
        /// A language whose only error is the word "bad", reported at its line, column and length as
        /// the parsers report their errors, and that completes variables: '$' opens the list, a
        /// space accepts the chosen item in place of the word typed so far.
        /// </summary>
        private class TestLanguage : ITextEditorLanguage
        {
            public AutoCompletionInfo GetAutoCompletionInfo(string text, int cursor, int selectionLength)
            {
                int start = text.LastIndexOf('$', Math.Max(0, cursor - 1));
                string prefix = start < 0 ? "" : text.Substring(start, cursor - start);
                var items = new[] { new AutoCompletionItem("$Order"), new AutoCompletionItem("$AmountDue"), new AutoCompletionItem("$Amount", "$Amount (Integer)"), new AutoCompletionItem("$Other") };
                return new AutoCompletionInfo(items, prefix, TextRange.FromCursor(text, cursor - prefix.Length, prefix.Length));
            }

            public bool IsTriggerChar(char c, string text, int cursor)
            {
                return c == '$';
            }

            public bool IsConfirmChar(char c, string text, int cursor)
            {
                return c == ' ';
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
                editor.SetLanguage(new TestLanguage());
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

        /// <summary>
        /// Typing "$O" shows the items that start with it; Down and a confirm character put the
        /// second one in place of "$O", followed by the character; a typed word that names an item stays.
        /// </summary>
        [Fact]
        public void CompletionListReplacesTheTypedWordUnlessItNamesAnItem()
        {
            using (var form = new Form())
            {
                var editor = new TextEditorControl();
                form.Controls.Add(editor);
                editor.SetLanguage(new TestLanguage());
                form.Show();
                RichTextBox box = editor.Controls.OfType<RichTextBox>().Single();
                ListBox list = editor.Controls.OfType<ListBox>().Single();

                editor.Text = "1 +\n";
                box.Select(box.TextLength, 0);
                Type(box, "$O");
                Assert.True(list.Visible);
                Assert.Equal(new[] { "$Order", "$Other" }, list.Items.Cast<AutoCompletionItem>().Select(i => i.Text));

                Press(box, Keys.Down);
                Type(box, " ");
                Assert.False(list.Visible);
                Assert.Equal("1 +\n$Other ", editor.Text);

                // "$Amount" names an item that the longer "$AmountDue" comes before: it is the one
                // selected, so a confirm character keeps what was typed.
                Type(box, "$Amount");
                Assert.Equal(new[] { "$AmountDue", "$Amount" }, list.Items.Cast<AutoCompletionItem>().Select(i => i.Text));
                Type(box, " ");
                Assert.Equal("1 +\n$Other $Amount ", editor.Text);
            }
        }

        /// <summary>
        /// Feeds characters to the box as typing does: key down, key press, then the character.
        /// </summary>
        internal static void Type(RichTextBox box, string text)
        {
            foreach (char c in text)
            {
                Press(box, (Keys)char.ToUpperInvariant(c));
                var press = new KeyPressEventArgs(c);
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { press });
                if (!press.Handled)
                    box.SelectedText = c.ToString();
                Application.DoEvents();
            }
        }

        private static void Press(RichTextBox box, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(key) });
            Application.DoEvents();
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

    /// <summary>
    /// The query of a data set open in its editor (DataSetEditor) in the program's main window.
    /// </summary>
    [Collection("Main window")]
    public class DataSetQueryEditorTests : OpenProjectTests
    {
        public DataSetQueryEditorTests(MainWindow window) : base(window)
        {
        }

        /// <summary>
        /// Once Add parameter is cancelled, a click into the query gives its box the focus, as a
        /// click into a text box does, so that typed keys reach it.
        /// </summary>
        [Fact]
        public void AClickIntoTheQueryAfterADialogGivesItTheFocus()
        {
            var module = (Module)MainWindow.Project.UserModules.Single();
            var dataSet = new DataSet(module, "DS_Orders");
            module.AddDocument(dataSet, false, false);
            dataSet.Edit();
            var editor = window.Form.GetActiveTabbedEditorControl();
            Application.DoEvents();
            using (new User().Then("Add parameter", f => User.Press(f, "Cancel")))
                User.PressTool(editor, "Add");
            Application.DoEvents();

            RichTextBox box = User.All(editor).OfType<RichTextBox>().Single();
            foreach (int message in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP at (10, 10)
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { Message.Create(box.Handle, message, (IntPtr)1, (IntPtr)0xA000A) });
            Application.DoEvents();
            Assert.True(box.Focused);
        }
    }
}
