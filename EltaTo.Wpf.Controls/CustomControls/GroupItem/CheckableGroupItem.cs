using System.Windows.Controls;

namespace EltaTo.Wpf.Controls.CustomControls.GroupItem
{
    /// <summary>
    /// An entry of a floating menu's group that the user ticks on and off: a menu item, checkable
    /// once <see cref="MenuItem.IsCheckable"/> is set, raising Checked, Unchecked and Click.
    /// </summary>
    public class CheckableGroupItem : MenuItem
    {
    }
}
