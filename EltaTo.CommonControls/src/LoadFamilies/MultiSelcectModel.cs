/*
 * Extends the multi-select model with commands for loading additional types and for help, an
 * overwrite flag, and custom items.
 */
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class MultiSelcectModel<T>: MultiSelectModelBase<T>
    {
        public RelayCommand LoadAdditionalTypesCommand { get; set; }
        public RelayCommand NewFamiliesHelpCommand { get; set;  }
        public bool OverwriteParameters { get; set; }
        public CustomItems CustomItems { get; set; } = new CustomItems();
    }
}
