/*
 * Holds a named configuration implementing IXmlConfiguration: an identifier, a name, a predefined
 * flag and a list of AroundDoorSplitSettingsItem entries.
 */
using EltaTo.Repository.Configuration;
using System.Collections.Generic;

namespace EltaTo.SplitExtentions
{
    public class AroundDoorSplitSettings : IXmlConfiguration
    {
        public string GUID {  get; set; }

        public string ConfigurationName { get; set; }

        bool _isPedefinedConfig = false;
        public bool IsPedefinedConfig { get => _isPedefinedConfig; set => _isPedefinedConfig = value; }

        List<AroundDoorSplitSettingsItem> _items = new List<AroundDoorSplitSettingsItem>();

        /// <summary>
        /// If null was assigned, the getter creates a new empty list, so Items never returns null.
        /// </summary>
        public List<AroundDoorSplitSettingsItem> Items { get => _items ?? (_items = new List<AroundDoorSplitSettingsItem>()); set => _items = value; }
    }
}
