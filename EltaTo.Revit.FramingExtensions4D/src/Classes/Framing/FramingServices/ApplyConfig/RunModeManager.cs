/*
 * Shows a window either modally or modelessly, according to a fixed mode. Show goes through the
 * ModlessCommandState registry under one constant key, so every window shown this way shares a
 * single slot and may be swapped for an already open window. ShowOpening shows the window directly
 * and does not use the registry.
 */
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class RunModeManager
    {
        public bool? Show(Window window, out bool windowWasAlreadyOpened)
        {
            windowWasAlreadyOpened = false;
            switch (_mode)
            {
                case View.CommandRunMode.Modal:
                {
                    var hWnd = ModlessCommandState.Show(window, "F5EEEFE7-16D4-4503-AC98-C48C9B349EC2", out windowWasAlreadyOpened);
                    // The registry may return an existing window instead of the one passed in.
                    // Whichever it returns is the one shown.
                    return hWnd?.ShowDialog();
                }
                case View.CommandRunMode.Modeless:
                {
                    var hWnd = ModlessCommandState.Show(window, "F5EEEFE7-16D4-4503-AC98-C48C9B349EC2", out windowWasAlreadyOpened);
                    hWnd?.Show();
                    // A modeless show does not wait for a dialog result, so true is returned
                    // straight away.
                    return true;
                }
                default:
                    // Any other mode shows nothing and returns null.
                    return null;
            }
        }

        public bool? ShowOpening(Window window)
        {
            switch (_mode)
            {
                case View.CommandRunMode.Modal:
                {
                    var hWnd = window;
                    return hWnd?.ShowDialog();
                }
                case View.CommandRunMode.Modeless:
                {
                    var hWnd = window;
                    hWnd?.Show();
                    return true;
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Readonly and set to Modeless, so both methods take the Modeless branch.
        /// </summary>
        private readonly View.CommandRunMode _mode = View.CommandRunMode.Modeless; 
    }
}
