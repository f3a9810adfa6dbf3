using System.Drawing;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    public static class MyGUI
    {
        /// <summary>
        /// Opens the form at the mouse pointer, kept inside the working area of the screen the
        /// pointer is on.
        /// </summary>
        public static void SetFormLocationByMouse(Form form)
        {
            var mouse = Cursor.Position;
            var area = Screen.FromPoint(mouse).WorkingArea;
            int x = System.Math.Max(area.Left, System.Math.Min(mouse.X, area.Right - form.Width));
            int y = System.Math.Max(area.Top, System.Math.Min(mouse.Y, area.Bottom - form.Height));
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(x, y);
        }
    }
}
