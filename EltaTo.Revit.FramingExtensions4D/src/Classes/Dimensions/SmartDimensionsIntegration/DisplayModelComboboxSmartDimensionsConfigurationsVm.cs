using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Repository.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// The choice of a smart dimensions configuration for settings that use one. Choosing a
    /// configuration turns its use on, choosing the none entry (empty GUID) turns it off; turning the
    /// use on or off from elsewhere chooses the first configuration or the none entry.
    /// </summary>
    public class DisplayModelComboboxSmartDimensionsConfigurationsVm : INotifyPropertyChanged
    {
        private readonly IUseSmartDimensionsSettings _settings;

        private ObservableCollection<DisplayModel<ConfigurationNameAndGuid>> _availableItems = new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>();

        /// <summary>
        /// Told after the choice changed.
        /// </summary>
        public Action<DisplayModelComboboxSmartDimensionsConfigurationsVm> _currentItemChangedCallback;

        public DisplayModelComboboxSmartDimensionsConfigurationsVm(IUseSmartDimensionsSettings settings)
        {
            _settings = settings;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<DisplayModel<ConfigurationNameAndGuid>> AvailableItems
        {
            get => _availableItems;
            set
            {
                _availableItems = value;
                OnPropertyChanged(nameof(AvailableItems));
            }
        }

        public ConfigurationNameAndGuid CurrentItem
        {
            get => _settings.SmartDimensionsConfiguration;
            set
            {
                _settings.SmartDimensionsConfiguration = value;
                _settings.UseSmartDimensionCofiguration = !IsNone(value);
                OnPropertyChanged(nameof(CurrentItem));
                OnPropertyChanged(nameof(UseSmartDimensionCofiguration));
                _currentItemChangedCallback?.Invoke(this);
            }
        }

        public bool UseSmartDimensionCofiguration => _settings.UseSmartDimensionCofiguration;

        /// <summary>
        /// The smart dimensions item of the dimensioning priorities was switched on or off.
        /// </summary>
        public void PriorityItemSmartDimensionsOnOffChanged(bool onOff)
        {
            if (onOff == UseSmartDimensionCofiguration)
                return;

            var item = AvailableItems?.FirstOrDefault(x => IsNone(x.Value) != onOff);
            if (item != null)
                CurrentItem = item.Value;
        }

        private static bool IsNone(ConfigurationNameAndGuid configuration)
        {
            return configuration == null || string.IsNullOrEmpty(configuration.GUID);
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
