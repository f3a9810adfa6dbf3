using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The whole frame of one framed layer of a host (wall, floor, roof or part): the host and
    /// layer it belongs to, the configuration it was framed with, and every framing segment it
    /// holds (plates, studs, end and T joins, openings, noggings, bracing, additional elements
    /// and details). The frame is stored as XML on its host element (TotalFrameUtils) and read
    /// back from there; the segments keep the unique ids of their beams, so the beams are found
    /// in the model through the frame.
    /// </summary>
    public partial class TotalFrame
    {
        public CommonFrameInfo CommonWallFrameInfo { get; set; } = new CommonFrameInfo();

        /// <summary>
        /// The framed layer. Its MainLayer is not stored and is bound again to the host type's
        /// current layers when the frame is read back.
        /// </summary>
        public HostObjectLayerForConfig LayerInfo { get; set; }

        /// <summary>
        /// The configuration the frame was framed with, kept on the frame so later updates use the
        /// same settings.
        /// </summary>
        public DefaultFrameInfo DefaultFrameInfo { get; set; }

        public List<FrameOpening> FrameOpenings { get; set; } = new List<FrameOpening>();

        /// <summary>
        /// The frame end segments, one per side (Left and Right).
        /// </summary>
        public List<EndFrameSegment> SideSegments { get; set; } = new List<EndFrameSegment>();

        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; } = new List<VerticalFrameSegmentGroup>();

        public List<TopProfileNode> TopProfileNodes { get; set; } = new List<TopProfileNode>();

        public List<BottomProfileNode> BottomProfileNodes { get; set; } = new List<BottomProfileNode>();

        public LeftProfileSegmentGroup<TopProfileSegment> TopLeftProfileSegmentGroup { get; set; }

        public RightProfileSegmentGroup<TopProfileSegment> TopRightProfileSegmentGroup { get; set; }

        public LeftProfileSegmentGroup<BottomProfileSegment> BottomLeftProfileSegmentGroup { get; set; }

        public RightProfileSegmentGroup<BottomProfileSegment> BottomRightProfileSegmentGroup { get; set; }

        /// <summary>
        /// The plates laid under the bottom plates.
        /// </summary>
        public BottomProfileModel BottomPad { get; set; } = new BottomProfileModel();

        /// <summary>
        /// The plates laid over the top plates.
        /// </summary>
        public TopProfileModel TopCover { get; set; } = new TopProfileModel();

        public FrameNoggingsManagers NoggingManagers { get; set; } = new FrameNoggingsManagers();

        public FrameNoggingsManagers VerticalNoggingManagers { get; set; } = new FrameNoggingsManagers();

        public FrameNoggingsManagers CutOpeningNoggingManagers { get; set; } = new FrameNoggingsManagers();

        public NoggingsManager VerticalFreeNoggingManager { get; set; }

        public TJoinManager TJoinsManger { get; set; } = new TJoinManager();

        public MiddleStudManager MiddleStudManager { get; set; } = new MiddleStudManager();

        public BracingManager BracingManager { get; set; }

        public BraceGroupManager BracingGroupManager { get; set; }

        public AdditionalElementManager AdditionalElementsManager { get; set; }

        /// <summary>
        /// Frame elements copied onto the frame or added to it from outside.
        /// </summary>
        public FrameDataExtension ExternalAdditionalFrameElements { get; set; } = new FrameDataExtension();

        public VerticalHolesManager VerticalHoleManager { get; set; }

        public VerticalHolesManager DetailsOnHorizontalManager { get; set; }

        public VerticalHolesManager DetailsOnStudsJoistsManager { get; set; }

        public AdditionalDetailsManager AdditionalDetailsManager { get; set; }

        public FrameDetailsIdentity FrameDetailsId { get; set; } = new FrameDetailsIdentity();

        public FrameSplits SplitsOfFrame { get; set; } = new FrameSplits();

        /// <summary>
        /// Takes the configuration the frame is framed with. A new frame (setCommonInfo) takes the
        /// frame settings of the configuration's wall frame and its configuration name; a frame
        /// that is framed again keeps what the user set on it. createManagers makes the managers
        /// the configuration asks for where the frame has none yet, and refreshDefaults keeps the
        /// configuration on the frame.
        /// </summary>
        public void SetDefault(DefaultFrameInfo defaultFrameInfo, bool setCommonInfo, bool createManagers, bool refreshDefaults)
        {
            if (defaultFrameInfo == null)
            {
                return;
            }

            if (refreshDefaults || DefaultFrameInfo == null)
            {
                DefaultFrameInfo = defaultFrameInfo;
            }

            CommonWallFrameInfo ??= new CommonFrameInfo();
            if (setCommonInfo)
            {
                CommonWallFrameInfo.SetFromConfiguration(defaultFrameInfo);
            }

            if (createManagers)
            {
                InitBracingManagerIfEmpty(defaultFrameInfo);
                InitBracingGroupManagerIfEmpty(defaultFrameInfo);
                InitAdditionalManagerIfEmpty();
            }
        }

        /// <summary>
        /// Stores the frame on the element the host stands for, as the frame of the given layer;
        /// the frames of the host's other layers are kept.
        /// </summary>
        public void PersistOn(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            TotalFrameUtils.Persist(frameHost.DirectFrameHost, this, layer ?? LayerInfo?.MainLayer);
        }

        /// <summary>
        /// The frame's configuration; a frame read without one takes the current default
        /// configuration.
        /// </summary>
        public DefaultFrameInfo GetDefaultFrameInfo()
        {
            DefaultFrameInfo ??= DefaultConfigurationName.GetCurrentConfig();
            return DefaultFrameInfo;
        }

        public ConfigurationType GetConfigurationType()
        {
            return GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType;
        }

        public void InitAdditionalManagerIfEmpty()
        {
            AdditionalElementsManager ??= new AdditionalElementManager();
            AdditionalElementsManager.AdditionalVerElementSettings ??=
                new AdditionalVerticalInfo(GetDefaultFrameInfo().DefaultVerticalStudsInfo);
        }

        public void InitBracingGroupManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            BracingGroupManager ??= new BraceGroupManager(
                Serializer.CloneObjectByXmlSerialization(defaultFrameInfo?.BraceGroupSettings ?? new BraceGroupSettings()));
        }

        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            BracingManager ??= new BracingManager(defaultFrameInfo.BracingSettings, defaultFrameInfo.CornerBracingSettings);
        }

        public bool HasFrameOpenings()
        {
            return FrameOpenings != null && FrameOpenings.Count > 0;
        }

        /// <summary>
        /// The openings one by one: a joined opening gives the openings it joins.
        /// </summary>
        public List<FrameOpening> GetSingleFrameOpenings()
        {
            var result = new List<FrameOpening>();
            if (FrameOpenings == null)
            {
                return result;
            }

            foreach (var opening in FrameOpenings)
            {
                if (opening.IsJoinedOpening() && opening.JoinedOpening?.OpeningsInJoin != null)
                {
                    result.AddRange(opening.JoinedOpening.OpeningsInJoin);
                }
                else
                {
                    result.Add(opening);
                }
            }

            return result;
        }

        public EndFrameSegment GetLeftEndFrameSegment()
        {
            return SideSegments?.Find(x => x.Side == FrameSide.Left);
        }

        public EndFrameSegment GetRightEndFrameSegment()
        {
            return SideSegments?.Find(x => x.Side == FrameSide.Right);
        }

        public EndFrameSegment GetSideSegment(FrameSide side)
        {
            return SideSegments?.Find(x => x.Side == side);
        }

        /// <summary>
        /// Width of the framed layer, 0 when the layer is not bound to the host type.
        /// </summary>
        public double GetCurrentLayerWidth()
        {
            return LayerInfo?.GetCurrentLayerWidth() ?? 0.0;
        }

        /// <summary>
        /// Marks of the frame are set by a marker made for this frame on its host.
        /// </summary>
        public FrameMarker GetFrameMarker(FramingHost frameHost)
        {
            return new FrameMarker(this, frameHost, LayerInfo?.MainLayer);
        }

        /// <summary>
        /// True when the frame runs against its host: the frame's left-to-right direction is the
        /// opposite of the host's start-to-end direction, so members placed along the host are
        /// turned by 180 degrees in the frame.
        /// </summary>
        public bool Get180()
        {
            var leftToRight = CommonWallFrameInfo?.FrameV?.LeftToRight;
            var startToEnd = CommonWallFrameInfo?.StartToEndDirection?.GetXYZ();
            if (leftToRight == null || startToEnd == null || startToEnd.IsZeroLength())
            {
                return false;
            }

            return leftToRight.DotProduct(startToEnd) < 0;
        }

        /// <summary>
        /// The settings beams of this frame are created with.
        /// </summary>
        public CreateBeamSettings GetCreateBeamData()
        {
            return new CreateBeamSettings
            {
                RotateFacingLeftToRight = Get180()
            };
        }

        /// <summary>
        /// The settings that beams of the frame are created and rotated with. They are copied
        /// through XML where a caller changes them for one beam.
        /// </summary>
        public class CreateBeamSettings
        {
            /// <summary>
            /// Members face the frame's left-to-right direction; otherwise they are aligned by
            /// their back face.
            /// </summary>
            public bool RotateFacingLeftToRight { get; set; }
        }
    }
}
