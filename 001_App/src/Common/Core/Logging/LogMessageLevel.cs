namespace Common.Core.Logging
{
    /// <summary>
    /// Severity of a log line; sent on the wire of ILoggingService, lowest first.
    /// </summary>
    public enum LogMessageLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
