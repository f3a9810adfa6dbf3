using System.Windows.Forms;

namespace EltaTo.Utilities
{
    /// <summary>
    /// Forms that must stand only once.
    /// </summary>
    public static class FormUtilities
    {
        /// <summary>
        /// Brings the open form of that name to the front and says so; false when none is open.
        /// </summary>
        public static bool CheckIfFormIsAlreadyOpenAndBringToFron(string formName)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == formName)
                {
                    if (form.WindowState == FormWindowState.Minimized)
                    {
                        form.WindowState = FormWindowState.Normal;
                    }

                    form.BringToFront();
                    form.Activate();
                    return true;
                }
            }

            return false;
        }
    }
}
