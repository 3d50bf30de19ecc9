namespace Zenranix.M2EE
{
    /// <summary>
    /// Log levels of the server's log, lowest first. The names are the ones the admin protocol
    /// sends and the ones the Run menu shows.
    /// </summary>
    public enum LogLevel
    {
        trace,
        debug,
        info,
        warning,
        error,
        critical
    }
}
