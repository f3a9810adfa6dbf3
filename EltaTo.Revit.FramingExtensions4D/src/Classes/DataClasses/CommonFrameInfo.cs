using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using SerializedXYZ = EltaTo.Revit.Extentions.Serialization.XYZ;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What a frame keeps of its host and of the settings it was framed with: the host's unique
    /// id, its directions and slope at framing time, the stud spacing, the offsets of the plates
    /// from the host's top and bottom, and the tool settings and type filter of the configuration.
    /// </summary>
    public class CommonFrameInfo
    {
        /// <summary>
        /// Unique id of the element the frame was made on; a copy of the element carries the
        /// stored frame with the original's id.
        /// </summary>
        public string WallUID { get; set; }

        /// <summary>
        /// Name of the configuration the frame was first framed with.
        /// </summary>
        public string InitialConfigurationName { get; set; }

        public FrameHostType FrameHostType { get; set; }

        private FrameVectors _frameV;

        /// <summary>
        /// The frame's axes on its host. They are stored through their serializable copies
        /// below, as the host's vectors do not serialize.
        /// </summary>
        [XmlIgnore]
        public FrameVectors FrameV
        {
            get
            {
                if (_frameV == null && FrameLeftToRight != null && FrameBottomToTop != null && FrameNormal != null)
                {
                    _frameV = new FrameVectors(FrameVectorBase.Create(FrameNormal.GetXYZ(), FrameLeftToRight.GetXYZ(), FrameBottomToTop.GetXYZ()));
                }

                return _frameV;
            }
            set
            {
                _frameV = value;
                FrameLeftToRight = value?.LeftToRight == null ? null : new SerializedXYZ(value.LeftToRight);
                FrameBottomToTop = value?.BottomToTop == null ? null : new SerializedXYZ(value.BottomToTop);
                FrameNormal = value?.Normal == null ? null : new SerializedXYZ(value.Normal);
            }
        }

        public SerializedXYZ FrameLeftToRight { get; set; }

        public SerializedXYZ FrameBottomToTop { get; set; }

        public SerializedXYZ FrameNormal { get; set; }

        public SerializedXYZ StartToEndDirection { get; set; }

        public SerializedXYZ EndToStartDirection { get; set; }

        /// <summary>
        /// Angle of the host's bottom-to-top direction from the horizontal plane.
        /// </summary>
        public double FrameHostSlope { get; set; }

        public SerializedXYZ TopProfileCenterPoint { get; set; }

        /// <summary>
        /// Distance of the profile centre from the frame start; with FreeBoth spacing a positive
        /// value replaces the computed centre.
        /// </summary>
        public double TopProfileCenterPointDistanceFromStart { get; set; }

        public SpacingType StudSpacingType { get; set; }

        public FirstStudSpacingType FirstStudSpacingType { get; set; }

        /// <summary>
        /// Distance between neighbouring studs laid by spacing.
        /// </summary>
        public double SPLM { get; set; }

        /// <summary>
        /// The stud spacing (SPLM).
        /// </summary>
        [XmlIgnore]
        public double Spacing
        {
            get => SPLM;
            set => SPLM = value;
        }

        public bool StudOnCenterIsRequiredByAllign { get; set; }

        /// <summary>
        /// Distance of the first stud from the left end.
        /// </summary>
        public double DGL1 { get; set; }

        /// <summary>
        /// Distance of the first stud from the right end.
        /// </summary>
        public double DGR1 { get; set; }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        /// <summary>
        /// Offset of the plates from sloped top edges, used when sloped offsets are enabled in
        /// the tool settings.
        /// </summary>
        public double TopSlopedOffset { get; set; }

        public double BottomSlopedOffset { get; set; }

        /// <summary>
        /// The sloped offset is measured on the horizontal and not on the frame plane.
        /// </summary>
        public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }

        public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }

        /// <summary>
        /// Offsets of the frame ends from the host's left and right ends.
        /// </summary>
        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        public ToolSettings ToolsSettings { get; set; } = new ToolSettings();

        public TypesFilter Filter { get; set; }

        /// <summary>
        /// First-stud spacing applies to spacings laid out from an end: from the start, from the
        /// end, or from both.
        /// </summary>
        public static bool IsFirstStudSpacingEnabled(SpacingType spacingType)
        {
            return spacingType.IsSpacingFromStartValidForFirstStudSpacing() || spacingType.IsSpacingFromEndValidForFirstStudSpacing();
        }

        /// <summary>
        /// The first stud is measured from the host's edge (the exterior of the connecting walls)
        /// rather than from the frame end.
        /// </summary>
        public bool IsFirstStudSpacingFromHostEdge()
        {
            return IsFirstStudSpacingEnabled(StudSpacingType) && FirstStudSpacingType == DefaultConfig.Config.FirstStudSpacingType.FromFrameHostEdge;
        }

        /// <summary>
        /// The host the frame was made on, found by its unique id in the document.
        /// </summary>
        public FramingHost GetFrameHost(Document doc)
        {
            if (doc == null || string.IsNullOrWhiteSpace(WallUID))
            {
                return null;
            }

            var element = doc.GetElement(WallUID);
            return element == null ? null : new FramingHost(element);
        }

        /// <summary>
        /// The host in the document the tool works on.
        /// </summary>
        public FramingHost GetFrameHost()
        {
            return GetFrameHost(GLOBAL_SETTINGS.DocumentStatic);
        }

        /// <summary>
        /// Takes the host's directions, slope and id; the vectors given replace the host's own.
        /// </summary>
        public void SetFromHost(FramingHost frameHost, FrameVectors frameVectors)
        {
            WallUID = frameHost.UniqueId;
            FrameHostType = GLOBAL_STATE.FRAME_HOST_TYPE;
            FrameV = frameVectors ?? frameHost.Fv;
            FrameHostSlope = frameHost.GetFrameHostSlope();

            XYZ startToEnd = FrameV.LeftToRight;
            if (frameHost.GetParentHostOrMainElement()?.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                var direction = locationCurve.Curve.GetEndPoint(1) - locationCurve.Curve.GetEndPoint(0);
                if (!direction.IsZeroLength())
                {
                    startToEnd = direction.Normalize();
                }
            }

            StartToEndDirection = new SerializedXYZ(startToEnd);
            EndToStartDirection = new SerializedXYZ(startToEnd.Negate());
        }

        /// <summary>
        /// Takes the frame settings of the configuration's wall frame and the configuration name.
        /// </summary>
        public void SetFromConfiguration(DefaultFrameInfo defaultFrameInfo)
        {
            InitialConfigurationName = defaultFrameInfo.ConfigurationName;
            var wallFrame = defaultFrameInfo.DefaultWallFrame;
            if (wallFrame == null)
            {
                return;
            }

            StudSpacingType = wallFrame.StudSpacingType;
            FirstStudSpacingType = wallFrame.FirstStudSpacingType;
            SPLM = wallFrame.SPLM;
            DGL1 = wallFrame.DGL1;
            DGR1 = wallFrame.DGR1;
            TopOffset = wallFrame.TopOffset;
            BottomOffset = wallFrame.BottomOffset;
            TopSlopedOffset = wallFrame.TopSlopedOffset;
            BottomSlopedOffset = wallFrame.BottomSlopedOffset;
            LeftOffset = wallFrame.LeftOffset;
            RightOffset = wallFrame.RightOffset;
            ToolsSettings = wallFrame.ToolsSettings ?? new ToolSettings();
            Filter = wallFrame.Filter;
        }
    }
}
