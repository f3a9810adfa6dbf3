using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Copies of sheathing nailing rows, used when a legacy row is split into two.
    /// </summary>
    public static class SheatingNailingConfigItemExtensions
    {
        /// <summary>
        /// A new row with its own nailing settings holding the same type, storage, layer values,
        /// layouts and filters. A missing row gives null, so the caller can fall back to defaults.
        /// </summary>
        public static SheatingNailingConfigItem Copy(this SheatingNailingConfigItem item)
        {
            if (item == null)
            {
                return null;
            }

            var source = item.NailingConfig;
            var config = source == null ? null : new CncNailingConfigItem
            {
                NailingOffsetType = source.NailingOffsetType,
                StorageType = source.StorageType,
                FirstLayer = source.FirstLayer,
                FirstLayerLayout = source.FirstLayerLayout,
                SecondLayer = source.SecondLayer,
                SecondLayerLayout = source.SecondLayerLayout,
                ThirdLayer = source.ThirdLayer,
                ThirdLayerLayout = source.ThirdLayerLayout,
                FirstLayerNailersFilterRules = source.FirstLayerNailersFilterRules,
                SecondLayerNailersFilterRules = source.SecondLayerNailersFilterRules,
                ThirdLayerNailersFilterRules = source.ThirdLayerNailersFilterRules
            };

            return new SheatingNailingConfigItem
            {
                NailingConfig = config,
                ConfigItemVisible = item.ConfigItemVisible
            };
        }
    }
}
