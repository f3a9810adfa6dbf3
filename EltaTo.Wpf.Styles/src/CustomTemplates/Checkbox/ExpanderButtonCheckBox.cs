using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.Checkbox
{
    /// <summary>
    /// A check box drawn as the arrow button that opens and closes the section under it.
    /// </summary>
    public class ExpanderButtonCheckBox : CheckBox
    {
    }
}
