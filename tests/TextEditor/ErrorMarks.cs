using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Zenranix.Modeler.Tests.TextEditor
{
    /// <summary>
    /// The characters of a text editor's box that carry the error mark (red and underlined), read
    /// from the box's RTF: under Mono, SelectionFont and SelectionColor of a one-character
    /// selection next to a one-character run report the neighbour's format.
    /// </summary>
    public static class ErrorMarks
    {
        private static readonly Regex ColorEntry = new Regex(@"\\red(\d+)\\green(\d+)\\blue(\d+);");
        private static readonly Regex Token = new Regex(@"\\([a-z]+)(-?\d+)? ?|\\'[0-9a-f]{2}|\\[\\{}]|[{}]|\r?\n|[^\\{}\r\n]");

        public static int[] Of(RichTextBox box)
        {
            string rtf = box.Rtf;
            int red = -1;
            int colorTable = rtf.IndexOf("{\\colortbl");
            if (colorTable >= 0)
            {
                string table = rtf.Substring(colorTable, rtf.IndexOf('}', colorTable) - colorTable);
                // Entry 0 is the default colour when the table starts with ";" (Mono writes the
                // colours it uses from 0 on).
                int index = table.StartsWith("{\\colortbl;") ? 1 : 0;
                foreach (Match entry in ColorEntry.Matches(table))
                {
                    if (entry.Groups[1].Value == "255" && entry.Groups[2].Value == "0" && entry.Groups[3].Value == "0")
                        red = index;
                    index++;
                }
            }

            var marked = new List<int>();
            int position = 0, color = 0;
            bool underline = false;
            int body = rtf.IndexOf("\\pard");
            foreach (Match token in Token.Matches(rtf.Substring(body)))
            {
                string word = token.Groups[1].Value;
                if (word == "cf")
                    color = int.Parse(token.Groups[2].Value);
                else if (word == "ul")
                    underline = token.Groups[2].Value != "0";
                else if (word == "ulnone")
                    underline = false;
                else if (word == "par" || word == "line")
                    position++;
                else if (word == "" && token.Value != "{" && token.Value != "}" && !token.Value.EndsWith("\n"))
                {
                    // A character of the text (a line break in the RTF itself is none).
                    if (underline && color == red)
                        marked.Add(position);
                    position++;
                }
            }
            // The last \par ends the text; it is no character of it.
            marked.RemoveAll(p => p >= box.TextLength);
            return marked.ToArray();
        }
    }
}
