// Stand-in for the message box library Pribedex.Controls: WpfExtensions.RemoveIcon, which takes
// the icon off a window's title bar the way dialog boxes show it.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Pribedex.Controls
{
    public static class WpfExtensions
    {
        private const int GwlExStyle = -20;
        private const int WsExDlgModalFrame = 0x0001;
        private const int WmSetIcon = 0x0080;
        private const uint SwpFrameChanged = 0x0020, SwpNoMove = 0x0002, SwpNoSize = 0x0001, SwpNoZOrder = 0x0004;

        /// <summary>
        /// Call once the window has its handle (from OnSourceInitialized).
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            SetWindowLong(handle, GwlExStyle, GetWindowLong(handle, GwlExStyle) | WsExDlgModalFrame);
            SendMessage(handle, WmSetIcon, new IntPtr(1), IntPtr.Zero);
            SendMessage(handle, WmSetIcon, IntPtr.Zero, IntPtr.Zero);
            SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SwpNoMove | SwpNoSize | SwpNoZOrder | SwpFrameChanged);
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);
    }
}
