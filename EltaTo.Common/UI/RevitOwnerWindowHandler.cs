using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace EltaTo.Common.UI
{
    /// <summary>
    /// The host's main window, as the owner of the add-ins' windows.
    /// </summary>
    public class RevitOwnerWindowHandler
    {
        public IntPtr Handle { get; }

        public RevitOwnerWindowHandler()
        {
            Handle = Process.GetCurrentProcess().MainWindowHandle;
        }

        /// <summary>
        /// Makes the host's main window the owner of the window.
        /// </summary>
        public static void SetOwner(Window window)
        {
            new WindowInteropHelper(window).Owner = new RevitOwnerWindowHandler().Handle;
        }
    }
}
