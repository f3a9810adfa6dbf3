using System;
using System.Threading;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Records the errors that no code caught in the host's process; once one is recorded the
    /// commands stop before they touch a document.
    /// </summary>
    public static class GlobalErrorHandler
    {
        private static int _errors;

        static GlobalErrorHandler()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Interlocked.Increment(ref _errors);
        }

        public static bool HaveGlobalErrors()
        {
            return _errors > 0;
        }
    }
}
