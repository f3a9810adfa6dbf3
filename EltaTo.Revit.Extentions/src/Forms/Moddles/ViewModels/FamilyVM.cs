/*
 * Wraps a Revit Family for WPF binding. Its name and placement type are read live from the family.
 * It also holds a selection flag and an observable list of FamilyTypeVM children that starts
 * empty.
 */
using Autodesk.Revit.DB;

using EltaTo.Wpf.Extensions.Base;
using System.Collections.ObjectModel;

namespace EltaTo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class FamilyVM : ViewModelBase
    {
        private Family _family;
        private string _familyName;
        private bool _isSelected;
        private ObservableCollection<FamilyTypeVM> _familyTypes = new ObservableCollection<FamilyTypeVM>();

        /// <summary>
        /// fam is stored unchecked; FamilyName and FamilyPlacementType dereference it on every
        /// read.
        /// </summary>
        public FamilyVM(Family fam)
        {
            _family = fam;
        }

        public string FamilyName => _family.Name;

        public FamilyPlacementType FamilyPlacementType => _family.FamilyPlacementType;

        public ObservableCollection<FamilyTypeVM> FamilyTypes
        {
            get => _familyTypes;
            // Replacing the whole collection goes through SetProperty, while edits to the existing
            // collection are reported by ObservableCollection's own CollectionChanged.
            set => SetProperty(ref _familyTypes, value);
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
