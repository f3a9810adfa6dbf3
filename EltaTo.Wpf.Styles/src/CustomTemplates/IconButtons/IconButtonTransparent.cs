using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.IconButtons
{
    /// <summary>
    /// A button showing an icon on a transparent background.
    /// </summary>
    public class IconButtonTransparent : Button
    {
    }
}
