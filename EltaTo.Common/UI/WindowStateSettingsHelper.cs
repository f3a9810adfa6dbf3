using System.Windows;

namespace EltaTo.Common.UI
{
    public static class WindowStateSettingsHelper
    {
        /// <summary>
        /// Opens the window with its top left corner at the mouse pointer.
        /// </summary>
        public static void SetFormLocationByMouse(Window window)
        {
            var position = System.Windows.Forms.Cursor.Position;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = position.X;
            window.Top = position.Y;
        }
    }
}
