using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.LayoutTemplate
{
    /// <summary>
    /// The root grid of the windows, in their common layout.
    /// </summary>
    public class MainGrid : Grid
    {
    }
}
