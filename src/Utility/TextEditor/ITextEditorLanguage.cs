namespace Zenranix.Modeler.Utility.TextEditor
{
    /// <summary>
    /// What a TextEditorControl asks of the language of its text: the colouring of the tokens, the
    /// errors, and the completion list at the caret with the characters that open and accept it.
    /// </summary>
    public interface ITextEditorLanguage
    {
        AutoCompletionInfo GetAutoCompletionInfo(string text, int cursor, int selectionLength);

        bool IsTriggerChar(char c, string text, int cursor);

        bool IsConfirmChar(char c, string text, int cursor);

        SyntaxColoringString GetSyntaxColoringString(string text);

        ErrorCollection CheckForErrors(string text);
    }
}
