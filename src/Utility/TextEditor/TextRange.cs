using System;

namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// A stretch of an editor's text as the ANTLR tokens give it: a line (counted from 1), a
    /// column in that line (counted from 0) and a length in characters.
    /// </summary>
    public class TextRange
    {
        /// <summary>
        /// The range of nothing: errors that belong to no particular place of the text.
        /// </summary>
        public static readonly TextRange Empty = new TextRange(0, 0, 0);

        private readonly int line;
        private readonly int column;
        private readonly int length;

        public TextRange(int line, int column, int length)
        {
            this.line = line;
            this.column = column;
            this.length = length;
        }

        public int Line
        {
            get { return line; }
        }

        public int Column
        {
            get { return column; }
        }

        public int Length
        {
            get { return length; }
        }

        public bool IsEmpty
        {
            get { return line == 0 && column == 0 && length == 0; }
        }

        /// <summary>
        /// The range at a position of the text: the line and column of cursor, and the selection's
        /// length.
        /// </summary>
        public static TextRange FromCursor(string text, int cursor, int selectionLength)
        {
            int line = 1;
            int lineStart = 0;
            int end = Math.Min(cursor, text.Length);
            for (int i = 0; i < end; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                    lineStart = i + 1;
                }
            }
            return new TextRange(line, cursor - lineStart, selectionLength);
        }

        /// <summary>
        /// The position in text where this range begins. A line past the end of the text gives the
        /// text's length; a column past the end of its line runs on into the next lines, as the
        /// lexers count it.
        /// </summary>
        public int ToCursor(string text)
        {
            int position = 0;
            for (int currentLine = 1; currentLine < line; currentLine++)
            {
                int newline = text.IndexOf('\n', position);
                if (newline < 0)
                    return text.Length;
                position = newline + 1;
            }
            return Math.Max(0, Math.Min(text.Length, position + column));
        }

        public override string ToString()
        {
            return string.Format("line {0}, column {1}, length {2}", line, column, length);
        }
    }
}
