using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// The colour and font style in which the editor shows a kind of token.
    /// </summary>
    public class SyntaxColoringStyle
    {
        private readonly Color color;
        private readonly FontStyle fontStyle;

        public SyntaxColoringStyle(Color color)
            : this(color, FontStyle.Regular)
        {
        }

        public SyntaxColoringStyle(Color color, FontStyle fontStyle)
        {
            this.color = color;
            this.fontStyle = fontStyle;
        }

        public Color Color
        {
            get { return color; }
        }

        public FontStyle FontStyle
        {
            get { return fontStyle; }
        }
    }

    /// <summary>
    /// A piece of the text (a token as the lexer gives it) and its style.
    /// </summary>
    public class SyntaxColoringItem
    {
        private readonly string text;
        private readonly SyntaxColoringStyle style;

        public SyntaxColoringItem(string text, SyntaxColoringStyle style)
        {
            this.text = text;
            this.style = style;
        }

        public string Text
        {
            get { return text; }
        }

        public SyntaxColoringStyle Style
        {
            get { return style; }
        }
    }

    /// <summary>
    /// The whole text as consecutive styled pieces, in order.
    /// </summary>
    public class SyntaxColoringString
    {
        private readonly List<SyntaxColoringItem> items = new List<SyntaxColoringItem>();

        public void AddItem(SyntaxColoringItem item)
        {
            items.Add(item);
        }

        public IList<SyntaxColoringItem> Items
        {
            get { return items; }
        }
    }
}
