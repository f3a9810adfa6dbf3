using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Finding the openings of a frame and what their members join to.
    /// </summary>
    public static class FrameOpeningUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The opening of the frame with the given id, a joined opening's openings included.
        /// </summary>
        public static FrameOpening FindOpening(TotalFrame frame, string openingUid)
        {
            return frame.SearchOpening(openingUid);
        }

        /// <summary>
        /// The single opening one of whose members (kings, trimmers, cripples, headers, sill) is
        /// the segment with the given UID; null when no opening holds it.
        /// </summary>
        public static FrameOpening SearchFrameOpeningBySegmentUid(TotalFrame frame, string segmentUid)
        {
            if (frame == null || string.IsNullOrEmpty(segmentUid))
            {
                return null;
            }

            return frame.GetSingleFrameOpenings().FirstOrDefault(x => GetMemberSegments(x).Any(s => s.UID == segmentUid));
        }

        /// <summary>
        /// The plate segment straight above or below the point along bottomToTop, searching the
        /// left group before the right one; intersectionPoint is where the line through the point
        /// meets it. The segments are lengthened by lengthenDist at both ends for the search.
        /// </summary>
        public static T FindJoinsToKingStud<T>(XYZ point, LeftProfileSegmentGroup<T> leftSegmentGroup, RightProfileSegmentGroup<T> rightSegmentGroup,
            out XYZ intersectionPoint, XYZ bottomToTop, double lengthenDist = 0) where T : ProfileSegment
        {
            intersectionPoint = null;
            T found = null;
            double nearest = double.MaxValue;
            var segments = (leftSegmentGroup?.Segments ?? new List<T>()).Concat(rightSegmentGroup?.Segments ?? new List<T>());
            foreach (T segment in segments.Where(x => x?.ProfileCurve != null))
            {
                XYZ hit = GetPointAlongDirection(segment.ProfileCurve.GetCurve(), point, bottomToTop, lengthenDist);
                if (hit != null && hit.DistanceTo(point) < nearest - Tolerance)
                {
                    nearest = hit.DistanceTo(point);
                    intersectionPoint = hit;
                    found = segment;
                }
            }

            return found;
        }

        private static XYZ GetPointAlongDirection(Curve curve, XYZ point, XYZ direction, double lengthenDist)
        {
            if (curve == null || point == null || direction == null)
            {
                return null;
            }

            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            XYZ along = end - start;
            if (along.GetLength() < Tolerance)
            {
                return null;
            }

            XYZ normalOfPlane = along.CrossProduct(direction);
            if (normalOfPlane.GetLength() < Tolerance)
            {
                return null;
            }

            // The point on the segment whose offset from the point runs along the direction.
            double t = (point - start).CrossProduct(direction).DotProduct(normalOfPlane) / normalOfPlane.DotProduct(normalOfPlane);
            double extension = lengthenDist / along.GetLength();
            return t < -extension - Tolerance || t > 1 + extension + Tolerance ? null : start + along * t;
        }

        private static IEnumerable<VerticalFrameSegment> GetMemberSegments(FrameOpening opening)
        {
            var segments = new List<VerticalFrameSegment>();
            segments.AddRange(opening.KingStudsManager?.LeftStuds?.Segments ?? new List<VerticalFrameSegment>());
            segments.AddRange(opening.KingStudsManager?.RightStuds?.Segments ?? new List<VerticalFrameSegment>());
            segments.AddRange(opening.TrimmerStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
            segments.AddRange(opening.TopTrimmerStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
            segments.AddRange(opening.BottomTrimmerStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
            segments.AddRange(opening.TopCrippleStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
            segments.AddRange(opening.BottomCrippleStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>());
            segments.Add(opening.OpeningHeader?.TopSegment);
            segments.Add(opening.TopSupportHeader?.TopSegment);
            segments.Add(opening.OpeningSill?.BottomSegment);
            return segments.Where(x => x != null);
        }
    }
}
