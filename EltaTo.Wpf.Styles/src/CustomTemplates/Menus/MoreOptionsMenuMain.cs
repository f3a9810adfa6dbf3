using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.Menus
{
    /// <summary>
    /// The more-options menu that holds its entries.
    /// </summary>
    public class MoreOptionsMenuMain : MenuItem
    {
    }
}
