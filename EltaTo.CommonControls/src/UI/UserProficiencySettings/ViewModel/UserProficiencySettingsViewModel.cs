/*
 * Supplies a fixed list of proficiency choices with translated titles and descriptions. It also
 * tracks which choice is selected, starting from the level held by the model.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.Resources;
using EltaTo.CommonControls.UI.UserProficiencySettings.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.UserProficiencySettings.ViewModel
{
    /// <summary>
    /// One selectable entry: a level plus the text shown for it.
    /// </summary>
    public class UserProficiencyItemViewModel
    {
        public UserProficiencyLevel ProficiencyLevel { get; set; }
        
        public string ItemTitle { get; set; }
        
        public string Description { get; set; }
    }

    public class UserProficiencySettingsViewModel : ViewModelBaseWithUIValidation
    {
        #region Public properties
        
        public IEnumerable<UserProficiencyItemViewModel> AvailableItems { get; private set; }

        private UserProficiencyItemViewModel _selectedItem;
        
        public UserProficiencyItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // PropertyChanged is raised only when a different instance is assigned, so setting
                // the same item again does not notify bindings.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }
        
        #endregion
        
        public UserProficiencySettingsViewModel(UserProficiencySettingsModel model)
        {
            // The list holds Basic then Advanced, one entry per level.
            AvailableItems = new List<UserProficiencyItemViewModel>
            {
                new UserProficiencyItemViewModel()
                {
                    ProficiencyLevel = UserProficiencyLevel.Basic,
                    ItemTitle = TranslationUtils.GetString("labelUserProficiencyBasic"),
                    Description = TranslationUtils.GetString("labelRadioBasicDetails")
                },
                
                new UserProficiencyItemViewModel()
                {
                    ProficiencyLevel = UserProficiencyLevel.Advanced,
                    ItemTitle = TranslationUtils.GetString("labelUserProficiencyAdvanced"),
                    Description = TranslationUtils.GetString("labelRadioAdvancedDetails")
                }
            };
            
            // The field is set directly, so no PropertyChanged fires during construction. Single
            // throws if the model's level matches no entry, for example any level other than Basic
            // or Advanced.
            _selectedItem = AvailableItems.Single(x => x.ProficiencyLevel == model.SelectedLevel);
        }
    }
}
