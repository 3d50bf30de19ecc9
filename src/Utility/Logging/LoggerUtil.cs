/*
 * Each wrapper passes its message, format arguments or exception unchanged to the ILogger method
 * of the same name, and keeps no state, so the calls can come in any order.
 */
using System;

namespace Zenranix.Modeler.Utility.Logging
{
    /// <summary>
    /// Logging calls that accept a logger that is not there (yet): a null logger logs nothing.
    /// </summary>
    public static class LoggerUtil
    {
        public static void Info(ILogger logger, string message, params object[] args)
        {
            if (logger != null)
                logger.Info(message, args);
        }

        public static void Error(ILogger logger, string message, params object[] args)
        {
            if (logger != null)
                logger.Error(message, args);
        }

        public static void InfoException(ILogger logger, string message, Exception exception)
        {
            if (logger != null)
                logger.InfoException(message, exception);
        }

        /// <summary>
        /// Only Info, Error and their exception forms have wrappers here, so Trace, Debug and
        /// FatalException still need the caller's own null check.
        /// </summary>
        public static void ErrorException(ILogger logger, string message, Exception exception)
        {
            if (logger != null)
                logger.ErrorException(message, exception);
        }
    }
}
