using System;
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.UserProficiencySettings.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The smart dimensions configuration window: the configuration chosen in it, the user's
    /// proficiency settings that the window edits, and, when the window modifies existing
    /// dimensions, the command that applies the chosen configuration to them.
    /// </summary>
    public class MainTreeViewModel : ViewModelFirstBase<TreeConfigMainWindow>
    {
        private readonly bool _showAsDialog;

        /// <param name="showAsDialog">Shown as a dialog, ShowView returns when the window has
        /// closed, with its result; else it returns at once and Close is raised when the window
        /// closes.</param>
        public MainTreeViewModel(TreeConfigMainWindow view,
            TreeConfigurationSelectionViewModel configurationSelectionViewModel,
            UserProficiencySettingsModel userProfciencySettings,
            bool showAsDialog)
            : base(view)
        {
            ConfigurationSelectionViewModel = configurationSelectionViewModel;
            UserProfciencySettings = userProfciencySettings;
            _showAsDialog = showAsDialog;
        }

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

        public override bool ShowView()
        {
            RevitOwnerWindowHandler.SetOwner(View);
            if (_showAsDialog)
            {
                ShowResult = View.ShowDialog() == true;
                return ShowResult;
            }

            View.Closed += View_Closed;
            View.Show();
            return true;
        }

        private void View_Closed(object sender, EventArgs e)
        {
            View.Closed -= View_Closed;
            CloseView(true);
        }
    }
}
