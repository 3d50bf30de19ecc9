using System.Collections.Generic;
using System.Drawing;

namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// An entry of the completion list: the text it puts in, the text the list shows (the same
    /// unless given) and an optional image.
    /// </summary>
    public class AutoCompletionItem
    {
        private readonly string text;
        private readonly string displayText;
        private readonly Image image;

        public AutoCompletionItem(string text)
            : this(text, text, null)
        {
        }

        public AutoCompletionItem(string text, Image image)
            : this(text, text, image)
        {
        }

        public AutoCompletionItem(string text, string displayText)
            : this(text, displayText, null)
        {
        }

        public AutoCompletionItem(string text, string displayText, Image image)
        {
            this.text = text;
            this.displayText = displayText ?? text;
            this.image = image;
        }

        public string Text
        {
            get { return text; }
        }

        public string DisplayText
        {
            get { return displayText; }
        }

        public Image Image
        {
            get { return image; }
        }

        public override string ToString()
        {
            return displayText;
        }
    }

    /// <summary>
    /// What a language offers at the caret: the items, the part of the word already typed
    /// (the prefix) and the range of the text that a chosen item replaces.
    /// </summary>
    public class AutoCompletionInfo
    {
        private readonly List<AutoCompletionItem> items;
        private readonly string prefix;
        private readonly TextRange range;

        public AutoCompletionInfo(IEnumerable<AutoCompletionItem> items, string prefix, TextRange range)
        {
            this.items = new List<AutoCompletionItem>(items);
            this.prefix = prefix ?? "";
            this.range = range;
        }

        public IList<AutoCompletionItem> Items
        {
            get { return items; }
        }

        public string Prefix
        {
            get { return prefix; }
        }

        public TextRange Range
        {
            get { return range; }
        }
    }
}
