/*
 * Drives a dialog where the user picks a named measure configuration, with its texts switchable
 * between dimensioning, sheet placement and tagging. On construction it loads the configuration
 * names from the repository and preselects the last used name, or else the first one. It then
 * wires the commands and a handler that refreshes the OK button whenever the selection changes. OK
 * and Cancel close the view with true or false. Edit either calls an externally supplied action or
 * opens the full configuration editor, then reloads the list and reselects; each selection change
 * is also forwarded to the optional OnSelectionChanged delegate.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{   
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Ac.Mui;

    using EltaTo.Common.UI;
    using EltaTo.Common.ValueProviders.Interfaces;

    using EltaTo.Repository.Repositories.Interfaces;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
    using EltaTo.Utilities;
    using EltaTo.Utilities.AppDomainUtils;
    using EltaTo.Wpf.Extensions.Base;
    using Localization = Ac.Mui.Localization;

    public class ConfigurationSelectionMainViewModel : ViewModelBaseForDetails
    {
        #region  Fields

        /// <summary>
        /// Source of the configuration names; the list returned by Get is used as mutable (Count
        /// and Add are called on it).
        /// </summary>
        private IGetRepositoryWithMaybe<string> _availableConfigurationRepository;
        /// <summary>
        /// When this is null, Edit falls back to EditCommandAction instead of opening the editor
        /// window.
        /// </summary>
        private IProvider<MainTreeViewModel> _mainViewModelProvider;
        private IProvider<string> _lastUsedConfigProvider;

        private IEnumerable<string> _configurations;
        private string _selectedConfiguration;

        #endregion

        #region  Constructors

        public ConfigurationSelectionMainViewModel(
            IGetRepositoryWithMaybe<string> availableConfigurationRepository,
            IProvider<MainTreeViewModel> mainViewModelProvider,
            IProvider<string> lastUsedConfigProvider)
        {
            _availableConfigurationRepository = availableConfigurationRepository;
            _mainViewModelProvider = mainViewModelProvider;
            _lastUsedConfigProvider = lastUsedConfigProvider;

            Initialize();
        }

        #endregion
        #region Properties

        #region String properties

        /// <summary>
        /// Initial values are localization keys; one of the Set...Texts methods replaces them with
        /// localized strings.
        /// </summary>
        public string Title { get; set; } = "globalCaptionSmartDimension";

        public string CmbTitle { get; set; } = "globalCaptionPleaseSelectSmartDimensionConfiguration";

        public string OkCommandTitle { get; set; } = "labelDimension";

        #endregion
        #region IEnumerable Properties
        public IEnumerable<string> Configurations
        {
            get => _configurations;

            set
            {
                _configurations = value;
                OnPropertyChanged(nameof(Configurations));
            }
        }

        #endregion
        #region String Properties

        public string SelectedConfiguration
        {
            get => _selectedConfiguration;

            set
            {
                _selectedConfiguration = value;
                OnPropertyChanged(nameof(SelectedConfiguration));
                // Runs after the change notification, so bound controls and the OK button's
                // enabled state are updated before the external listener sees the new value.
                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged(_selectedConfiguration);
                }
            }
        }

        #endregion
        #region Action properties

        /// <summary>
        /// Public delegate fields rather than events, so assigning one replaces any handler set
        /// before.
        /// </summary>
        public Action<string> OnSelectionChanged;

        public Action<string> EditCommandAction;

        #endregion

        #region Commands

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand EditCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        #endregion

        #endregion

        #region Methodes for smartDimensions

        /// <summary>
        /// These setters write auto-properties that raise no change notification, so the view only
        /// shows the new texts if it reads them after this call.
        /// </summary>
        public void SetSmartDimensionsTexts()
        {
            Title = Localization.GetString("globalCaptionSmartDimension", "SmartDimension.");
            CmbTitle = Localization.GetString("globalCaptionPleaseSelectSmartDimensionConfiguration", "globalCaptionPleaseSelectSmartDimensionConfiguration.");
            OkCommandTitle = Localization.GetString("labelDimension", "labelDimension.");
        }
        #endregion

        #region Methodes for sheetViews

        public void SetSViewsSheetTexts()
        {
            Title = Localization.GetString("globalCaptioPlaceOnSheets", "globalCaptioPlaceOnSheets.");
            CmbTitle = Localization.GetString("globalCaptionPleaseSelectSheetsConfiguration", "globalCaptionPleaseSelectSheetsConfiguration.");
            OkCommandTitle = Localization.GetString("globalCaptioPlaceViewsOnTheSheets", "globalCaptioPlaceViewsOnTheSheets.");
        }
        #endregion

        #region SmartTags

        public void SetSmartTagsTexts()
        {
            Title = Localization.GetString("globalCaptionSmartTags", "Smart Tags.");
            CmbTitle = Localization.GetString("globalCaptionSelectSmartTagsConfiguration", "selectSmartTagsConfiguration.");
            OkCommandTitle = Localization.GetString("globalCaptionTag", "tag.");
        }

        #endregion
        #region CommandMethods

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }

        /// <summary>
        /// Because loading always leaves at least one name and the initial selection takes the last
        /// used or first name, OK starts out enabled.
        /// </summary>
        private bool CanExecuteOkCommand(object obj)
        {
            return SelectedConfiguration != null;
        }

        /// <summary>
        /// Without an editor provider, the external action gets the current name and the list is
        /// reloaded, keeping the current selection. With a provider, the editor is opened on that
        /// name and its selection is adopted afterwards.
        /// </summary>
        private void ExecuteEditCommand(object obj)
        {
            if (_mainViewModelProvider == null)
            {
                if (EditCommandAction!=null)
                {
                    EditCommandAction(SelectedConfiguration);
                    LoadAvailableConfigurations();
                }
                return;
            }
            // The editor's initial configuration is set by name to the current selection before
            // the window is shown.
            var MainViewModel = _mainViewModelProvider.Provide();
            MainViewModel.ConfigurationSelectionViewModel.ChangeInitialConfigProvider(new Providers
                .MeasureConfigCollectionProviderByName(SelectedConfiguration));

            var window = (Window)MainViewModel.View;
            // The window is bound to the DimensioningConfig.xml settings file only when the
            // ConfigAppDomain check passes.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                window.BindWindowSettingsToFile("DimensioningConfig.xml", true, true);
            }
            // Once ShowView returns, the names are reloaded so changes made in the editor appear,
            // and the selection follows the editor's selected configuration.
            MainViewModel.ShowView();
            LoadAvailableConfigurations();
            SelectedConfiguration = MainViewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Name;

        }

        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        #endregion

        #region HelperMethods

        /// <summary>
        /// Example: with names ["A", "B"] and a last used name of "C", "A" is selected; with a last
        /// used name of "B", "B" is selected.
        /// </summary>
        private void SelectedLastUsed()
        {
            string lastUsedConfigName = _lastUsedConfigProvider.Provide();
            SelectedConfiguration = Configurations.Any(name => name == lastUsedConfigName) ? lastUsedConfigName : Configurations.FirstOrDefault();
        }
        #endregion

        #region PrivateMethods

        /// <summary>
        /// Names are loaded and selected before the commands and the PropertyChanged handler exist,
        /// so the initial selection does not touch a null OkCommand.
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
            // An anonymous handler, so it cannot be detached; it re-queries OK's CanExecute
            // whenever SelectedConfiguration changes.
            PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(SelectedConfiguration))
                {
                    OkCommand.OnCanExecuteChanged();
                }
            };
        }

        /// <summary>
        /// An empty repository result gets a single "Default Configuration" entry added to the
        /// returned list, so the combo box always has something to select.
        /// </summary>
        private void LoadAvailableConfigurations()
        {
            var configNames = _availableConfigurationRepository.Get();
            if (configNames.Count == 0)
            {
                configNames.Add("Default Configuration");
            }
            Configurations = configNames;
        }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
            EditCommand = new RelayCommand(ExecuteEditCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        #endregion
    }
}
