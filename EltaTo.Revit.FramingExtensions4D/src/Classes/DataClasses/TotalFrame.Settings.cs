using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame's offsets from its host, the position of its layer in the host type, and the
    /// plate settings the frame is framed with.
    /// </summary>
    public partial class TotalFrame
    {
        /// <summary>
        /// Offset of the frame end on the given side from the host's end; the plates are
        /// shortened by it.
        /// </summary>
        public double GetSideOffset(FrameSide side)
        {
            switch (side)
            {
                case FrameSide.Left:
                    return CommonWallFrameInfo.LeftOffset;
                case FrameSide.Right:
                    return CommonWallFrameInfo.RightOffset;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Offset of the top plates from the host's top. When the frame is framed on its current
        /// layer's profile, that profile is already cut by the offsets (GetOffsetInfo), so the
        /// plates take none of their own.
        /// </summary>
        public double GetTopOffset(bool forPlates)
        {
            return forPlates && IsProfileCutByOffsets() ? 0 : CommonWallFrameInfo.TopOffset;
        }

        public double GetBottomOffset(bool forPlates)
        {
            return forPlates && IsProfileCutByOffsets() ? 0 : CommonWallFrameInfo.BottomOffset;
        }

        /// <summary>
        /// Offset of the plates from the sloped top edges; without sloped offsets enabled every
        /// edge takes the top offset.
        /// </summary>
        public double GetTopSlopedOffset()
        {
            return CommonWallFrameInfo.ToolsSettings?.EnableTopSlopedOffset == true
                ? CommonWallFrameInfo.TopSlopedOffset
                : CommonWallFrameInfo.TopOffset;
        }

        public double GetBottomSlopedOffset()
        {
            return CommonWallFrameInfo.ToolsSettings?.EnableTopSlopedOffset == true
                ? CommonWallFrameInfo.BottomSlopedOffset
                : CommonWallFrameInfo.BottomOffset;
        }

        /// <summary>
        /// The offsets that the host profile in the frame layer is cut by.
        /// </summary>
        public OffsetInfo GetOffsetInfo()
        {
            return new OffsetInfo
            {
                LeftOffset = CommonWallFrameInfo.LeftOffset,
                RightOffset = CommonWallFrameInfo.RightOffset,
                TopOffset = CommonWallFrameInfo.TopOffset,
                BottomOffset = CommonWallFrameInfo.BottomOffset
            };
        }

        private bool IsProfileCutByOffsets()
        {
            return CommonWallFrameInfo.ToolsSettings?.FrameLayersByCurrentLayerProfile == true;
        }

        /// <summary>
        /// Top plates follow the slope of the host unless their settings say otherwise: the
        /// settings of the segment's own plate block when a segment is given, else the frame's
        /// sloped top plate settings.
        /// </summary>
        public bool IsTopRotateBySlope(ProfileSegment segment = null)
        {
            return IsRotateBySlope(segment, StudType.TopStud, GetDefaultFrameInfo().SlopedTopPlateSettings);
        }

        public bool IsBottomRotateBySlope(ProfileSegment segment = null)
        {
            return IsRotateBySlope(segment, StudType.BottomStud, GetDefaultFrameInfo().SlopedBottomPlateSettings);
        }

        /// <summary>
        /// Rotation of a top or bottom plate segment by its own plate settings; a segment without
        /// settings takes the fallback.
        /// </summary>
        public bool IsRotateBySlope(ProfileSegment segment, bool fallbackRotateBySlope)
        {
            if (segment != null)
            {
                var studType = segment is BottomProfileSegment ? StudType.BottomStud : StudType.TopStud;
                var setting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, this, studType);
                if (setting?.Settings != null)
                {
                    return !setting.Settings.DoNotRotateBySlope;
                }
            }

            return fallbackRotateBySlope;
        }

        private bool IsRotateBySlope(ProfileSegment segment, StudType studType, PlateSettings framePlateSettings)
        {
            if (segment != null)
            {
                var setting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, this, studType);
                if (setting?.Settings != null)
                {
                    return !setting.Settings.DoNotRotateBySlope;
                }
            }

            return !(framePlateSettings?.Settings?.DoNotRotateBySlope ?? false);
        }

        /// <summary>
        /// The frame's settings for plates of the given kind (top or bottom plate, top cover or
        /// bottom pad): the sloped settings when those plates follow the slope, else the plain
        /// ones.
        /// </summary>
        public PlateSettings GetTopPlateRotateBySlope(StudType studType)
        {
            var configuration = GetDefaultFrameInfo();
            switch (studType)
            {
                case StudType.BottomStud:
                    return IsBottomRotateBySlope() ? configuration.SlopedBottomPlateSettings : configuration.BottomPlateSettings;
                case StudType.BottomPad:
                    return IsBottomRotateBySlope() ? configuration.SlopedBottomPadSettings : configuration.BottomPadSettings;
                case StudType.TopCover:
                    return IsTopRotateBySlope() ? configuration.SlopedTopCoverSettings : configuration.TopCoverSettings;
                default:
                    return IsTopRotateBySlope() ? configuration.SlopedTopPlateSettings : configuration.TopPlateSettings;
            }
        }

        /// <summary>
        /// Side data of the top plates, or of the top cover, which sits over them and so takes no
        /// top offset of its own.
        /// </summary>
        public ProfileSideData GetProfileSideData(bool isTopCover)
        {
            var sideData = new ProfileSideData
            {
                FrameHostType = CommonWallFrameInfo.FrameHostType,
                FrameHostSlope = CommonWallFrameInfo.FrameHostSlope,
                RotateBySlope = IsTopRotateBySlope()
            };

            if (!isTopCover)
            {
                sideData.Offset = GetTopOffset(true);
            }

            return sideData;
        }

        /// <summary>
        /// The key of the opening configurations of this frame for openings of the given type in
        /// the host.
        /// </summary>
        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingType)
        {
            var configuration = GetDefaultFrameInfo() as FrameConfigurationInfo;
            var bearingType = BearingTypeUtilities.GetBearingType(frameHost?.ParentHost);
            return CommonOpeningConfigurationManager.GetFrameConfigurationData(configuration, configuration?.GUID,
                configuration?.ConfigurationName ?? CommonWallFrameInfo.InitialConfigurationName, GetConfigurationType(), bearingType, openingType);
        }

        public IFamilySymbolAndDimensionDataProvider GetIFamilySymbolAndDimensionDataProvider()
        {
            return new FamilySymbolAndDimensionDataProvider();
        }

        /// <summary>
        /// Half the width of the frame's stud block along the frame, measured toward the start.
        /// </summary>
        public double GetStartSideStudHalfWidth(Document doc)
        {
            return GetStudHalfWidth(doc, CommonWallFrameInfo.FrameV.LeftToRight);
        }

        public double GetEndSideStudHalfWidth(Document doc)
        {
            return GetStudHalfWidth(doc, CommonWallFrameInfo.FrameV.LeftToRight.Negate());
        }

        private double GetStudHalfWidth(Document doc, XYZ direction)
        {
            var studBlock = this.GetStudBlock();
            if (studBlock == null)
            {
                return 0;
            }

            var analyzer = new CustomJoinDimensionAnalyzer(studBlock, GetCurrentLayerWidth(), doc);
            return analyzer.GetCustomDimension(direction, CommonWallFrameInfo.FrameV.Normal) / 2;
        }

        /// <summary>
        /// Distance from the host's exterior face to the middle of the framed layer.
        /// </summary>
        public double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FramingHost frameHost)
        {
            return GetDistanceToLayerExteriorFace(frameHost) + GetCurrentLayerWidth() / 2;
        }

        /// <summary>
        /// Distance from the host's exterior face to the exterior face of the framed layer.
        /// </summary>
        public double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FramingHost frameHost)
        {
            return GetDistanceToLayerExteriorFace(frameHost);
        }

        /// <summary>
        /// Distance from the host's exterior face to the interior face of the framed layer.
        /// </summary>
        public double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FramingHost frameHost)
        {
            return GetDistanceToLayerExteriorFace(frameHost) + GetCurrentLayerWidth();
        }

        /// <summary>
        /// Sum of the widths of the layers of the host type that lie before the framed layer,
        /// counted from the exterior. A layer not found in the type gives 0.
        /// </summary>
        private double GetDistanceToLayerExteriorFace(FramingHost frameHost)
        {
            var frameLayer = LayerInfo?.MainLayer;
            var host = frameHost?.ParentHost;
            if (frameLayer == null || host == null)
            {
                return 0;
            }

            var hostType = host.Document.GetElement(host.GetTypeId()) as HostObjAttributes;
            var layers = hostType?.GetCompoundStructure()?.GetLayers();
            var index = frameLayer.LayerIndex;
            if (layers == null || index < 0 || index >= layers.Count)
            {
                return 0;
            }

            return layers.Take(index).Sum(x => x.Width);
        }

        /// <summary>
        /// The top and bottom plates (sloped or not) of the frame's configuration that have no
        /// block, as in a configuration kept from before plates were set up as blocks, take a copy
        /// of the current configuration's block, so the frame is updated with plates.
        /// </summary>
        public void InitPlatesSettingsIfEmpty()
        {
            var configuration = GetDefaultFrameInfo();
            var plateTypes = new[] { StudType.TopStud, StudType.BottomStud };
            var withoutBlock = plateTypes
                .SelectMany(plateType => new[] { false, true }.Select(sloped => (plateType, sloped)))
                .Where(x => PlateSegmentSeparateBlock.GetDefaultPlateBlock(configuration, x.plateType, x.sloped) is { Block: null })
                .ToList();
            if (!withoutBlock.Any())
            {
                return;
            }

            var current = DefaultConfigurationName.GetCurrentConfig();
            if (current == null || ReferenceEquals(configuration, current))
            {
                return;
            }

            foreach (var (plateType, sloped) in withoutBlock)
            {
                var source = PlateSegmentSeparateBlock.GetDefaultPlateBlock(current, plateType, sloped);
                if (source?.Block != null)
                {
                    PlateSegmentSeparateBlock.GetDefaultPlateBlock(configuration, plateType, sloped).Block =
                        Serializer.CloneObjectByXmlSerialization(source.Block);
                }
            }
        }
    }
}
