using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Zenranix.Modeler.Utility.Logging
{
    /// <summary>
    /// Hands out loggers that write through NLog, named after the class that asks for one.
    /// </summary>
    public static class LogManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetCurrentClassLogger()
        {
            var type = new StackFrame(1, false).GetMethod().DeclaringType;
            return new NLogLogger(NLog.LogManager.GetLogger(type == null ? "" : type.FullName));
        }

        private sealed class NLogLogger : ILogger
        {
            private readonly NLog.Logger logger;

            public NLogLogger(NLog.Logger logger)
            {
                this.logger = logger;
            }

            public bool IsTraceEnabled
            {
                get { return logger.IsTraceEnabled; }
            }

            public void Trace(string message, params object[] args)
            {
                logger.Trace(message, args);
            }

            public void Debug(string message, params object[] args)
            {
                logger.Debug(message, args);
            }

            public void Info(string message, params object[] args)
            {
                logger.Info(message, args);
            }

            public void Error(string message, params object[] args)
            {
                logger.Error(message, args);
            }

            public void InfoException(string message, Exception exception)
            {
                logger.Info(exception, message);
            }

            public void ErrorException(string message, Exception exception)
            {
                logger.Error(exception, message);
            }

            public void FatalException(string message, Exception exception)
            {
                logger.Fatal(exception, message);
            }
        }
    }
}
