/*
 * Pairs an optional paneling configuration with an optional sheathing configuration and a framing
 * layer type, and answers settings queries from whichever one is present. Every getter checks
 * PanelingConfiguration first and, when it is set, returns its values directly, ignoring the
 * part's join info. Otherwise it asks the sheathing configuration, mostly through
 * SheatingSettingsByJoin with that join info. The class also renames edited configurations, turns
 * marks into stud mark parameters and checks sheet sizes.
 */
using System.Collections.Generic;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.SplitExtentions;
using Ac.Mui;
using System;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartOrSheathingConfiguration
    {

        /// <summary>
        /// Either configuration may be null. The getters need at least one to be set, and HasConfig
        /// reports whether one is.
        /// </summary>
        public SheathingConfigurationVM SheathingConfiguration { get; set; }
        public PartConfigurationVM PanelingConfiguration { get; set; }
        public FrameLayerType FramingLayerType { get; set; }

        /// <summary>
        /// Leaves both configurations null, for callers that set the properties afterwards.
        /// </summary>
        public PartOrSheathingConfiguration()
        {

        }

        public PartOrSheathingConfiguration(SheathingConfigurationVM sheathingConfiguration, PartConfigurationVM partConfiguration, FrameLayerType framingLayerType)
        {
            SheathingConfiguration = sheathingConfiguration;
            PanelingConfiguration = partConfiguration;
            FramingLayerType = framingLayerType;
        }

        public SheathingLayout GetSheathingLayout(PartJoinInfo partJoinInfo)
        {
            if (PanelingConfiguration != null)
            {
                return PanelingConfiguration.SheatingLayoutSettings;
            }

            // Only the sheathing path uses partJoinInfo, picking layout settings for the part's
            // join.
            return SheatingSettingsByJoin.GetSheathingLayout(SheathingConfiguration, partJoinInfo);
        }

        public SplitSettings GetSplitSettings()
        {
            if (PanelingConfiguration != null)
            {
                return PanelingConfiguration.SplitSettings.SplitS;
            }

            // Reached only when no paneling configuration exists, so SheathingConfiguration must
            // be set here.
            return SheathingConfiguration.SplitSettings.SplitS;
        }

        public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> GetSheathingOpeningOffsetAdditional(PartJoinInfo partJoinInfo)
        {
            if (PanelingConfiguration != null)
            {
                // Builds a new dictionary on each call with exactly three keys. It requires
                // OpeningsSettings to have been built by the migration step.
                return new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
                {
                    {
                        SheathingOpeningType.Window,
                        PanelingConfiguration.OpeningsSettings.Window
                    },
                    {
                        SheathingOpeningType.Door,
                        PanelingConfiguration.OpeningsSettings.Door
                    },
                    {
                        SheathingOpeningType.Opening,
                        PanelingConfiguration.OpeningsSettings.Opening
                    },
                };
            }

            return SheatingSettingsByJoin.GetSheathingOpeningOffsetAdditional(SheathingConfiguration, partJoinInfo);
        }

        public SheatingDimensions GetSheathingDimensions()
        {
            if (PanelingConfiguration != null)
            {
                return PanelingConfiguration.SheatingDimensionSettings;
            }
            return SheathingConfiguration.SheatingDimensionSettings;
        }

        public PartConnectionSettings GetPartEndConnectionSettings(PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
        {
            if (PanelingConfiguration != null)
            {
                // Both paths go through SheatingSettingsByJoin, which takes either configuration
                // type.
                return SheatingSettingsByJoin.GetPartEndConnectionSettings(PanelingConfiguration, 
                    partJoinInfo, joinType, isStartJoin);
            }
            return SheatingSettingsByJoin.GetPartEndConnectionSettings(SheathingConfiguration,
                partJoinInfo, joinType, isStartJoin);
        }

        /// <summary>
        /// The config passed in is changed, not this instance. For example "Instance of - Wall A"
        /// becomes "Wall A (edited)" with a localized "edited" and gets a new GUID; a name already
        /// ending in the edited marker is left alone and keeps its GUID; a null config is ignored.
        /// </summary>
        public void MakePartOrSheatingConfigInstanceNaming(IXmlConfiguration config)
        {
            var editedString = Localization.GetString("edited");

            if (config != null && !config.ConfigurationName.Contains(" (" + editedString + ")"))
            {
                if (config.ConfigurationName.Contains("Instance of - "))
                {
                    // Replace removes every occurrence of the prefix, not only a leading one.
                    config.ConfigurationName = config.ConfigurationName.Replace("Instance of - ", "");
                }
                config.ConfigurationName += " (" + editedString + ")";
                config.GUID = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Returns null when no mark settings are found, and otherwise converts them for this
        /// object's framing layer type.
        /// </summary>
        public StudMarkParameters GetStudMarkParameters(PartJoinInfo partJoinInfo)
        {
            var markSettings = GetSheathingMarks(partJoinInfo);
            StudMarkParameters studMarkParameters = null;

            if (markSettings != null)
            {
                studMarkParameters = markSettings.ToStudMarkParameters(FramingLayerType);
            }

            return studMarkParameters;
        }

        private SheathingMarks GetSheathingMarks(PartJoinInfo partJoinInfo)
        {
            if (PanelingConfiguration != null)
            {
                return PanelingConfiguration.SheatingMarkSettings;
            }

            return SheatingSettingsByJoin.GetSheathingMarks(SheathingConfiguration, partJoinInfo);
        }

        /// <summary>
        /// Returns false only when dimensions exist and one of the four lengths or widths is not
        /// above zero, for example a horizontal width of 0. Missing dimensions or any exception
        /// count as valid.
        /// </summary>
        public bool IsDimensionsValid()
        {
            try
            {
                var dimensions = GetSheathingDimensions();
                if (dimensions != null)
                {
                    return DoubleUtilities.IsMoreThenZero(dimensions.Horizontal.GetLength(0d)) &&
                           DoubleUtilities.IsMoreThenZero(dimensions.Horizontal.GetWidth(0d)) &&
                           DoubleUtilities.IsMoreThenZero(dimensions.Vertical.GetLength(0d)) &&
                           DoubleUtilities.IsMoreThenZero(dimensions.Vertical.GetWidth(0d));
                }
            }
            catch
            {
            }
            return true;

        }

        public bool HasConfig()
        {
            return SheathingConfiguration != null || PanelingConfiguration != null;
        }

        /// <summary>
        /// True whenever a sheathing configuration is set, even though the getters above prefer a
        /// paneling configuration when both are present.
        /// </summary>
        public bool IsSheathingConfiguration()
        {
            return SheathingConfiguration != null;
        }

        /// <summary>
        /// Takes the identity from the paneling configuration when one is set, the same preference
        /// the getters use.
        /// </summary>
        public ConfigurationNameAndGuid GetConfigurationIdentity()
        {
            if (PanelingConfiguration != null)
            {
                return new ConfigurationNameAndGuid(PanelingConfiguration);
            }
            return new ConfigurationNameAndGuid(SheathingConfiguration);
        }
        /// <summary>
        /// Refreshes whichever configurations are present. Errors are swallowed here as well as
        /// inside each refresh.
        /// </summary>
        public void UpdateDivisionProfileType()
        {
            try
            {
                PanelingConfiguration?.UpdateDivisionProfileInfo();
                SheathingConfiguration?.UpdateDivisionProfileInfo();
            }
            catch
            {
            }
        }
    }
}
