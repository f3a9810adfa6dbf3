using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.Controls
{
    /// <summary>
    /// An image drawn by its control template, so vector icons can be swapped by template.
    /// </summary>
    public class XamlImage : Control
    {
    }
}
