/*
 * Lets one framing configuration borrow the opening range settings of another.
 * SetCommonOpeningConfiguration records the source's name and GUID and copies its five opening and
 * join range collections into the current configuration. It then has the controller rebuild the
 * bearing and non-bearing opening range configurations. The two sync methods repeat that copy
 * later, finding the source by name in the cached repository or in the controller's list. The
 * static lookups decide which configuration's GUID and name opening data is read under, and they
 * honour the link only while EnableCommonOpeningConfigurations is on; the instance methods do not
 * check it.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    public class CommonOpeningConfigurationManager
    {
        /// <summary>
        /// Static and false by default, so both static lookups fall back to the configuration's own
        /// identity for every manager until something sets it.
        /// </summary>
        public static bool EnableCommonOpeningConfigurations = false;
        private FrameConfigurationInfo _currentFrameConfig;
        private MultiConfigController _configController;
        /// <summary>
        /// The controller may be null here and supplied later through SetConfigController. It must
        /// be set before Refresh, SetCommonOpeningConfiguration or
        /// SynchConfigOnFraminConfigurationChange run, since each of them calls it.
        /// </summary>
        public CommonOpeningConfigurationManager(FrameConfigurationInfo currentFrameConfig, MultiConfigController configController)
        {
            _currentFrameConfig = currentFrameConfig;
            SetConfigController(configController);
        }
        public void SetConfigController(MultiConfigController configController)
        {
            _configController = configController;
        }

        public void SetCommonOpeningConfiguration(FrameConfigurationInfo otherConfiguration)
        {
            _currentFrameConfig.CommonOpeningConfiguration = new ConfigurationNameAndGuid(otherConfiguration);
            // Ranges are copied before Refresh so the controller rebuilds from the new values. The
            // sync methods later find the source again by the ConfigurationName stored on the line
            // above.
            EqualizeRanges(otherConfiguration);
            Refresh();
        }


        /// <summary>
        /// Rebuilds for both BearingType values under the configuration's default config type. Call
        /// it after any change to CommonOpeningConfiguration or to the range collections.
        /// </summary>
        public void Refresh()
        {
            _configController.FillRefreshOpeningRangeConfigurations(_currentFrameConfig.DefaultCommonFramingSettings.ConfigType, BearingType.Bearing, _currentFrameConfig);
            _configController.FillRefreshOpeningRangeConfigurations(_currentFrameConfig.DefaultCommonFramingSettings.ConfigType, BearingType.NonBearing, _currentFrameConfig);
        }

        /// <summary>
        /// Replaces the window, door, system and both join range collections with
        /// ObjectCopier.CloneXML results of the source's collections; every other setting of the
        /// current configuration is left as it was.
        /// </summary>
        private void EqualizeRanges(FrameConfigurationInfo otherConfiguration)
        {
            _currentFrameConfig.WindowOpeningsRanges = ObjectCopier.CloneXML(otherConfiguration.WindowOpeningsRanges);
            _currentFrameConfig.DoorOpeningsRanges = ObjectCopier.CloneXML(otherConfiguration.DoorOpeningsRanges);
            _currentFrameConfig.SystemOpeningsRanges = ObjectCopier.CloneXML(otherConfiguration.SystemOpeningsRanges);
            _currentFrameConfig.WindowWindowJoinRanges = ObjectCopier.CloneXML(otherConfiguration.WindowWindowJoinRanges);
            _currentFrameConfig.DoorWindowJoinRanges = ObjectCopier.CloneXML(otherConfiguration.DoorWindowJoinRanges);
        }

        /// <summary>
        /// framingConfig is dereferenced without a check, so it must not be null. The opening type
        /// is always Window here; only the join type varies between calls.
        /// </summary>
        public static FrameConfigurationData GetFrameConfigurationDataForOpeningRanges(FrameConfigurationInfo framingConfig, ConfigurationType ct,
BearingType bearingType, OpeningOpeningJoinType openingToOpeningJoinType)
        {
            if (EnableCommonOpeningConfigurations && framingConfig.CommonOpeningConfiguration != null)
            {
                return new FrameConfigurationData(framingConfig.CommonOpeningConfiguration.GUID, framingConfig.CommonOpeningConfiguration.ConfigurationName, ct, bearingType, WallOpeningType.Window, openingToOpeningJoinType);
            }
            return new FrameConfigurationData(framingConfig.GUID, framingConfig.ConfigurationName, ct, bearingType, WallOpeningType.Window, openingToOpeningJoinType);

        }


        /// <summary>
        /// Unlike the method above, this falls back to the caller's GUID and name rather than
        /// framingConfig's own, and a null framingConfig is tolerated.
        /// </summary>
        public static FrameConfigurationData GetFrameConfigurationData(FrameConfigurationInfo framingConfig, string configurationGUID, string confName, ConfigurationType ct,
BearingType bearingType, WallOpeningType openingsType = WallOpeningType.Window,  OpeningOpeningJoinType openingToOpeningJoinType = OpeningOpeningJoinType.Invalid)
        {
            if(EnableCommonOpeningConfigurations)
            {
                if (framingConfig?.CommonOpeningConfiguration != null)
                {
                    return new FrameConfigurationData(framingConfig.CommonOpeningConfiguration.GUID, framingConfig.CommonOpeningConfiguration.ConfigurationName, ct, bearingType, openingsType, OpeningOpeningJoinType.Invalid);
                }
            }
            return new FrameConfigurationData(configurationGUID, confName, ct, bearingType, openingsType, OpeningOpeningJoinType.Invalid);
        }

        /// <summary>
        /// Pulls the linked source's current ranges from the cached repository so edits made since
        /// linking reach this configuration before framing; no Refresh follows. A missing entry
        /// leaves the ranges unchanged, and exceptions are swallowed.
        /// </summary>
        public void SynchOpeningConfigsBeforeFraming()
        {
            try
            {
                if (_currentFrameConfig.CommonOpeningConfiguration != null)
                {
                    var repo = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
                    var configFromCache = repo.GetConfiguration(_currentFrameConfig.CommonOpeningConfiguration.ConfigurationName);
                    if (configFromCache != null)
                    {
                        EqualizeRanges(configFromCache);
                    }
                }

            }
            catch
            {

            }
        }
        public void SynchConfigOnFraminConfigurationChange()
        {
            try
            {
                if (_currentFrameConfig.CommonOpeningConfiguration != null)
                {
                    // First configuration with the linked name; on a match the ranges are copied
                    // and the range configurations rebuilt.
                    var configFromCache = _configController.GetConfigs().FirstOrDefault(x => x.ConfigurationName == _currentFrameConfig.CommonOpeningConfiguration.ConfigurationName);
                    if (configFromCache != null)
                    {
                        EqualizeRanges(configFromCache);
                        Refresh();    
                    }
                }
            }
            catch
            {

            }
        }
    }
}
