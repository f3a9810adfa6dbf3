using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.TabControls
{
    /// <summary>
    /// The tab control of the main windows.
    /// </summary>
    public class MainTabControl : TabControl
    {
    }
}
