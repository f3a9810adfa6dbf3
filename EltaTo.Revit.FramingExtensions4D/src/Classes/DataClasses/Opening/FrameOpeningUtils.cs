using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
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
            /// <summary>
        /// The openings of the host to frame: each insert of the host (of the merged hosts too,
        /// for a part), or of those given, that stands within the frame's plane and is at least
        /// as wide as a stud, as an opening of the frame; an opening the frame already holds keeps
        /// its settings, a new one takes the configuration its width range names. Its profile in
        /// the frame is the outline of its box on the frame's plane.
        /// The analyzer is told once the openings are known, so models built from the host's
        /// profile follow a profile the analysis changed.
        /// </summary>
        public static List<FrameOpening> GetOpeningsForFraming(FramingHost frameHost, FamilySymbol studSymbol, TotalFrame frame,
            HostObjectProfileInLayer frameHostProfile, List<ElementId> inserts, ProfileCurveModel frameHostProfileCurveModel,
            ProfileCurveModel frameHostWithOpeningsProfileCurveModel,
            Func<HostObjectProfileInLayer, Tuple<ProfileCurveModel, ProfileCurveModel>> analyzer)
        {
            Document doc = frameHost.Document;
            if (inserts == null)
            {
                inserts = BaseProfileManager.GetHostObjectInserts(frameHost.ParentHost, true);
                inserts.AddRange(frameHost.GetMergedParentHostsWithoutMainInserts());
            }

            FrameDatumPlane plane = frameHostProfile.ProfilePlane;
            double minWidth = studSymbol == null ? 0 : FramingBeamUtils.GetB(studSymbol);
            var existing = frame.FrameOpenings ?? new List<FrameOpening>();
            var result = new List<FrameOpening>();
            foreach (ElementId id in inserts.Distinct())
            {
                Element insert = doc.GetElement(id);
                ProfileCurveModel profile = GetProfileOnPlane(insert, plane);
                if (profile == null)
                {
                    continue;
                }

                double width = profile.BottomCurves[0].Length;
                if (width < minWidth - Tolerance)
                {
                    continue;
                }

                FrameOpening opening = existing.SelectMany(x => x.GetSingleFrameOpenings(false)).FirstOrDefault(x => x.OpeningInfo?.OpeningUID == insert.UniqueId)
                    ?? OpeningConfigurationFromRanges.NewOpening(insert, width, frame, frameHost);
                opening.JoinedOpening = null;
                opening.OpeningInfo.ProfileOfOpening = profile;
                opening.OpeningInfo.FrameVectors = frame.CommonWallFrameInfo?.FrameV;
                result.Add(opening);
            }

            analyzer?.Invoke(frameHostProfile);
            return result;
        }

        /// <summary>
        /// The outline of the element's box on the frame's plane, as a rectangle along the
        /// frame's directions; null when the element has no box or does not reach the plane.
        /// </summary>
        private static ProfileCurveModel GetProfileOnPlane(Element element, FrameDatumPlane plane)
        {
            BoundingBoxXYZ box = element?.get_BoundingBox(null);
            if (box == null || plane == null)
            {
                return null;
            }

            XYZ origin = plane.FramePlane.Origin;
            var corners = new List<XYZ>();
            foreach (double x in new[] { box.Min.X, box.Max.X })
            foreach (double y in new[] { box.Min.Y, box.Max.Y })
            foreach (double z in new[] { box.Min.Z, box.Max.Z })
            {
                corners.Add(new XYZ(x, y, z) - origin);
            }

            double depthMin = corners.Min(c => c.DotProduct(plane.Normal));
            double depthMax = corners.Max(c => c.DotProduct(plane.Normal));
            if (depthMin > Tolerance || depthMax < -Tolerance)
            {
                return null;
            }

            double left = corners.Min(c => c.DotProduct(plane.LeftToRight));
            double right = corners.Max(c => c.DotProduct(plane.LeftToRight));
            double bottom = corners.Min(c => c.DotProduct(plane.BottomToTop));
            double top = corners.Max(c => c.DotProduct(plane.BottomToTop));
            if (right - left < Tolerance || top - bottom < Tolerance)
            {
                return null;
            }

            XYZ Point(double u, double v) => origin + plane.LeftToRight * u + plane.BottomToTop * v;
            XYZ bottomLeft = Point(left, bottom);
            XYZ bottomRight = Point(right, bottom);
            XYZ topLeft = Point(left, top);
            XYZ topRight = Point(right, top);
            return new ProfileCurveModel(new List<Curve> { Line.CreateBound(bottomLeft, bottomRight) },
                new List<Curve> { Line.CreateBound(bottomLeft, topLeft) },
                new List<Curve> { Line.CreateBound(bottomRight, topRight) },
                new List<Curve> { Line.CreateBound(topLeft, topRight) });
        }

        /// <summary>
        /// Joins neighbouring openings whose trimmers would meet: openings along the frame, from
        /// left to right, whose gap is narrower than the trimmers of their facing sides take
        /// together, become the openings of one joined opening, which stands in the list in
        /// their place. With rejoin the joins the list held are taken apart first.
        /// </summary>
        public static void RecalculateJoinedOpenings(List<FrameOpening> openings, TotalFrame frame, FramingHost frameHost, FrameDatumPlane plane, bool rejoin)
        {
            if (openings == null || plane == null)
            {
                return;
            }

            if (rejoin)
            {
                var singles = openings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
                singles.ForEach(x => x.JoinedOpening = null);
                openings.Clear();
                openings.AddRange(singles);
            }

            var sorted = openings.Where(x => !x.IsJoinedOpening() && GetExtent(x, plane.LeftToRight) != null)
                .OrderBy(x => GetExtent(x, plane.LeftToRight).Item1).ToList();
            var chain = new List<FrameOpening>();
            foreach (FrameOpening opening in sorted)
            {
                FrameOpening previous = chain.LastOrDefault();
                if (previous != null && !AreJoined(previous, opening, plane.LeftToRight))
                {
                    Join(openings, chain);
                    chain = new List<FrameOpening>();
                }

                chain.Add(opening);
            }

            Join(openings, chain);
        }

        private static bool AreJoined(FrameOpening left, FrameOpening right, XYZ leftToRight)
        {
            double gap = GetExtent(right, leftToRight).Item1 - GetExtent(left, leftToRight).Item2;
            double trimmers = (left.TrimmerStudsManager?.GetOffsetWidth(FrameSide.Right) ?? 0)
                + (right.TrimmerStudsManager?.GetOffsetWidth(FrameSide.Left) ?? 0);
            return gap < trimmers - Tolerance;
        }

        private static void Join(List<FrameOpening> openings, List<FrameOpening> chain)
        {
            if (chain.Count < 2)
            {
                return;
            }

            var joined = new JoinedFrameOpening
            {
                OpeningUid = string.Join("_", chain.Select(x => x.OpeningInfo.OpeningUID)),
                OpeningsInJoin = chain.ToList()
            };
            var joinedOpening = new FrameOpening
            {
                OpeningInfo = new FrameOpeningInfo
                {
                    OpeningUID = joined.OpeningUid,
                    FrameVectors = chain[0].OpeningInfo.FrameVectors,
                    OffsetInfo = chain[0].OpeningInfo.OffsetInfo
                },
                OpeningSettings = chain[0].OpeningSettings,
                JoinedOpening = joined
            };
            chain.ForEach(x => x.JoinedOpening = joined);
            int index = openings.IndexOf(chain[0]);
            openings.RemoveAll(chain.Contains);
            openings.Insert(Math.Max(0, Math.Min(index, openings.Count)), joinedOpening);
        }

        /// <summary>
        /// Where the opening's profile starts and ends along the direction.
        /// </summary>
        private static Tuple<double, double> GetExtent(FrameOpening opening, XYZ direction)
        {
            var points = (opening.OpeningInfo?.ProfileOfOpening?.AllCurves ?? new List<Curve>())
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            return points.Count == 0 ? null : Tuple.Create(points.Min(x => x.DotProduct(direction)), points.Max(x => x.DotProduct(direction)));
        }
    }
}
