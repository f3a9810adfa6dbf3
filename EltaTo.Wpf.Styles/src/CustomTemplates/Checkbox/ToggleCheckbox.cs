using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.Checkbox
{
    /// <summary>
    /// A check box drawn as an on/off switch.
    /// </summary>
    public class ToggleCheckbox : CheckBox
    {
    }
}
