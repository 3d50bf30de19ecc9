using System;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The outcome of an operation: successful, failed (with an error message and maybe the exception
    /// that caused it) or cancelled by the user.
    /// </summary>
    public partial class Result
    {
        internal Result(bool successful, bool cancelled, string errorMessage, Exception exception)
        {
            Successful = successful;
            Cancelled = cancelled;
            ErrorMessage = errorMessage;
            Exception = exception;
        }

        public bool Successful { get; protected set; }

        public bool Cancelled { get; protected set; }

        /// <summary>
        /// Neither successful nor cancelled.
        /// </summary>
        public bool Failed
        {
            get { return !Successful && !Cancelled; }
        }

        public string ErrorMessage { get; protected set; }

        public Exception Exception { get; protected set; }

        public static Result Success()
        {
            return new Result(true, false, null, null);
        }

        public static Result<T> Success<T>(T value)
        {
            return new Result<T>(true, false, null, null, value);
        }

        /// <summary>
        /// A failure; with arguments the message is a format string.
        /// </summary>
        [StringFormatMethod("errorMessage")]
        public static Result Failure(string errorMessage, params object[] args)
        {
            return new Result(false, false, Format(errorMessage, args), null);
        }

        [StringFormatMethod("errorMessage")]
        public static Result<T> Failure<T>(string errorMessage, params object[] args)
        {
            return new Result<T>(false, false, Format(errorMessage, args), null, default(T));
        }

        /// <summary>
        /// A failure caused by the given exception (which may be null), with the given message.
        /// </summary>
        public static Result<T> Failure<T>(Exception exception, string errorMessage)
        {
            return new Result<T>(false, false, errorMessage, exception, default(T));
        }

        public static Result Cancel()
        {
            return new Result(false, true, null, null);
        }

        public static Result<T> Cancel<T>()
        {
            return new Result<T>(false, true, null, null, default(T));
        }

        /// <summary>
        /// Successful when the condition holds, otherwise a failure with the given message.
        /// </summary>
        public static Result Conditional(bool condition, string errorMessage)
        {
            return condition ? Success() : Failure(errorMessage);
        }

        /// <summary>
        /// Runs the check only when the condition holds; otherwise there is nothing to check.
        /// </summary>
        public static Result CheckIf(bool condition, Func<Result> check)
        {
            return condition ? check() : Success();
        }

        /// <summary>
        /// This result if it is not successful; otherwise the result of the next check, which is
        /// only run then.
        /// </summary>
        public Result And(Func<Result> next)
        {
            return Successful ? next() : this;
        }

        public Result WithException(Exception exception)
        {
            return new Result(Successful, Cancelled, ErrorMessage, exception);
        }

        /// <summary>
        /// The same outcome, carrying a value.
        /// </summary>
        public Result<T> WithValue<T>(T value)
        {
            return new Result<T>(Successful, Cancelled, ErrorMessage, Exception, value);
        }

        public override string ToString()
        {
            if (Successful)
                return "Success";
            return Cancelled ? "Cancelled" : "Failure: " + ErrorMessage;
        }

        private static string Format(string errorMessage, object[] args)
        {
            return args == null || args.Length == 0 ? errorMessage : string.Format(errorMessage, args);
        }
    }

    /// <summary>
    /// A result that carries a value when it is successful.
    /// </summary>
    public interface IResult<out T>
    {
        bool Successful { get; }
        bool Cancelled { get; }
        bool Failed { get; }
        T Value { get; }
        Exception Exception { get; }
        string ErrorMessage { get; }
    }

    public class Result<T> : Result, IResult<T>
    {
        internal Result(bool successful, bool cancelled, string errorMessage, Exception exception, T value)
            : base(successful, cancelled, errorMessage, exception)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public new Result<T> WithException(Exception exception)
        {
            return new Result<T>(Successful, Cancelled, ErrorMessage, exception, Value);
        }

        /// <summary>
        /// The same outcome without the value.
        /// </summary>
        public Result WithoutValue()
        {
            return new Result(Successful, Cancelled, ErrorMessage, Exception);
        }
    }
}
