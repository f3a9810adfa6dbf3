using System;
using System.Diagnostics;

namespace EltaTo.Utilities.ErrorLogUtils
{
    /// <summary>
    /// Logs errors that are caught and not shown, to the trace listeners.
    /// </summary>
    public static class ErrorLogger
    {
        public static void LogError(Exception exception)
        {
            Trace.TraceError($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {exception}");
        }
    }
}
