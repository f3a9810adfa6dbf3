using System.Windows;

namespace EltaTo.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// Base of the windows that offer the modeless help window.
    /// </summary>
    public class HelpWindowBase : Window
    {
    }
}
