using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The choice of a tree configuration: the measure configurations that the repository holds,
    /// and the one selected, first the one that the initial configuration provider picks.
    /// </summary>
    public class TreeConfigurationSelectionViewModel : ViewModelBase
    {
        private IGetRepositoryWithMaybe<MeasureConfiguration> _repository;
        private IValueProvider<IEnumerable<MeasureConfiguration>, MeasureConfiguration> _initialConfigProvider;
        private MeasureConfigurationWrapper _selectedMeasureConfiguration;

        public TreeConfigurationSelectionViewModel(IGetRepositoryWithMaybe<MeasureConfiguration> repository,
            IValueProvider<IEnumerable<MeasureConfiguration>, MeasureConfiguration> initialConfigProvider)
        {
            _repository = repository;
            _initialConfigProvider = initialConfigProvider;
            LoadConfigurations();
        }

        public ObservableCollection<MeasureConfigurationWrapper> MeasureConfigurations { get; } = new ObservableCollection<MeasureConfigurationWrapper>();

        public MeasureConfigurationWrapper SelectedMeasureConfiguration
        {
            get => _selectedMeasureConfiguration;
            set
            {
                _selectedMeasureConfiguration = value;
                OnPropertyChanged(nameof(SelectedMeasureConfiguration));
            }
        }

        /// <summary>
        /// Selects again, by the new provider, among the configurations already loaded.
        /// </summary>
        public void ChangeInitialConfigProvider(IValueProvider<IEnumerable<MeasureConfiguration>, MeasureConfiguration> initialConfigProvider)
        {
            _initialConfigProvider = initialConfigProvider;
            SelectInitialConfiguration();
        }

        /// <summary>
        /// Loads the configurations of the new repository, e.g. only the one that a dimension
        /// group was made with.
        /// </summary>
        public void ChangeRepository(IGetRepositoryWithMaybe<MeasureConfiguration> repository)
        {
            _repository = repository;
            LoadConfigurations();
        }

        /// <summary>
        /// The name itself when no configuration has it yet, else the name followed by the first
        /// number from 1 up that no configuration has ("New Config 1", "New Config 2", ...).
        /// </summary>
        public static string GetNonExestingName(string name, IEnumerable<string> existingNames)
        {
            var names = new HashSet<string>(existingNames.Where(x => x != null));

            if (!names.Contains(name))
                return name;

            var number = 1;
            while (names.Contains($"{name} {number}"))
                number++;

            return $"{name} {number}";
        }

        private void LoadConfigurations()
        {
            MeasureConfigurations.Clear();
            foreach (var configuration in _repository?.Get() ?? new List<MeasureConfiguration>())
            {
                MeasureConfigurations.Add(new MeasureConfigurationWrapper(configuration));
            }
            SelectInitialConfiguration();
        }

        /// <summary>
        /// The provider's pick when it names a loaded configuration, else the first one.
        /// </summary>
        private void SelectInitialConfiguration()
        {
            var initial = _initialConfigProvider?.Provide(MeasureConfigurations.Select(x => x.Model).ToList());
            SelectedMeasureConfiguration = MeasureConfigurations.FirstOrDefault(x => initial != null && ReferenceEquals(x.Model, initial))
                ?? MeasureConfigurations.FirstOrDefault();
        }
    }
}
