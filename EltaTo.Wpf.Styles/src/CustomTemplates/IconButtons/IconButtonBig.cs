using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.IconButtons
{
    /// <summary>
    /// A large button showing an icon.
    /// </summary>
    public class IconButtonBig : Button
    {
    }
}
