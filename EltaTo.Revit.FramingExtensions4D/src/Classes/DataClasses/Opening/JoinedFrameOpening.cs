using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Openings standing side by side that are framed as one, from left to right: kings and
    /// trimmers on the outer sides of the join, trimmers between each two neighbours, top and
    /// bottom trimmers and cripples, and the headers, top supports and sills laid over the pieces
    /// of the openings' edges, each piece shared by the openings it runs over.
    /// </summary>
    public class JoinedFrameOpening
    {
        public string OpeningUid { get; set; }

        /// <summary>
        /// The openings of the join, from left to right.
        /// </summary>
        public List<FrameOpening> OpeningsInJoin { get; set; } = new List<FrameOpening>();

        public JoinedOpeningHeaderPool HeaderPool { get; set; } = new JoinedOpeningHeaderPool();

        public JoinedOpeningHeaderPool TopSupportPool { get; set; } = new JoinedOpeningHeaderPool();

        public JoinedOpeningSillPool SillPool { get; set; } = new JoinedOpeningSillPool();

        public JoinedOpeningKingStudManager LeftKingManager { get; set; } = new JoinedOpeningKingStudManager();

        public JoinedOpeningKingStudManager RightKingManager { get; set; } = new JoinedOpeningKingStudManager();

        public MainTrimmerStudManager LeftTrimmerManager { get; set; } = new MainTrimmerStudManager();

        public MainTrimmerStudManager RightTrimmerManager { get; set; } = new MainTrimmerStudManager();

        /// <summary>
        /// The trimmers between each two neighbouring openings, from left to right.
        /// </summary>
        public List<InBetweenTrimmers> OtherTrimmerManagers { get; set; } = new List<InBetweenTrimmers>();

        /// <summary>
        /// The joins between each two neighbouring openings with the configuration they are
        /// framed by.
        /// </summary>
        public InBetweenVerticalOpeningJoins InBetweens { get; set; } = new InBetweenVerticalOpeningJoins();

        /// <summary>
        /// Two for each opening: its left and its right top trimmers.
        /// </summary>
        public List<TrimmerStudManager> TopTrimmerManagers { get; set; } = new List<TrimmerStudManager>();

        public List<TrimmerStudManager> BottomTrimmerManagers { get; set; } = new List<TrimmerStudManager>();

        /// <summary>
        /// One for each header piece of the header pool, in its order.
        /// </summary>
        public List<CrippleStudManager> TopCrippleManagers { get; set; } = new List<CrippleStudManager>();

        /// <summary>
        /// One for each sill piece of the sill pool, in its order.
        /// </summary>
        public List<CrippleStudManager> BottomCrippleManagers { get; set; } = new List<CrippleStudManager>();

        public FrameOpening GetMostLeftOpening()
        {
            return OpeningsInJoin?.FirstOrDefault();
        }

        public FrameOpening GetMostRightOpening()
        {
            return OpeningsInJoin?.LastOrDefault();
        }

        public FrameOpening FindFrameOpening(string openingUid)
        {
            return OpeningsInJoin?.FirstOrDefault(x => x?.OpeningInfo?.OpeningUID == openingUid);
        }

        public CustomJoinKingStudManager GetMostLeftKingManager(Document doc, TotalFrame frame)
        {
            return new CustomJoinKingStudManager(LeftKingManager, LeftKingManager?.CustomKingType, doc, frame);
        }

        public CustomJoinKingStudManager GetMostRightKingManager(Document doc, TotalFrame frame)
        {
            return new CustomJoinKingStudManager(RightKingManager, RightKingManager?.CustomKingType, doc, frame);
        }

        /// <summary>
        /// The trimmers of the outer side of the join: those the opening on that side is
        /// configured with.
        /// </summary>
        public CustomTrimmerType GetTrimmerSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            return GetSideOpening(side)?.OpeningSettings?.CustomTrimmerType ?? new CustomTrimmerType();
        }

        /// <summary>
        /// The kings of the outer side of the join: those the opening on that side is configured
        /// with.
        /// </summary>
        public CustomKingType GetKingSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            return GetSideOpening(side)?.OpeningSettings?.CustomKingType ?? new CustomKingType();
        }

        /// <summary>
        /// The join between two neighbouring openings whose trimmers hold the element.
        /// </summary>
        public InBetweenVerticalOpeningJoin GetInbetweenByTrimmer(Element trimmer)
        {
            if (trimmer == null)
            {
                return null;
            }

            return InBetweens?.InBetweens?.FirstOrDefault(x => x?.InBetween != null
                && new[] { x.InBetween.Left, x.InBetween.Middle, x.InBetween.Right, x.InBetween.RotatedCenter }
                    .Where(m => m != null)
                    .SelectMany(m => m.GetAllSegments())
                    .Any(s => s.GetAllBeams(trimmer.Document).Any(b => b.Id == trimmer.Id)));
        }

        public List<VerticalFrameSegment> GetAllTopTrimmerSegments()
        {
            return GetSegments(TopTrimmerManagers);
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerSegments()
        {
            return GetSegments(BottomTrimmerManagers);
        }

        public List<VerticalFrameSegment> GetAllTopCrippleSegments()
        {
            return GetSegments(TopCrippleManagers);
        }

        public List<VerticalFrameSegment> GetAllBottomCrippleSegments()
        {
            return GetSegments(BottomCrippleManagers);
        }

        /// <summary>
        /// The kings and trimmers on both sides of the opening at the index, as if it stood
        /// alone: on the outer sides of the join, the join's own; between two openings, the
        /// trimmers of the in-between against this opening, the middle ones as main trimmers. Each
        /// side's studs are given as left studs. The in-betweens met are handed to the action.
        /// </summary>
        public SingleOpeningInJoinManagers GetLeftRightTrimmersOrKingsOfSingleOpening(int index, System.Action<InBetweenTrimmers, JoinedFrameOpening> onInBetween,
            Document doc, TotalFrame frame)
        {
            var result = new SingleOpeningInJoinManagers();
            if (index == 0)
            {
                result.LeftKingManager = GetMostLeftKingManager(doc, frame);
                result.LeftTrimmerManager = ScopeToLeft(LeftTrimmerManager, LeftTrimmerManager?.GetLeftSegments());
            }
            else
            {
                InBetweenTrimmers inBetween = OtherTrimmerManagers.ElementAtOrDefault(index - 1);
                onInBetween?.Invoke(inBetween, this);
                result.LeftTrimmerManager = inBetween?.Right ?? new MainTrimmerStudManager();
                result.LeftMainTrimmerStudsManager = inBetween?.Middle?.HasTrimmers() == true ? inBetween.Middle : null;
            }

            if (index == OpeningsInJoin.Count - 1)
            {
                result.RightKingManager = new CustomJoinKingStudManager(ScopeToLeft(RightKingManager, RightKingManager?.GetRightSegments()), RightKingManager?.CustomKingType, doc, frame);
                result.RightTrimmerManager = ScopeToLeft(RightTrimmerManager, RightTrimmerManager?.GetRightSegments());
            }
            else
            {
                InBetweenTrimmers inBetween = OtherTrimmerManagers.ElementAtOrDefault(index);
                onInBetween?.Invoke(inBetween, this);
                result.RightTrimmerManager = inBetween?.Left ?? new MainTrimmerStudManager();
                result.RightMainTrimmerStudsManager = inBetween?.Middle?.HasTrimmers() == true ? inBetween.Middle : null;
            }

            return result;
        }

        private FrameOpening GetSideOpening(FrameSide side)
        {
            return side == FrameSide.Right ? GetMostRightOpening() : GetMostLeftOpening();
        }

        private static T ScopeToLeft<T>(T manager, List<VerticalFrameSegment> segments) where T : TrimmerStudManager, new()
        {
            var scoped = new T();
            scoped.LeftStuds.Segments = segments ?? new List<VerticalFrameSegment>();
            if (manager is MainTrimmerStudManager main && scoped is MainTrimmerStudManager scopedMain)
            {
                scopedMain.CustomTrimmerType = main.CustomTrimmerType;
            }

            return scoped;
        }

        private static List<VerticalFrameSegment> GetSegments<T>(List<T> managers) where T : TrimmerStudManager
        {
            return (managers ?? new List<T>()).Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList();
        }
    }
}
