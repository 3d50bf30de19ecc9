using System.Windows.Forms;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// Binds a string field of a form to a TextEditorControl in the given language: every change of
    /// the text is written to the field at once.
    /// </summary>
    public class TextEditorController : NormalEditController<string>
    {
        private ITextEditorLanguage language;
        private int height;
        private TextEditorControl editor;

        public TextEditorController(ITextEditorLanguage language, bool showLabel = true)
            : base(showLabel)
        {
            this.language = language;
            this.height = 100;
        }

        /// <summary>
        /// Sets the height of the editor.
        /// </summary>
        public TextEditorController SetHeight(int height)
        {
            this.height = height;
            return this;
        }

        public override bool IsResizable
        {
            get { return true; }
        }

        protected override Control CreateEditControl()
        {
            editor = new TextEditorControl { Height = height };
            editor.SetLanguage(language);
            editor.TextChangedEvent += text => Property.SetValue(text);
            return editor;
        }

        protected override void UpdateEditControl()
        {
            // The editor holds line ends as "\n" only.
            string text = (Property.GetValue() ?? "").Replace("\r\n", "\n");
            if (editor.Text != text)
                editor.Text = text;
            editor.ReadOnly = !Property.IsEditable;
        }

        /// <summary>
        /// The editor takes another language (a context that another field changed) while the user is
        /// not typing in it; the one typed into keeps its language, caret and completion list.
        /// </summary>
        internal override void TakeOver(NormalEditController<string> other)
        {
            ITextEditorLanguage newLanguage = ((TextEditorController)other).language;
            if (!Equals(newLanguage, language) && !editor.ContainsFocus)
            {
                language = newLanguage;
                editor.SetLanguage(language);
            }
        }

        /// <summary>
        /// Controllers with the same language and height are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TextEditorController;
            return other != null && base.Equals(other) && Equals(other.language, language) && other.height == height;
        }

        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            result = (result * 397) ^ (language != null ? language.GetHashCode() : 0);
            return (result * 397) ^ height;
        }
    }
}
