/*
 * Wraps a Revit Category for WPF binding. It exposes the category's name, its built-in category, a
 * selection flag and an observable list of FamilyVM children. The name is read live from the
 * category until a value is assigned.
 */
using Autodesk.Revit.DB;

using EltaTo.Wpf.Extensions.Base;
using System.Collections.ObjectModel;

namespace EltaTo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class CategoryVM : ViewModelBase
    {
        private Category _category;
        private string _categoryName;
        private bool _isSelected;
        /// <summary>
        /// Starts as an empty collection, so bindings see a list rather than null unless the setter
        /// replaces it.
        /// </summary>
        private ObservableCollection<FamilyVM> _families = new ObservableCollection<FamilyVM>();
        /// <summary>
        /// cat is stored unchecked; it must be non-null for BuiltInCategory and for CategoryName
        /// while no name has been assigned.
        /// </summary>
        public CategoryVM(Category cat)
        {
            _category = cat;
        }

        public string CategoryName
        {
            // After a non-null name is assigned, it wins over Category.Name. Assigning null falls
            // back to the category's own name.
            get => _categoryName ?? _category.Name;
            set => SetProperty(ref _categoryName, value);
        }

        public BuiltInCategory BuiltInCategory => _category.BuiltInCategory;

        public ObservableCollection<FamilyVM> Families
        {
            get => _families;
            set => SetProperty(ref _families, value);
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value);

            }
        }

    }
}
