/*
 * Base multi-select model with OK and Cancel commands and a captioned item list created on
 * construction.
 */
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class MultiSelectModelBase<T>
    {
        public RelayCommand OkCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public MultiSelectItemsWithColumnCaptions<T> Items { get; set; } = new MultiSelectItemsWithColumnCaptions<T>();
    }
}
