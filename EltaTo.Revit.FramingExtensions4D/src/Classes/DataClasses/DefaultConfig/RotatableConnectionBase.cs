using System.Reflection;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The configuration of a frame end at a wall join (L, T, V and free joins): its members (a
    /// custom connection, or the former stud type with a second, rotated type), the offsets of the
    /// side studs and of the frame end, blocking, how the plates are split or lengthened at the end,
    /// and linking to the connected wall.
    /// </summary>
    public class RotatableConnectionBase : CommonTypeInfoBase
    {
        private TopAndBottomPlateSplitShortenSettings _platesSplitInfo;

        public RotatableConnectionBase()
        {
        }

        /// <summary>
        /// A copy of another end configuration. As with the common fields, reference fields are
        /// shared with the source.
        /// </summary>
        public RotatableConnectionBase(RotatableConnectionBase from)
            : base(from)
        {
            if (from == null)
            {
                return;
            }

            foreach (var field in typeof(RotatableConnectionBase).GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                                            BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                field.SetValue(this, field.GetValue(from));
            }
        }

        public CustomConnectionBase CustomConnection { get; set; } = new CustomConnectionBase();

        /// <summary>
        /// The type of the rotated members of the former, non custom ends.
        /// </summary>
        public CommonTypeInfoBase NonRotatableType { get; set; } = new CommonTypeInfoBase();

        public FrameEndType ConnectionJoinType { get; set; }

        public double SideStudOffset { get; set; }
        public bool RecalculateSideStudOffsetByConnectionAngle { get; set; }
        public double SideStudOffsetBisecting { get; set; }
        public bool RecalculateeSideStudEndOffsetByBisectionAngle { get; set; }

        public double SideStudOffsetSecond { get; set; }
        public bool RecalculateSideStudOffsetSecondByConnectionAngle { get; set; }
        public double SideStudOffsetSecondBisecting { get; set; }
        public bool RecalculateeSideStudEndOffsetSecondByBisectionAngle { get; set; }

        public double FrameHostEndOffset { get; set; }
        public double FrameHostEndOffsetSecond { get; set; }
        public bool AddCoreThicknessToFrameHostEndOffset { get; set; }
        public bool RecalculateEndOffsetByConnectionAngle { get; set; }
        public bool RecalculateEndOffsetByBisectionAngle { get; set; }
        public bool RecalculateFrameEndOffsetByMainFrame { get; set; }

        public double BlockLength { get; set; }
        public double BlockMaxSpacing { get; set; }
        public bool BlockBottomOffset { get; set; }

        public bool LinkToWall { get; set; }
        public bool BuildInPlace { get; set; }
        public int NumberOfElementsInLinkOrBuild { get; set; } = 1;

        public MiscFrameEndSettings MiscFrameEndSettings { get; set; } = new MiscFrameEndSettings();

        /// <summary>
        /// How the plates were split at this end by the former configurations; read once to make
        /// PlatesSplitInfo.
        /// </summary>
        public FrameJoinSplitData FrameJoinSpitInfo { get; set; }

        /// <summary>
        /// How each plate is split, shortened or lengthened at this end. A configuration saved
        /// before these settings existed gets them from its FrameJoinSpitInfo on first read.
        /// </summary>
        public TopAndBottomPlateSplitShortenSettings PlatesSplitInfo
        {
            get
            {
                _platesSplitInfo ??= new TopAndBottomPlateSplitShortenSettings(this);
                return _platesSplitInfo;
            }
            set { _platesSplitInfo = value; }
        }
    }
}
