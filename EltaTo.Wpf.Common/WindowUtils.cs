using System.Reflection;
using System.Windows;

namespace EltaTo.Wpf.Common
{
    public static class WindowUtils
    {
        /// <summary>
        /// True while the window is shown with ShowDialog.
        /// </summary>
        public static bool IsModal(Window window)
        {
            var field = typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null && (bool)field.GetValue(window);
        }
    }
}
