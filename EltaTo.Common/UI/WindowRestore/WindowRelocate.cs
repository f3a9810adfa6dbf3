using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace EltaTo.Common.UI.WindowRestore
{
    /// <summary>
    /// Reads and sets a window's place on the screen by its handle, in screen pixels.
    /// </summary>
    public static class WindowRelocate
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr handle, out Rect rect);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr handle, int x, int y, int width, int height, bool repaint);

        /// <summary>
        /// The window's top left corner.
        /// </summary>
        public static Point GetPlace(IntPtr handle)
        {
            GetWindowRect(handle, out var rect);
            return new Point(rect.Left, rect.Top);
        }

        /// <summary>
        /// Moves the window to the rectangle's corner and gives it the rectangle's size.
        /// </summary>
        public static void Relocate(IntPtr handle, Rectangle place)
        {
            MoveWindow(handle, place.X, place.Y, place.Width, place.Height, true);
        }
    }
}
