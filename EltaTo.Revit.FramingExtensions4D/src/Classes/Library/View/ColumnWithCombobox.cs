using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// The item template of <see cref="MultiSelectItemsWithCombobox"/>: a selectable item
    /// (<see cref="MultiSelectItemModel{T}"/>) in one row, its check box with its display name, and a
    /// combo box to choose among the values its item holds.
    /// </summary>
    public class ColumnWithCombobox : DataTemplate
    {
        public ColumnWithCombobox()
        {
            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(MultiSelectItemModel<object>.IsSelected)));
            check.SetBinding(ContentControl.ContentProperty, new Binding(nameof(MultiSelectItemModel<object>.DisplayName)));
            row.AppendChild(check);

            var values = new FrameworkElementFactory(typeof(ComboBox));
            values.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(MultiSelectItemModel<object>.Item)));
            values.SetBinding(UIElement.IsEnabledProperty, new Binding(nameof(MultiSelectItemModel<object>.IsSelected)));
            row.AppendChild(values);

            VisualTree = row;
        }
    }
}
