using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration
{
    /// <summary>
    /// Links the custom joins of an opening configuration of a framing configuration with the
    /// join configurations they were made from, or unlinks them, when a range of openings is
    /// switched.
    /// </summary>
    public class CommonLinkWithConfigurationForOpening
    {
        private readonly FrameConfigurationData _confData;

        public CommonLinkWithConfigurationForOpening(FrameConfigurationData confData)
        {
            _confData = confData;
        }

        /// <summary>
        /// Every custom join of the opening configuration the range uses follows its join
        /// configuration from now on (or no longer), and the opening configuration is written back.
        /// A range without a configuration, or whose configuration can't be read, changes nothing.
        /// </summary>
        public void LinkWithConfigurationChanged(bool isLinkWithConfiguration, CobnfigurationFromToItem item)
        {
            var chosen = item?.ConfigurationGUID;
            if (chosen == null || chosen.GUID == CobnfigurationFromToItem.GetNoneConfig().GUID ||
                string.IsNullOrWhiteSpace(chosen.Name))
            {
                return;
            }

            var openingConfig = FrameInfoOpeningConfig.Get(_confData, chosen.Name);
            if (openingConfig == null)
            {
                return;
            }

            foreach (var customConnection in CustomConnectionLinkToConfiguration.GetCustomConnectionsFromObject(openingConfig))
            {
                customConnection.LinkWithConfiguration = isLinkWithConfiguration;
            }

            openingConfig.Persist(_confData);
        }
    }
}
