/*
 * View models for editing a FinkedFramingConfiguration model. A wrapper builds a combo box view
 * model for the frame configuration type and a configurations view model, and gives both the same
 * model instance and event aggregator. The combo box lists the available configuration types by
 * display name and reads and writes its selection directly on the model. Each selection change
 * publishes OnFrameOverrideFrameConfigurationTypeChanged through the aggregator, which is how
 * other listeners learn of the new type.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Wpf.Extensions.Model;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FinkedFramingConfigurationVm : SimpleModelWrapper<Model.FinkedFramingConfiguration>
    {
        private readonly IEventAggregator _eventAggregator;

        public FrameConfigurationTypeComboboxVm FrameConfigurationTypeVm { get; set; }
        public FramingConfigurationsVm ConfigurationVm { get; set; }
        
        public FinkedFramingConfigurationVm(Model.FinkedFramingConfiguration model, IEventAggregator eventAggregator) : base(model)
        {
            _eventAggregator = eventAggregator;
            Init();
        }

        private void Init()
        {
            // GetConfigBaseInfo is called on the repository before FramingConfigurationsVm
            // receives it, so the child view model gets a repository that has already been asked
            // for its base info.
            var wallConfigRepo = XmlConfigurations.WallPlusConfigRepository.GetConfigurationsRepository();
            wallConfigRepo.GetConfigBaseInfo();

            FrameConfigurationTypeVm = new FrameConfigurationTypeComboboxVm(Model, _eventAggregator);
            ConfigurationVm = new FramingConfigurationsVm(Model, wallConfigRepo, _eventAggregator);
        }
    }


    public class FrameConfigurationTypeComboboxVm : ComboBoxVm<Classes.DataClasses.DefaultConfig.Config.ConfigurationType>
    {
        private readonly Model.FinkedFramingConfiguration _model;
        private readonly IEventAggregator _eventAggregator;

        public FrameConfigurationTypeComboboxVm(Model.FinkedFramingConfiguration model, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _model = model;
            Init();
        }

        private void Init()
        {
            // Each entry keeps the enum value, uses its ToString() result as the key and its
            // multilanguage string as the shown name. The list is sorted by that shown name, not
            // by enum order.
            AvailableItems = new ObservableCollection<Common.Model.DisplayModel<Config.ConfigurationType>>(
                GLOBAL_SETTINGS.GetAvailableConfigurationTypes().Select(ct => new Common.Model.DisplayModel<Config.ConfigurationType>(ct.ToString(), Forms.MarkupExtensions.MultilangEnumerationConv.GetMultilanguageString(ct), ct)).OrderBy(x=>x.Name));
        }

        /// <summary>
        /// The combo box keeps no selection field of its own: the getter reads the model, so a
        /// change made to the model elsewhere appears here on the next read.
        /// </summary>
        public override Config.ConfigurationType CurrentItem
        {
            get
            {
                return _model.FrameConfigurationType;
            }
            // No equality check is made, so assigning the same value again still raises
            // PropertyChanged and publishes the event.
            set
            {
                _model.FrameConfigurationType = value;
                OnPropertyChanged(nameof(CurrentItem));
                _eventAggregator.GetEvent<OnFrameOverrideFrameConfigurationTypeChanged>().Publish();
            }
        }
    }
}
