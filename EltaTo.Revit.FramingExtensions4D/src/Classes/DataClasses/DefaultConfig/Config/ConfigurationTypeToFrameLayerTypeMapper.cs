/*
 * Translates between frame layer kinds and configuration kinds in both directions, and filters a
 * list of configurations down to the ones a layer kind may use. GetAllowed and
 * MapTo(FrameLayerType) use the same grouping, so adding or moving a layer kind means changing
 * both switches together. MapTo(ConfigurationType) runs the other way but is not a full inverse,
 * because four layer kinds collapse onto one configuration kind.
 */
using System.Collections.Generic;
using System.Linq;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class ConfigurationTypeToFrameLayerTypeMapper
    {
        /// <summary>
        /// Returns a new list that always starts with the "none" configuration from
        /// FrameConfigurationBase.GetNone(), followed by the configs whose Ct matches the layer
        /// kind, in input order. For example, Paneling with configs of kinds Wood, SecondaryFrame
        /// and SecondaryFrame yields [none, SecondaryFrame, SecondaryFrame]. INVALID, an unlisted
        /// value, or a null configs (LINQ throws and the catch swallows it) leaves only the "none"
        /// entry.
        /// </summary>
        public static List<FrameConfigurationBase> GetAllowed(IEnumerable<FrameConfigurationBase> configs, FrameLayerType ft)
        {
            List<FrameConfigurationBase> configurations = new List<FrameConfigurationBase>();
            try
            {
                switch (ft)
                {
                    case FrameLayerType.Frame:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.Wood).ToList();
                        break;
                    case FrameLayerType.Nailer:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.WoodNailer).ToList();
                        break;
                    case FrameLayerType.Siding:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.Siding).ToList();
                        break;
                    case FrameLayerType.VerticalSiding:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.VerticalSiding).ToList();
                        break;
                    case FrameLayerType.WoodLog:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.WoodLog).ToList();
                        break;
                    case FrameLayerType.Batting:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.Batting).ToList();
                        break;
                    case FrameLayerType.Sheeting:
                    case FrameLayerType.SecondaryFrame:
                    case FrameLayerType.Sheeting2:
                    case FrameLayerType.Paneling:
                        configurations = configs.Where(x => x.Ct == ConfigurationType.SecondaryFrame).ToList();
                        break;
                    case FrameLayerType.INVALID:
                        break;
                    default:
                        break;
                }
            }
            catch { }
            // Done outside the try so the "none" choice is present even when filtering threw or no
            // case matched.
            configurations.Insert(0, FrameConfigurationBase.GetNone());
            return configurations;
        }

        /// <summary>
        /// Uses the same grouping as GetAllowed; INVALID and any unlisted value give
        /// ConfigurationType.NONE.
        /// </summary>
        public static ConfigurationType MapTo(this FrameLayerType enu)
        {
            switch (enu)
            {
                case FrameLayerType.Frame:
                    return ConfigurationType.Wood;
                case FrameLayerType.Nailer:
                    return ConfigurationType.WoodNailer;
                case FrameLayerType.Siding:
                    return ConfigurationType.Siding;
                case FrameLayerType.VerticalSiding:
                    return ConfigurationType.VerticalSiding;
                case FrameLayerType.WoodLog:
                    return ConfigurationType.WoodLog;
                case FrameLayerType.Batting:
                    return ConfigurationType.Batting;
                case FrameLayerType.Sheeting:
                case FrameLayerType.SecondaryFrame:
                case FrameLayerType.Sheeting2:
                case FrameLayerType.Paneling:
                    return ConfigurationType.SecondaryFrame;
                case FrameLayerType.INVALID:
                default:
                    return ConfigurationType.NONE;
            }
        }

        /// <summary>
        /// Reverse of the mapping above, but it loses information. Sheeting maps to SecondaryFrame,
        /// which maps back to FrameLayerType.SecondaryFrame, so Sheeting, Sheeting2 and Paneling do
        /// not survive a round trip. NONE and unlisted values give INVALID.
        /// </summary>
        public static FrameLayerType MapTo(this ConfigurationType enu)
        {
            switch (enu)
            {
                case ConfigurationType.NONE:
                    return FrameLayerType.INVALID;
                case ConfigurationType.Wood:
                    return FrameLayerType.Frame;
                case ConfigurationType.WoodNailer:
                    return FrameLayerType.Nailer;
                case ConfigurationType.Siding:
                    return FrameLayerType.Siding;
                case ConfigurationType.VerticalSiding:
                    return FrameLayerType.VerticalSiding;
                case ConfigurationType.WoodLog:
                    return FrameLayerType.WoodLog;
                case ConfigurationType.Batting:
                    return FrameLayerType.Batting;
                case ConfigurationType.SecondaryFrame:
                    return FrameLayerType.SecondaryFrame;
                default:
                    return FrameLayerType.INVALID;
            }
        }
    }
}
