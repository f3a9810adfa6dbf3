// Stand-in for the maker's platform library Ac.Gui: ExceptionHandler, which shows an exception to the
// user.
using System;
using System.Windows.Forms;

namespace Ac.Gui.Forms
{
    public static class ExceptionHandler
    {
        public static void Show(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            MessageBox.Show(exception.ToString(), exception.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
