using System;

namespace Zenranix.M2EE
{
    /// <summary>
    /// A failed admin request. IsServerError is true when the server answered with an error
    /// result (its message, cause and stack trace are kept); otherwise the request did not get
    /// an answer and InnerException holds why (a WebException for network failures).
    /// </summary>
    public class M2EEException : Exception
    {
        public M2EEException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        public M2EEException(string requestActionName, string serverMessage, string serverCause, string serverStackTrace)
            : base("Request '" + requestActionName + "' failed: " + serverMessage)
        {
            IsServerError = true;
            RequestActionName = requestActionName;
            ServerMessage = serverMessage;
            ServerCause = serverCause;
            ServerStackTrace = serverStackTrace;
        }

        public bool IsServerError { get; private set; }
        public string RequestActionName { get; private set; }
        public string ServerMessage { get; private set; }
        public string ServerCause { get; private set; }
        public string ServerStackTrace { get; private set; }
    }

    /// <summary>
    /// The server process ended before its admin port answered; ServerLog holds what it wrote.
    /// </summary>
    public class UnableToStartServerException : M2EEException
    {
        public UnableToStartServerException(string serverLog)
            : base("The server process exited during startup.")
        {
            ServerLog = serverLog;
        }

        public string ServerLog { get; private set; }
    }

    /// <summary>
    /// The admin port is taken by another program.
    /// </summary>
    public class PortInUseException : M2EEException
    {
        public PortInUseException(int port)
            : base("Port " + port + " is already in use.")
        {
            Port = port;
        }

        public int Port { get; private set; }
    }

    /// <summary>
    /// The JVM could not run the server: it is missing or too old for the server's classes.
    /// </summary>
    public class InvalidJdkException : M2EEException
    {
        public InvalidJdkException(string message)
            : base(message)
        {
        }
    }
}
