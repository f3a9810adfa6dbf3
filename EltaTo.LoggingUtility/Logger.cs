using System;
using System.Diagnostics;

namespace EltaTo.LoggingUtility
{
    /// <summary>
    /// Writes log lines to the trace listeners.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Writes the message followed by the exception's text.
        /// </summary>
        public static void WriteLine(string message, Exception ex)
        {
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}: {ex}");
        }
    }
}
