using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.IconButtons
{
    /// <summary>
    /// A button showing the browse icon.
    /// </summary>
    public class BrowseIconButton : Button
    {
    }
}
