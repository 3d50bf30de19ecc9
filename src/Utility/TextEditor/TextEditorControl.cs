using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// The editor of expressions, XPath constraints and queries: a RichTextBox whose text the
    /// language colours token by token, whose errors it marks (red and underlined, the message as a
    /// tool tip) and that shows the language's completion list at the caret, opened by a trigger
    /// character or Ctrl+Space and accepted by Enter, Tab, a double click or a confirm character.
    /// </summary>
    public class TextEditorControl : UserControl
    {
        private static readonly Color ErrorColor = Color.Red;

        private readonly RichTextBox textBox;
        private readonly ListBox completionList;
        private readonly ToolTip toolTip;
        private ITextEditorLanguage language;
        private AutoCompletionInfo completionInfo;
        private List<TextEditorError> errors = new List<TextEditorError>();
        private bool updating;
        private bool triggerPending;
        private string toolTipText = "";

        /// <summary>
        /// Raised with the new text whenever the user or the program changes the text.
        /// </summary>
        public event Action<string> TextChangedEvent;

        public TextEditorControl()
        {
            textBox = new RichTextBox
            {
                Dock = DockStyle.Fill,
                AcceptsTab = false,
                DetectUrls = false,
                WordWrap = true,
                HideSelection = false,
                Font = new Font(FontFamily.GenericMonospace, 9.75f)
            };
            textBox.TextChanged += OnTextBoxTextChanged;
            textBox.KeyDown += OnTextBoxKeyDown;
            textBox.KeyPress += OnTextBoxKeyPress;
            textBox.MouseDown += (s, e) => { HideCompletionList(); textBox.Focus(); };
            textBox.MouseMove += OnTextBoxMouseMove;

            completionList = new ListBox
            {
                Visible = false,
                DrawMode = DrawMode.OwnerDrawFixed,
                IntegralHeight = false,
                TabStop = false,
                Font = textBox.Font
            };
            completionList.ItemHeight = Math.Max(18, completionList.Font.Height + 2);
            completionList.DrawItem += OnCompletionListDrawItem;
            completionList.DoubleClick += (s, e) => InsertSelectedItem();
            completionList.KeyDown += OnCompletionListKeyDown;

            toolTip = new ToolTip();

            Controls.Add(completionList);
            Controls.Add(textBox);
            Padding = new Padding(1);
            Size = new Size(300, 150);
        }

        /// <summary>
        /// The language that colours, checks and completes the text; the text is shown anew in it.
        /// </summary>
        public void SetLanguage(ITextEditorLanguage language)
        {
            this.language = language;
            HideCompletionList();
            UpdateColoringAndErrors();
        }

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value ?? ""; }
        }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set
            {
                textBox.ReadOnly = value;
                if (value)
                    HideCompletionList();
            }
        }

        public new bool Focus()
        {
            return textBox.Focus();
        }

        protected override void OnLeave(EventArgs e)
        {
            HideCompletionList();
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }

        private void OnTextBoxTextChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            UpdateColoringAndErrors();

            if (triggerPending)
            {
                triggerPending = false;
                ShowCompletionList();
            }
            else if (completionList.Visible)
            {
                ShowCompletionList(true);
            }

            if (TextChangedEvent != null)
                TextChangedEvent(textBox.Text);
        }

        /// <summary>
        /// Colours the text by the language's tokens and marks the ranges of its errors. The caret
        /// and selection stay where they were.
        /// </summary>
        private void UpdateColoringAndErrors()
        {
            string text = textBox.Text;
            errors = new List<TextEditorError>();
            if (language != null && text.Trim() != "")
                errors.AddRange(language.CheckForErrors(text));

            updating = true;
            int selectionStart = textBox.SelectionStart;
            int selectionLength = textBox.SelectionLength;
            try
            {
                textBox.SelectAll();
                textBox.SelectionFont = textBox.Font;
                textBox.SelectionColor = textBox.ForeColor;

                if (language != null)
                {
                    int position = 0;
                    foreach (SyntaxColoringItem item in language.GetSyntaxColoringString(text).Items)
                    {
                        int length = Math.Min(item.Text.Length, text.Length - position);
                        if (length <= 0)
                            break;
                        if (item.Style != null)
                            SetStyle(position, length, item.Style.Color, item.Style.FontStyle);
                        position += length;
                    }
                }

                foreach (TextEditorError error in errors)
                {
                    int start, length;
                    if (GetMarkedRange(error.Range, text, out start, out length))
                    {
                        textBox.Select(start, length);
                        FontStyle style = textBox.SelectionFont == null ? FontStyle.Regular : textBox.SelectionFont.Style;
                        SetStyle(start, length, ErrorColor, style | FontStyle.Underline);
                    }
                }
            }
            finally
            {
                textBox.Select(selectionStart, selectionLength);
                updating = false;
            }
        }

        private void SetStyle(int start, int length, Color color, FontStyle fontStyle)
        {
            textBox.Select(start, length);
            textBox.SelectionColor = color;
            textBox.SelectionFont = fontStyle == textBox.Font.Style ? textBox.Font : new Font(textBox.Font, fontStyle);
        }

        /// <summary>
        /// The characters that mark an error: its range within the text, at least one character so
        /// that an error at a place (such as the end of the text) shows; nothing for an error of no
        /// place or of an empty text.
        /// </summary>
        private static bool GetMarkedRange(TextRange range, string text, out int start, out int length)
        {
            start = 0;
            length = 0;
            if (range == null || range.IsEmpty || text.Length == 0)
                return false;

            start = range.ToCursor(text);
            length = Math.Min(range.Length, text.Length - start);
            if (length <= 0)
            {
                length = 1;
                if (start >= text.Length)
                    start = text.Length - 1;
            }
            return true;
        }

        private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
        {
            string text = textBox.Text;
            int index = textBox.GetCharIndexFromPosition(e.Location);
            var messages = new List<string>();
            foreach (TextEditorError error in errors)
            {
                int start, length;
                if (GetMarkedRange(error.Range, text, out start, out length) && index >= start && index < start + length)
                    messages.Add(error.Message);
            }
            string newText = string.Join(Environment.NewLine, messages.ToArray());
            if (newText != toolTipText)
            {
                toolTipText = newText;
                toolTip.SetToolTip(textBox, newText);
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.Space)
            {
                if (language != null && !textBox.ReadOnly)
                    ShowCompletionList();
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            if (!completionList.Visible)
                return;

            switch (e.KeyCode)
            {
                case Keys.Up:
                    MoveCompletionSelection(-1);
                    break;
                case Keys.Down:
                    MoveCompletionSelection(1);
                    break;
                case Keys.PageUp:
                    MoveCompletionSelection(-VisibleItemCount());
                    break;
                case Keys.PageDown:
                    MoveCompletionSelection(VisibleItemCount());
                    break;
                case Keys.Enter:
                case Keys.Tab:
                    InsertSelectedItem();
                    break;
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    // The caret leaves the word: the list closes and the key moves the caret.
                    HideCompletionList();
                    return;
                default:
                    return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Once the list has the focus (a click on it), Enter accepts it.
        /// </summary>
        private void OnCompletionListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                InsertSelectedItem();
            else
                return;
            e.Handled = true;
        }

        /// <summary>
        /// Escape closes an open completion list, from the box or the list, before a dialog's Cancel
        /// button takes the key; with no list open it is the dialog's.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData != Keys.Escape || !completionList.Visible)
                return base.ProcessDialogKey(keyData);
            HideCompletionList();
            textBox.Focus();
            return true;
        }

        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (language == null || textBox.ReadOnly || char.IsControl(e.KeyChar))
                return;

            string text = textBox.Text;
            int cursor = textBox.SelectionStart;
            if (completionList.Visible && language.IsConfirmChar(e.KeyChar, text, cursor))
                InsertSelectedItem();

            // The list opens once the character is in the text (see OnTextBoxTextChanged).
            triggerPending = language.IsTriggerChar(e.KeyChar, textBox.Text, textBox.SelectionStart);
        }

        private int VisibleItemCount()
        {
            return Math.Max(1, completionList.ClientSize.Height / completionList.ItemHeight);
        }

        private void MoveCompletionSelection(int delta)
        {
            if (completionList.Items.Count == 0)
                return;
            int index = completionList.SelectedIndex + delta;
            completionList.SelectedIndex = Math.Max(0, Math.Min(completionList.Items.Count - 1, index));
        }

        /// <summary>
        /// Asks the language for the items at the caret and shows those that start with the typed
        /// prefix under the word being completed, the one that the typed word names selected (else the
        /// first); hides the list when none does, or when a refresh finds no word: a character that
        /// ends the word (such as ')') closes the list, as typing past a word does.
        /// </summary>
        private void ShowCompletionList(bool refresh = false)
        {
            if (language == null)
                return;

            string text = textBox.Text;
            completionInfo = language.GetAutoCompletionInfo(text, textBox.SelectionStart, textBox.SelectionLength);

            var matching = new List<AutoCompletionItem>();
            foreach (AutoCompletionItem item in completionInfo.Items)
            {
                if (item.Text.StartsWith(completionInfo.Prefix, StringComparison.OrdinalIgnoreCase))
                    matching.Add(item);
            }
            if (matching.Count == 0 || refresh && completionInfo.Prefix.Length == 0)
            {
                HideCompletionList();
                return;
            }

            completionList.BeginUpdate();
            completionList.Items.Clear();
            foreach (AutoCompletionItem item in matching)
                completionList.Items.Add(item);
            completionList.SelectedIndex = Math.Max(0, matching.FindIndex(i => i.Text.Equals(completionInfo.Prefix, StringComparison.OrdinalIgnoreCase)));
            completionList.EndUpdate();

            int width = 150;
            using (Graphics graphics = completionList.CreateGraphics())
            {
                foreach (AutoCompletionItem item in matching)
                    width = Math.Max(width, (int)graphics.MeasureString(item.DisplayText, completionList.Font).Width + completionList.ItemHeight + 24);
            }
            int height = Math.Min(matching.Count, 8) * completionList.ItemHeight + 4;

            int start = completionInfo.Range == null ? textBox.SelectionStart : completionInfo.Range.ToCursor(text);
            Point caret = textBox.GetPositionFromCharIndex(Math.Min(start, Math.Max(0, text.Length - 1)));
            if (start >= text.Length && text.Length > 0)
            {
                // After the last character: the position of that character, one character on.
                caret = textBox.GetPositionFromCharIndex(text.Length - 1);
                if (text[text.Length - 1] == '\n')
                    caret = new Point(0, caret.Y + textBox.Font.Height);
                else
                    caret.X += TextRenderer.MeasureText(text.Substring(text.Length - 1), textBox.Font).Width;
            }
            var location = new Point(textBox.Left + caret.X, textBox.Top + caret.Y + textBox.Font.Height + 2);
            width = Math.Min(width, ClientSize.Width);
            height = Math.Min(height, ClientSize.Height);
            location.X = Math.Max(0, Math.Min(location.X, ClientSize.Width - width));
            if (location.Y + height > ClientSize.Height)
                location.Y = Math.Max(0, textBox.Top + caret.Y - height);

            completionList.Bounds = new Rectangle(location, new Size(width, height));
            completionList.Visible = true;
            completionList.BringToFront();
        }

        private void HideCompletionList()
        {
            completionList.Visible = false;
            completionInfo = null;
        }

        /// <summary>
        /// Puts the chosen item's text in place of the completion range.
        /// </summary>
        private void InsertSelectedItem()
        {
            var item = completionList.SelectedItem as AutoCompletionItem;
            AutoCompletionInfo info = completionInfo;
            HideCompletionList();
            if (item == null || info == null)
                return;

            string text = textBox.Text;
            int start, length;
            if (info.Range == null || info.Range.IsEmpty)
            {
                start = textBox.SelectionStart;
                length = textBox.SelectionLength;
            }
            else
            {
                start = info.Range.ToCursor(text);
                length = Math.Max(0, Math.Min(info.Range.Length, text.Length - start));
            }
            textBox.Select(start, length);
            textBox.SelectedText = item.Text;
            textBox.Select(start + item.Text.Length, 0);
            textBox.Focus();
        }

        private void OnCompletionListDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= completionList.Items.Count)
                return;

            var item = (AutoCompletionItem)completionList.Items[e.Index];
            int imageSize = e.Bounds.Height - 2;
            if (item.Image != null)
                e.Graphics.DrawImage(item.Image, new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, imageSize, imageSize));
            var textBounds = new Rectangle(e.Bounds.Left + imageSize + 4, e.Bounds.Top, e.Bounds.Width - imageSize - 4, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, item.DisplayText, e.Font, textBounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
            e.DrawFocusRectangle();
        }
    }
}
