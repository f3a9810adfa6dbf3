using System.Windows;
using Autodesk.Revit.UI;

namespace EltaTo.Common.UI
{
    public static class WindowDialogExtensions
    {
        /// <summary>
        /// Shows the window as a dialog over the host's main window; the dialog's result.
        /// </summary>
        public static bool? ShowWindowAsDialog(this UIApplication uiApp, Window window)
        {
            RevitOwnerWindowHandler.SetOwner(window);
            return window.ShowDialog();
        }
    }
}
