namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// How bad a failed validation is. An Error is shown at the control and keeps the form from being
    /// confirmed; a BlockingError also disables the OK button while it lasts.
    /// </summary>
    public enum ValidationType
    {
        Error,
        BlockingError
    }

    /// <summary>
    /// The result of a failed validation of a form field: its kind and the message shown to the user. A
    /// validator returns null when the value is fine.
    /// </summary>
    public class Validation
    {
        public Validation(ValidationType type, string message)
        {
            Type = type;
            Message = message;
        }

        public ValidationType Type { get; private set; }

        public string Message { get; private set; }

        public static Validation Error(string message)
        {
            return new Validation(ValidationType.Error, message);
        }

        public static Validation BlockingError(string message)
        {
            return new Validation(ValidationType.BlockingError, message);
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
