using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The settings of one row of noggings (horizontal or vertical, or an additional horizontal
    /// element): whether they are inserted, their two arrays, the bays they go in and the limits
    /// of their placement, how they are cut against and split by other members, and which
    /// members they may cross.
    /// </summary>
    public class NoggingInfo : CommonTypeInfoBase
    {
        public NoggingInfo()
        {
            GroupName = "Noggings";
        }

        /// <summary>
        /// A copy of the settings and of the type; the arrays and limits are copied, not shared.
        /// </summary>
        public NoggingInfo(NoggingInfo from) : base(from)
        {
            if (from == null)
            {
                return;
            }

            GroupName = from.GroupName;
            StudsType = from.StudsType;
            InsertNoggings = from.InsertNoggings;
            RotateBySlope = from.RotateBySlope;
            Offset = from.Offset;
            Array1 = ObjectCopier.CloneXML(from.Array1);
            Array2 = ObjectCopier.CloneXML(from.Array2);
            Limits = ObjectCopier.CloneXML(from.Limits);
            DiagonalSettings = ObjectCopier.CloneXML(from.DiagonalSettings);
            CutType = from.CutType;
            CutEndsType = from.CutEndsType;
            CutBracing = from.CutBracing;
            CutLastRow = from.CutLastRow;
            OtherElementsSplitsThisNogging = from.OtherElementsSplitsThisNogging;
            ThisElementsSplitsOtherNoggings = from.ThisElementsSplitsOtherNoggings;
            CrossVerticalCrippleStuds = from.CrossVerticalCrippleStuds;
            CrossDiagonalCrippleStuds = from.CrossDiagonalCrippleStuds;
            CrossTopBottomToStud = from.CrossTopBottomToStud;
            BayType = from.BayType;
            BayPossition = from.BayPossition;
            UseShortNoggings = from.UseShortNoggings;
            StructuralFilter = from.StructuralFilter;
            FrameHostJoinTypeFilter = from.FrameHostJoinTypeFilter;
            UseAlternatingOffset = from.UseAlternatingOffset;
            AlternatingOffset = from.AlternatingOffset;
            AlignWithProjectBasePoint = from.AlignWithProjectBasePoint;
            ExternalInternalType = from.ExternalInternalType;
            ForFirstAndLast = from.ForFirstAndLast;
            ExceptFirstAndLast = from.ExceptFirstAndLast;
            AddToSide = from.AddToSide;
        }

        public StudType StudsType { get; set; } = StudType.NoggingStud;

        public bool InsertNoggings { get; set; } = true;

        public bool RotateBySlope { get; set; } = true;

        public double Offset { get; set; }

        public ArrayNoggings Array1 { get; set; } = new ArrayNoggings();

        public ArrayNoggings Array2 { get; set; } = new ArrayNoggings();

        public NoggingLimits Limits { get; set; } = new NoggingLimits();

        public DiagonalNoggingSettings DiagonalSettings { get; set; } = new DiagonalNoggingSettings();

        public BridgingCutType CutType { get; set; } = BridgingCutType.OtherElementsCutsBridgingElement;

        public BridgingCutType CutEndsType { get; set; } = BridgingCutType.OtherElementsCutsBridgingElement;

        public bool CutBracing { get; set; }

        /// <summary>
        /// The last row is cut to fit the space left, rather than left out.
        /// </summary>
        public bool CutLastRow { get; set; }

        public bool OtherElementsSplitsThisNogging { get; set; }

        public bool ThisElementsSplitsOtherNoggings { get; set; }

        public bool CrossVerticalCrippleStuds { get; set; }

        public bool CrossDiagonalCrippleStuds { get; set; }

        public bool CrossTopBottomToStud { get; set; }

        public NoggingBayType BayType { get; set; } = NoggingBayType.Short;

        public BaysPossitionType BayPossition { get; set; } = BaysPossitionType.Both;

        public bool UseShortNoggings { get; set; }

        public FrameHostStructuralFilter StructuralFilter { get; set; } = FrameHostStructuralFilter.None;

        /// <summary>
        /// The join at a frame end that the row is limited to; ALL for any.
        /// </summary>
        public WallJoinType FrameHostJoinTypeFilter { get; set; } = WallJoinType.ALL;

        public bool UseAlternatingOffset { get; set; }

        public double AlternatingOffset { get; set; }

        public bool AlignWithProjectBasePoint { get; set; }

        public ExternalInternalType ExternalInternalType { get; set; } = ExternalInternalType.Perpendicular;

        public bool ForFirstAndLast { get; set; }

        public bool ExceptFirstAndLast { get; set; }

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        /// <summary>
        /// The settings of a new nogging row.
        /// </summary>
        public static NoggingInfo GetConfig()
        {
            return new NoggingInfo();
        }

        /// <summary>
        /// Makes these the settings of an additional horizontal element: always inserted, in long
        /// bays, with its own members.
        /// </summary>
        public void SeatAsAdditionalElementInfo()
        {
            GroupName = "HorAdditionalElements";
            StudsType = StudType.HorAdditionalElementStud;
            InsertNoggings = true;
            BayType = NoggingBayType.Long;
            InitAdditionaTabs();
        }

        /// <summary>
        /// Settings read from an older file may lack their arrays, limits or diagonal settings.
        /// </summary>
        public void InitAdditionaTabs()
        {
            Array1 ??= new ArrayNoggings();
            Array2 ??= new ArrayNoggings();
            Limits ??= new NoggingLimits();
            DiagonalSettings ??= new DiagonalNoggingSettings();
        }

        public ArrayNoggings GetOtherArray(int arrayNumber)
        {
            return arrayNumber == 1 ? Array2 : Array1;
        }

        public bool IsShortBays()
        {
            return BayType == NoggingBayType.Short;
        }

        public bool IsLongBays()
        {
            return BayType == NoggingBayType.Long;
        }

        /// <summary>
        /// The bay position counts once one end (or the bay sections) is chosen.
        /// </summary>
        public bool BaySettingsAreActive()
        {
            return BayPossition != BaysPossitionType.Both;
        }

        /// <summary>
        /// None when the row is not inserted; short pieces between each two studs in short bays,
        /// long pieces otherwise.
        /// </summary>
        public NoggingBridgingMode GetNoggingBridgingMode()
        {
            if (!InsertNoggings)
            {
                return NoggingBridgingMode.None;
            }

            return IsShortBays() ? NoggingBridgingMode.Short : NoggingBridgingMode.Long;
        }
    }
}
