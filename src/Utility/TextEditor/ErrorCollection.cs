using System.Collections;
using System.Collections.Generic;

namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// One message of an ErrorCollection and the range of the text it is about.
    /// </summary>
    public class TextEditorError
    {
        private readonly string message;
        private readonly TextRange range;

        public TextEditorError(string message, TextRange range)
        {
            this.message = message;
            this.range = range ?? TextRange.Empty;
        }

        public string Message
        {
            get { return message; }
        }

        public TextRange Range
        {
            get { return range; }
        }
    }

    /// <summary>
    /// The errors that the parsers and the syntax tree checks find in a text, each at its range;
    /// the text editor marks them.
    /// </summary>
    public class ErrorCollection : IEnumerable<TextEditorError>
    {
        private readonly List<TextEditorError> errors = new List<TextEditorError>();

        public void AddError(string message, TextRange range)
        {
            errors.Add(new TextEditorError(message, range));
        }

        public bool HasErrors
        {
            get { return errors.Count > 0; }
        }

        /// <summary>
        /// The collection holds errors only (AddError is the one way in), so it has no warnings.
        /// </summary>
        public bool HasWarnings
        {
            get { return false; }
        }

        public IEnumerator<TextEditorError> GetEnumerator()
        {
            return errors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
