using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    /// <summary>
    /// The kinds of framing configuration the user works with: a kind that is not selected is not
    /// offered, and layers of that kind are not framed. A kind the filter does not list, and a layer
    /// with no framing, count as shown.
    /// </summary>
    public class FrameConfigurationsFilter
    {
        public List<SelectItemModel<ConfigurationType>> Filter { get; set; } = new List<SelectItemModel<ConfigurationType>>();

        /// <summary>
        /// Every kind of configuration, all selected.
        /// </summary>
        public static FrameConfigurationsFilter CreateDefault()
        {
            return new FrameConfigurationsFilter
            {
                Filter = Enum.GetValues(typeof(ConfigurationType)).Cast<ConfigurationType>()
                    .Where(x => x != ConfigurationType.NONE)
                    .Select(x => new SelectItemModel<ConfigurationType>(x, true))
                    .ToList()
            };
        }

        public bool IsVisible(ConfigurationType ct)
        {
            return Filter?.FirstOrDefault(x => x.Item == ct)?.IsSelected ?? true;
        }

        public bool IsVisible(FrameLayerType flt)
        {
            var ct = flt.MapTo();
            return ct == ConfigurationType.NONE || IsVisible(ct);
        }

        /// <summary>
        /// The kind a configuration list starts with: the given kind when it is shown, else the
        /// first shown kind, else the given kind.
        /// </summary>
        public ConfigurationType Apply(string defaultConfigurationName, ConfigurationType ct)
        {
            if (IsVisible(ct))
            {
                return ct;
            }

            var firstShown = Filter.FirstOrDefault(x => x.IsSelected && x.Item != ConfigurationType.NONE);
            return firstShown?.Item ?? ct;
        }
    }
}
