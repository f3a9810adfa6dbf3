using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// Finds the trimmers and kings of the openings in a frame by their beams, with the opening
    /// they belong to.
    /// </summary>
    public static class SearchInOpeningUtils
    {
        public static VerticalFrameSegment SearchTrimmerStuds(this TotalFrame frame, string uid, bool isVertical, bool joinedOpeningMostLeftOrRight)
        {
            return SearchTrimmerStuds(frame, uid, out _, isVertical, joinedOpeningMostLeftOrRight);
        }

        /// <summary>
        /// A trimmer of a joined opening: its outermost left or right trimmers, or else the
        /// trimmers between the joined openings (only the upright ones when isVertical, leaving
        /// out the rotated centre trimmers). joinedOpening is the joined opening found.
        /// </summary>
        public static VerticalFrameSegment SearchTrimmerStuds(this TotalFrame frame, string uid, out FrameOpening joinedOpening, bool isVertical, bool joinedOpeningMostLeftOrRight)
        {
            joinedOpening = null;
            foreach (var opening in frame?.FrameOpenings ?? new List<FrameOpening>())
            {
                if (!opening.IsJoinedOpening() || opening.JoinedOpening == null)
                {
                    continue;
                }

                var segments = new List<VerticalFrameSegment>();
                if (joinedOpeningMostLeftOrRight)
                {
                    segments.AddRange(opening.JoinedOpening.LeftTrimmerManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                    segments.AddRange(opening.JoinedOpening.RightTrimmerManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                }
                else
                {
                    foreach (var inBetween in opening.JoinedOpening.OtherTrimmerManagers ?? new List<InBetweenTrimmers>())
                    {
                        segments.AddRange(inBetween.Left?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                        segments.AddRange(inBetween.Middle?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                        segments.AddRange(inBetween.Right?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                        if (!isVertical)
                        {
                            segments.AddRange(inBetween.RotatedCenter?.GetAllSegments() ?? new List<VerticalFrameSegment>());
                        }
                    }
                }

                var found = segments.FirstOrDefault(x => x.IsSegmentOrBeam(uid));
                if (found != null)
                {
                    joinedOpening = opening;
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// An outermost trimmer of a joined opening; opening is the joined opening's leftmost or
        /// rightmost opening that the trimmer stands beside.
        /// </summary>
        public static VerticalFrameSegment SearchJoinedOpeningMostLeftRightTrimmerStuds(this TotalFrame frame, string uid, out FrameOpening opening)
        {
            opening = null;
            foreach (var frameOpening in frame?.FrameOpenings ?? new List<FrameOpening>())
            {
                var joined = frameOpening.IsJoinedOpening() ? frameOpening.JoinedOpening : null;
                if (joined == null)
                {
                    continue;
                }

                var left = joined.LeftTrimmerManager?.GetAllSegments()?.FirstOrDefault(x => x.IsSegmentOrBeam(uid));
                if (left != null)
                {
                    opening = joined.GetMostLeftOpening();
                    return left;
                }

                var right = joined.RightTrimmerManager?.GetAllSegments()?.FirstOrDefault(x => x.IsSegmentOrBeam(uid));
                if (right != null)
                {
                    opening = joined.GetMostRightOpening();
                    return right;
                }
            }

            return null;
        }

        /// <summary>
        /// A king stud of an opening; for a joined opening, opening is its leftmost or rightmost
        /// opening, on the side of the king.
        /// </summary>
        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string uid, out FrameOpening opening)
        {
            opening = null;
            foreach (var frameOpening in frame?.FrameOpenings ?? new List<FrameOpening>())
            {
                var king = (frameOpening.KingStudsManager?.GetLeftSegments() ?? new List<VerticalFrameSegment>())
                    .Concat(frameOpening.KingStudsManager?.GetRightSegments() ?? new List<VerticalFrameSegment>())
                    .FirstOrDefault(x => x.IsSegmentOrBeam(uid));
                if (king != null)
                {
                    opening = frameOpening;
                    return king;
                }

                var joined = frameOpening.IsJoinedOpening() ? frameOpening.JoinedOpening : null;
                if (joined == null)
                {
                    continue;
                }

                king = joined.LeftKingManager?.KingStudManager?.GetLeftSegments()?.FirstOrDefault(x => x.IsSegmentOrBeam(uid));
                if (king != null)
                {
                    opening = joined.GetMostLeftOpening();
                    return king;
                }

                king = joined.RightKingManager?.KingStudManager?.GetRightSegments()?.FirstOrDefault(x => x.IsSegmentOrBeam(uid));
                if (king != null)
                {
                    opening = joined.GetMostRightOpening();
                    return king;
                }
            }

            return null;
        }
    }
}
