/*
 * Feeds a combo box with the framing configurations whose type matches the linked model's
 * FrameConfigurationType. The chosen entry is written straight into the model's Configuration
 * field. The list is built once in the constructor and rebuilt each time
 * OnFrameOverrideFrameConfigurationTypeChanged is published.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Repository.Configuration;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    /// <summary>
    /// Needed for ComboBox with available configurations.
    /// The configuration having type corresponding to Model.FrameConfigurationType will be propertly shown
    /// </summary>
    public class FramingConfigurationsVm : ComboBoxVm<ConfigurationNameAndGuid>
    {
        /// <summary>
        /// This is the linked model. Its FrameConfigurationType filters the list, and its
        /// Configuration field holds the selection.
        /// </summary>
        private readonly FinkedFramingConfiguration _model;
        private readonly WallPlusConfigRepository _repository;

        public FramingConfigurationsVm(FinkedFramingConfiguration model, WallPlusConfigRepository repository, IEventAggregator eventAggregator)
        {
            _model = model;
            _repository = repository;
            Init();
            // Init is subscribed, so each publish of the event rebuilds AvailableItems from the
            // repository using the model's current FrameConfigurationType.
            eventAggregator.GetEvent<OnFrameOverrideFrameConfigurationTypeChanged>().Subscribe(Init);
        }

        private void Init()
        {
            // when changing FrameConfigurationType the configurations that can be selected will be updated
            var configurations = _repository
                    ?.Configurations
                    ?.Where(c => c?.Item?.DefaultCommonFramingSettings?.ConfigType == _model.FrameConfigurationType)
                    .Select(x => x.Item);

            if (configurations != null)
            {
                // Each item is keyed by the configuration GUID, shown by its ConfigurationName and
                // wraps a ConfigurationNameAndGuid. The list is sorted by name and replaces
                // AvailableItems as a new collection instead of being edited in place.
                AvailableItems = new ObservableCollection<EltaTo.Common.Model.DisplayModel<ConfigurationNameAndGuid>>(configurations.Select(c =>
                    new EltaTo.Common.Model.DisplayModel<ConfigurationNameAndGuid>(c.GUID, c.ConfigurationName, new ConfigurationNameAndGuid(c))
                ).OrderBy(x=>x.Name));
            }
            else
            {
                // A null repository or null configuration list gives an empty combo box rather
                // than a null collection.
                AvailableItems = new ObservableCollection<EltaTo.Common.Model.DisplayModel<ConfigurationNameAndGuid>>();
            }
        }

        /// <summary>
        /// binded to Model.Configuration
        /// </summary>
        public override ConfigurationNameAndGuid CurrentItem { get => _model.Configuration; set => SetProperty(ref _model.Configuration, value); }
    }
}
