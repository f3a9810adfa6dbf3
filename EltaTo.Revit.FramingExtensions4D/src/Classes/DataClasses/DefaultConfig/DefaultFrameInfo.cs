using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The frame settings of a framing configuration: the common settings, the wall frame (stud
    /// spacing, offsets, frame end joins), the vertical studs, the plates of each kind (apart for
    /// sloped segments unless they are the same), the noggings and vertical noggings, ridges and
    /// bracing. A frame keeps a copy of the configuration it was made with, which may be a whole
    /// framing configuration.
    /// </summary>
    [XmlInclude(typeof(FrameConfigurationInfo))]
    public class DefaultFrameInfo
    {
        public string ConfigurationName { get; set; } = "";

        public CommonFramingSettings DefaultCommonFramingSettings { get; set; } = new CommonFramingSettings();

        public DefaultWallFrameInfo DefaultWallFrame { get; set; } = new DefaultWallFrameInfo();

        public VerticalStudsFrameInfo DefaultVerticalStudsInfo { get; set; } = new VerticalStudsFrameInfo();

        public PlateSettings TopPlateSettings { get; set; } = new PlateSettings();
        public PlateSettings SlopedTopPlateSettings { get; set; } = new PlateSettings();
        public PlateSettings BottomPlateSettings { get; set; } = new PlateSettings();
        public PlateSettings SlopedBottomPlateSettings { get; set; } = new PlateSettings();
        public PlateSettings TopCoverSettings { get; set; } = new PlateSettings();
        public PlateSettings SlopedTopCoverSettings { get; set; } = new PlateSettings();
        public PlateSettings BottomPadSettings { get; set; } = new PlateSettings();
        public PlateSettings SlopedBottomPadSettings { get; set; } = new PlateSettings();

        /// <summary>
        /// While true, the sloped segments take the settings of the non-sloped ones.
        /// </summary>
        public bool SlopedAndNonSlopedTopPlateAreSymmetrical { get; set; } = true;
        public bool SlopedAndNonSlopedBottomPlateAreSymmetrical { get; set; } = true;
        public bool SlopedAndNonSlopedTopCoversAreSymmetrical { get; set; } = true;
        public bool SlopedAndNonSlopedBottomPadsAreSymmetrical { get; set; } = true;

        /// <summary>
        /// How plates lying on each other are cut where they meet.
        /// </summary>
        public PlatePlateCutType PlatePlateCutType { get; set; }

        public NoggingsConfiguration NoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration VerticalNoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public FrameRidgeSettings RidgeSettings { get; set; } = new FrameRidgeSettings();

        public BracingInfo BracingSettings { get; set; } = new BracingInfo();

        public BracingInfo CornerBracingSettings { get; set; } = new BracingInfo();

        public BraceGroupSettings BraceGroupSettings { get; set; } = new BraceGroupSettings();

        /// <summary>
        /// The blocks of the horizontal noggings, one a nogging tab.
        /// </summary>
        public IEnumerable<CustomConnectionBase> GetStandardNoggingsBlocks()
        {
            return (NoggingsConfiguration?.Noggings ?? new List<NoggingSettings>())
                .Where(x => x != null)
                .Select(x => x.Block?.Block);
        }
    }
}
