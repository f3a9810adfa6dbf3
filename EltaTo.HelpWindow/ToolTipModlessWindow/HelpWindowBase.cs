using System;
using System.Windows;

namespace EltaTo.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// Base of the windows that offer the modeless help window.
    /// </summary>
    public class HelpWindowBase : Window
    {
        /// <summary>
        /// The name under which the window's help is looked up.
        /// </summary>
        public string FormFunctionName { get; set; }

        /// <summary>
        /// Handlers the windows' XAML names for their size and place; no help window is kept beside
        /// them here, so there is nothing to move.
        /// </summary>
        protected void TreeConfigMainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        protected void TreeConfigMainWindow_OnLocationChanged(object sender, EventArgs e)
        {
        }
    }
}
