using System;
using System.Windows;
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.UserProficiencySettings.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The smart dimensions configuration window: the configuration chosen in it, the user's
    /// proficiency settings that the window edits, and, when the window modifies existing
    /// dimensions, the command that applies the chosen configuration to them. The window is kept
    /// as an object, so that the view model loads where no window type is at hand.
    /// </summary>
    public class MainTreeViewModel : ViewModelBase
    {
        private readonly bool _showAsDialog;
        private readonly object _view;

        /// <param name="showAsDialog">Shown as a dialog, ShowView returns when the window has
        /// closed, with its result; else it returns at once and Close is raised when the window
        /// closes.</param>
        public MainTreeViewModel(TreeConfigMainWindow view,
            TreeConfigurationSelectionViewModel configurationSelectionViewModel,
            UserProficiencySettingsModel userProfciencySettings,
            bool showAsDialog)
        {
            _view = view;
            ConfigurationSelectionViewModel = configurationSelectionViewModel;
            UserProfciencySettings = userProfciencySettings;
            _showAsDialog = showAsDialog;
        }

        public object View => _view;

        public TreeConfigurationSelectionViewModel ConfigurationSelectionViewModel { get; }

        public UserProficiencySettingsModel UserProfciencySettings { get; }

        /// <summary>
        /// Runs the update of the dimensions being modified; none until SetupModifyDimensions.
        /// </summary>
        public RelayCommand ModifyDimensionsCommand { get; private set; }

        public void SetupModifyDimensions(Action updateAction)
        {
            ModifyDimensionsCommand = new RelayCommand(_ => updateAction(), _ => ConfigurationSelectionViewModel.SelectedMeasureConfiguration != null);
            OnPropertyChanged(nameof(ModifyDimensionsCommand));
        }

        public bool ShowView()
        {
            var window = (Window)_view;
            RevitOwnerWindowHandler.SetOwner(window);
            if (_showAsDialog)
            {
                return window.ShowDialog() == true;
            }

            window.Closed += View_Closed;
            window.Show();
            return true;
        }

        private void View_Closed(object sender, EventArgs e)
        {
            ((Window)_view).Closed -= View_Closed;
            CloseView(true);
        }
    }
}
