/*
 * Backs the dialog where the user picks, edits, creates, saves and deletes selection-filter
 * configurations and then applies one to element selection. It mirrors the ConfigurationsManager
 * list into an observable collection. FilterRulesViewModel holds a single FilterSetViewModel,
 * rebuilt from the active configuration's rules and the selection service's parameter filters. OK
 * and Save both turn that view model back into a rule model. OK hands the built filter to the
 * selection service and closes the window, while Save stores the rules in the active configuration
 * and persists it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class SelectionFilterRulesViewModel : BindableBase
    {
        private readonly FrameElementSelectionService _selectionService;

        private SelectionFilterRulesConfiguration _activeConfiguration;

        public SelectionFilterRulesConfiguration ActiveConfiguration
        {
            get => _activeConfiguration;
            // Setting the active configuration also raises a change for IsDeletable, so bindings
            // re-read it whenever the selection changes.
            set
            {
                SetProperty(ref _activeConfiguration, value);
                OnPropertyChanged("IsDeletable");
            }
        }

        private RecursiveFilterSetModel FilterRulesModel { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SelectConfigurationCommand { get; set; }

        public ICommand CreateConfigurationCommand { get; set; }

        public ICommand DeleteConfigurationCommand { get; set; }

        public ICommand OkCommand { get; set; }

        public ICommand SaveConfigurationCommand { get; set; }

        /// <summary>
        /// At least one configuration must remain, so deletion is offered only when two or more
        /// exist.
        /// </summary>
        public bool IsDeletable => Configurations.Count > 1;

        private readonly ConfigurationsManager _configurationsManager;

        public ObservableCollection<SelectionFilterRulesConfiguration> Configurations { get; set; }
            = new ObservableCollection<SelectionFilterRulesConfiguration>();

        public ObservableCollection<FilterSetViewModel<Element, Parameter, object>> FilterRulesViewModel { get; set; }
            = new ObservableCollection<FilterSetViewModel<Element, Parameter, object>>();


        public SelectionFilterRulesViewModel(FrameElementSelectionService selectionService)
        {
            _selectionService = selectionService;
            _configurationsManager = new ConfigurationsManager();

            _configurationsManager.Configurations.ForEach(configuration => Configurations.Add(configuration));
            // Commands are created only when a configuration exists; ConfigurationsManager always
            // supplies at least its default one.
            if (!Configurations.Any())
            {
                return;
            }

            ActiveConfiguration = Configurations.First();

            UpdateFilterRulesViewModel();
            InitializeCommands();
        }

        /// <summary>
        /// Clearing and then adding keeps the collection at exactly one entry, which OK and Save
        /// read as index 0. A null active configuration leaves the current editor in place.
        /// </summary>
        private void UpdateFilterRulesViewModel()
        {
            if (ActiveConfiguration == null)
            {
                return;
            }

            FilterRulesModel = ActiveConfiguration.FilterRules;

            var filteringViewModel = FilterSetViewModel<Element, Parameter, object>.ConstructFilteringViewModel(
                _selectionService.AvailableParameterFilters, FilterRulesModel, null);

            FilterRulesViewModel.Clear();
            FilterRulesViewModel.Add(filteringViewModel);
        }

        private void InitializeCommands()
        {
            CancelCommand = new RelayCommand<Window>(window => window?.Close());
            CreateConfigurationCommand = new RelayCommand(_ => CreateNewConfiguration());
            DeleteConfigurationCommand = new RelayCommand(_ => DeleteConfiguration());
            OkCommand = new RelayCommand<Window>(SelectElementsUsingDefinedFilterRules);
            SaveConfigurationCommand = new RelayCommand(_ => SaveActiveConfiguration());
            // Rebuilds the editor from ActiveConfiguration, so the binding must set the chosen
            // item before this command runs.
            SelectConfigurationCommand = new RelayCommand(_ => UpdateFilterRulesViewModel());
        }

        /// <summary>
        /// Applies the edited rules to selection without storing them in the configuration.
        /// DialogResult is set to true so the caller knows a selection filter was set.
        /// </summary>
        private void SelectElementsUsingDefinedFilterRules(Window window)
        {
            FilterRulesModel = RecursiveFilterSetModel.BuildModel(FilterRulesViewModel[0]);
            var availableFilters = _selectionService.AvailableParameterFilters;
            var filter = FilterRulesModel.BuildFilterFromFilteringRules(availableFilters);
            _selectionService.SelectionFilter = filter;

            window.DialogResult = true;
            window?.Close();
        }

        /// <summary>
        /// Copies the rules currently in the editor into the active configuration, then persists it
        /// by id.
        /// </summary>
        private void SaveActiveConfiguration()
        {
            FilterRulesModel = RecursiveFilterSetModel.BuildModel(FilterRulesViewModel[0]);
            ActiveConfiguration.FilterRules = FilterRulesModel;
            _configurationsManager.SaveConfiguration(ActiveConfiguration.Id.ToString());
        }

        /// <summary>
        /// Asks the user for a name. Cancelling, an empty name or a name already in use leaves
        /// everything unchanged. A new configuration starts with empty rules and stays in memory
        /// only until it is saved.
        /// </summary>
        private void CreateNewConfiguration()
        {
            var getValueView = new GetValue(true);
            var resultShowDialog = getValueView.ShowDialog(
                FramingLocalizationUtils.GetString("globalLabelNewConfiguration", ""),
                FramingLocalizationUtils.GetString("globalCaptionConfigurationName", ""),
                initialValue: string.Empty,
                okBtnText: null,
                okBtnTextTooltip: null,
                true);

            if (resultShowDialog != true)
            {
                return;
            }

            var configurationName = getValueView.UserValue;

            var newConfiguration = _configurationsManager.AddConfiguration(configurationName);
            if (newConfiguration == null)
            {
                return;
            }

            Configurations.Add(newConfiguration);
            ActiveConfiguration = newConfiguration;
            UpdateFilterRulesViewModel();
        }

        /// <summary>
        /// Refuses to remove the last configuration. The name is captured before removal because
        /// the manager deletes by name, and the first remaining configuration then becomes active.
        /// </summary>
        private void DeleteConfiguration()
        {
            if (Configurations.Count < 2)
            {
                return;
            }

            string configurationName = ActiveConfiguration.Name;
            bool? isDeleted = Configurations.Remove(ActiveConfiguration);
            if (isDeleted != true)
            {
                return;
            }

            _configurationsManager.DeleteConfiguration(configurationName);
            ActiveConfiguration = Configurations.First();
        }
    }
}
