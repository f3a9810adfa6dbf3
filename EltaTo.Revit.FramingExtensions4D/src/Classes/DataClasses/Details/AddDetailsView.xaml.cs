/*
 * Dialog in which the user picks a frame-details configuration by name. The view model loads the
 * names from a repository, preselects the last-used name, and exposes OK, Edit and Cancel
 * commands. OK and Cancel raise Close with true or false, which the window turns into its
 * DialogResult before closing. Edit stores the current choice as last used, opens the
 * configuration editor, then reloads the names and selects the last-used name again.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// Interaction logic for AddDetailsView.xaml
    /// </summary>
    public partial class AddDetailsView : Window
    {
        /// <summary>
        /// The window subscribes to the view model's Close event. The handler is removed both on
        /// Closing and in CloseView, so the view model keeps no reference to a closed window;
        /// removing a handler that is no longer attached does nothing.
        /// </summary>
        public AddDetailsView(AddDetailsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Close += CloseView;
            Closing += ViewClosing;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            ((AddDetailsViewModel)DataContext).Close -= CloseView;
        }

        private void CloseView(bool result)
        {
            ((AddDetailsViewModel)DataContext).Close -= CloseView;
            // This value becomes the return of ShowDialog, which ShowAddDetails checks before
            // starting a run.
            DialogResult = result;
            Close();
        }
    }

    /// <summary>
    /// View model for AddDetailsView; SelectedConfiguration holds the chosen name, or null when
    /// none is chosen.
    /// </summary>
    public class AddDetailsViewModel : ViewModelBaseForDetails
    {
        private readonly EltaTo.Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<string> _availableConfigurationRepository;
        private System.Action _editConfiguration;
        private System.Action<string> _setLastUsedConfiguration;
        private readonly EltaTo.Common.ValueProviders.Interfaces.IProvider<string> _lastUsedConfigProvider;

        private IEnumerable<string> _configurations;
        private string _selectedConfiguration;

        public AddDetailsViewModel(
            EltaTo.Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<string> availableConfigurationRepository,
            System.Action editConfiguration, System.Action<string> setLastUsedConfiguration,
            EltaTo.Common.ValueProviders.Interfaces.IProvider<string> lastUsedConfigProvider)
        {
            _availableConfigurationRepository = availableConfigurationRepository;
            _editConfiguration = editConfiguration;
            _lastUsedConfigProvider = lastUsedConfigProvider;
            this._setLastUsedConfiguration = setLastUsedConfiguration;
            Initialize();
        }

        public IEnumerable<string> Configurations
        {
            get => _configurations;
            set
            {
                _configurations = value;
                OnPropertyChanged();
            }
        }

        public string SelectedConfiguration
        {
            get => _selectedConfiguration;
            set
            {
                _selectedConfiguration = value;
                OnPropertyChanged();
            }
        }

        public EltaTo.Wpf.Extensions.Base.RelayCommand OkCommand { get; private set; }
        public EltaTo.Wpf.Extensions.Base.RelayCommand EditCommand { get; private set; }
        public EltaTo.Wpf.Extensions.Base.RelayCommand CancelCommand { get; private set; }

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }

        /// <summary>
        /// OK stays disabled while no name is selected, for example when the repository returns no
        /// names.
        /// </summary>
        private bool CanExecuteOkCommand(object obj)
        {
            return this.SelectedConfiguration != null;
        }

        private void ExecuteEditCommand(object obj)
        {
            // The current choice is stored as last used before the editor opens. Afterwards the
            // last-used value is read back, so the selection follows whatever name the editor
            // leaves as last used.
            _setLastUsedConfiguration(SelectedConfiguration);
            _editConfiguration();

            LoadAvailableConfigurations();
            SelectedConfiguration = _lastUsedConfigProvider.Provide();
        }

        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        /// <summary>
        /// Falls back to the first name when the last-used name is absent. For names ["A", "B"] and
        /// last used "C", "A" is selected; for an empty list the selection is null.
        /// </summary>
        private void SelectedLastUsed()
        {
            var lastUsedConfigName = _lastUsedConfigProvider.Provide();
            SelectedConfiguration = Configurations.Any(name => name == lastUsedConfigName)
                ? lastUsedConfigName
                : Configurations.FirstOrDefault();
        }

        /// <summary>
        /// Names must be loaded before SelectedLastUsed, which reads Configurations. Commands are
        /// created before the handler that calls OkCommand.OnCanExecuteChanged is attached. The
        /// selection set during initialization therefore raises no OK refresh.
        /// </summary>
        private void Initialize()
        {
            LoadAvailableConfigurations();
            SelectedLastUsed();
            InitializeCommands();
            InitializeHandlers();
        }

        private void InitializeHandlers()
        {
            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedConfiguration)) { OkCommand.OnCanExecuteChanged(); }
            };
        }

        private void LoadAvailableConfigurations()
        {
            Configurations = _availableConfigurationRepository.Get();
        }

        private void InitializeCommands()
        {
            OkCommand = new EltaTo.Wpf.Extensions.Base.RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
            EditCommand = new EltaTo.Wpf.Extensions.Base.RelayCommand(ExecuteEditCommand);
            CancelCommand = new EltaTo.Wpf.Extensions.Base.RelayCommand(ExecuteCancelCommand);
        }
    }


}
