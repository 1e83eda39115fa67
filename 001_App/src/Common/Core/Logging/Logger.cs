using System.Diagnostics;

namespace Common.Core.Logging
{
    /// <summary>
    /// Local diagnostics log, written to the trace listeners.
    /// </summary>
    public static class Logger
    {
        public static void Log(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
