using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The frame settings of an opening: its offsets, the header, top support header and sill
    /// (their kinds and custom connections), the kings, the trimmers beside it and above and below
    /// it, and the cripples above the header and below the sill. The layered types and the single
    /// cripple settings are those of the former configurations, read once to make the custom
    /// connections and blocks (see the migrations of openings to custom joins).
    /// </summary>
    [XmlInclude(typeof(FrameInfoOpeningConfig))]
    public class DefaultOpeningFrameInfoBase
    {
        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();

        public OpeningHeaderType HeaderType { get; set; }

        public bool HeaderIsSkylightLike { get; set; }

        public bool HeaderRotateBySlope { get; set; }

        public CustomConnectionBase CustommHeaderType { get; set; } = new CustomConnectionBase();

        public OpeningHeaderType TopSupportHeaderType { get; set; }

        public CustomConnectionBase CustommTopSupportHeaderType { get; set; } = new CustomConnectionBase();

        public OpeningSillType SillType { get; set; }

        public bool SillIsSkylightLike { get; set; }

        public bool SillRotateBySlope { get; set; }

        public CustomConnectionBase CustomSillType { get; set; } = new CustomConnectionBase();

        public CustomKingType CustomKingType { get; set; } = new CustomKingType();

        public CustomTrimmerType CustomTrimmerType { get; set; } = new CustomTrimmerType();

        public CustomTopBottomTrimmerType CustomTopTrimmerType { get; set; } = new CustomTopBottomTrimmerType();

        public CustomTopBottomTrimmerType CustomBottomTrimmerType { get; set; } = new CustomTopBottomTrimmerType();

        public TopCrippleBlock TopCrippleBlock { get; set; }

        public BottomCrippleBlock BottomCrippleBlock { get; set; }

        #region Former settings

        public LayeredTypes<SerializedTypeByDepth> HeaderTypes { get; set; }

        public LayeredTypes<SerializedTypeByDepth> TopSupportHeaderTypes { get; set; }

        public SillLayeredTypes<SerializedTypeByDepth> SillLayeredTypes { get; set; }

        public CrippleSpacingType CripleSpacingType { get; set; }

        public int TopCrippleStudCount { get; set; } = 1;

        public double TopCrippleStudSpacing { get; set; } = 2;

        public bool TopCrippleDistributeBySpacing { get; set; } = true;

        public bool DiagonalPlacingTopCripple { get; set; }

        public double TopCrippleDiagonalOffset { get; set; }

        public CrippleType TopCriplePanelType { get; set; }

        public bool Rotate180TopCripple { get; set; }

        public bool UseTrimmerFamilyForTopCripples { get; set; }

        public int BottomCrippleStudCount { get; set; } = 1;

        public double BottomCrippleStudSpacing { get; set; } = 2;

        public bool BottomCrippleDistributeBySpacing { get; set; } = true;

        public bool Rotate180BottomCripple { get; set; }

        public bool UseTrimmerFamilyForBottomCripples { get; set; }

        #endregion
    }
}
