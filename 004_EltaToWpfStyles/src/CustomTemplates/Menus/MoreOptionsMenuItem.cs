using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.Menus
{
    /// <summary>
    /// An entry of the more-options menu.
    /// </summary>
    public class MoreOptionsMenuItem : MenuItem
    {
    }
}
