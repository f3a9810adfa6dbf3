using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.Common.Model;
using EltaTo.Repository.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// The smart dimensions configuration that a dimensioning configuration of assembly views uses,
    /// and whether it is used; the combo box of the settings window writes its choice back here.
    /// </summary>
    public class SmartDimensionsSettings : IUseSmartDimensionsSettings
    {
        public SmartDimensionsSettings()
        {
            DimensionsComboboxVm = new DisplayModelComboboxSmartDimensionsConfigurationsVm(this);
        }

        public ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; } =
            ConfigurationNameAndGuid.GetNone(Localization.GetString("cNone"));

        public bool UseSmartDimensionCofiguration { get; set; }

        [XmlIgnore]
        public DisplayModelComboboxSmartDimensionsConfigurationsVm DimensionsComboboxVm { get; set; }

        /// <summary>
        /// Fills the combo box with a copy of the configurations offered.
        /// </summary>
        public void SetAllTemplates(IEnumerable<DisplayModel<ConfigurationNameAndGuid>> smartDimensionsTemplates)
        {
            DimensionsComboboxVm.AvailableItems = new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>(smartDimensionsTemplates);
        }
    }
}
