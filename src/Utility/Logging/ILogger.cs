using System;

namespace Zenranix.Modeler.Utility.Logging
{
    /// <summary>
    /// A logger of the program; messages with arguments are format strings.
    /// </summary>
    public interface ILogger
    {
        bool IsTraceEnabled { get; }

        void Trace(string message, params object[] args);

        void Debug(string message, params object[] args);

        void Info(string message, params object[] args);

        void Error(string message, params object[] args);

        void InfoException(string message, Exception exception);

        void ErrorException(string message, Exception exception);

        void FatalException(string message, Exception exception);
    }
}
