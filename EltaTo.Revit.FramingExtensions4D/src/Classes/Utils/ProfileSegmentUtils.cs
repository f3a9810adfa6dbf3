/*
 * Geometry helpers for the profile segments of a frame's plates, all static and stateless, working
 * on segments passed in by the caller. They pick the segment nearest a plane or a side segment,
 * look segments up by UID, choose the beam element nearest a plane, and keep a segment's beam
 * count in line with a required number. They also trim or extend a segment's curve so one or both
 * ends land on a plane. The public trim methods find the target points with GetCurvePointsOnPlane,
 * choose an end, and then rebuild the curve in ShortenLengthenToPlane. Many methods catch every
 * exception and return null, an empty result or whatever was gathered before the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using DB = Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.CollectionExtensions;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using Document = Autodesk.Revit.DB.Document;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileSegmentUtils
    {
        /// <summary>
        /// Scores each segment from both lists by the smaller of its two endpoint distances to the
        /// plane, then returns the lowest score; any exception, including on empty or null lists,
        /// yields null.
        /// </summary>
        public static ProfileSegment GetSegmentClosestToPlane<T>(Plane startPlane, List<T> leftSegments, List<T> rightSegments) where T : ProfileSegment
        {
            try
            {
                var rightAndLeftSegments = leftSegments.Concat(rightSegments);
                var closestToPlaneSegments = rightAndLeftSegments
                    .Select(x =>
                    new
                    {
                        Segment = x,
                        Distance = DoubleUtilities.GetMin(
                                new double[] {
                                PlaneUtils.DistanceToPlane(startPlane, x.ProfileCurve.GetStartPoint()),
                                PlaneUtils.DistanceToPlane(startPlane, x.ProfileCurve.GetEndPoint())
                                })
                    })
                    .OrderBy(x => x.Distance)
                    .ToList();
                // On a tie between the two best scores, for example two segments meeting at a
                // corner that touches the plane (both 0), the second is preferred when its line
                // truly crosses the plane rather than only reaching it by projection; otherwise
                // the first in sorted order wins.
                if (closestToPlaneSegments.Count > 1 && DoubleUtilities.IsDoublesEqual(closestToPlaneSegments[0].Distance, closestToPlaneSegments[1].Distance)
                    && IntersectionUtils.LinePlaneIntersectionRealNotProjection(startPlane, closestToPlaneSegments[1].Segment.ProfileCurve.GetLine()) != null)
                {
                    return closestToPlaneSegments[1].Segment;
                }
                return closestToPlaneSegments
                   .FirstOrDefault()?
                   .Segment;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Finds the uncut segment closest to the plane, but keeps it only when the given normal
        /// segment's curve projects onto it, so an uncut segment that does not overlap the normal
        /// one yields null.
        /// </summary>
        public static ProfileSegment GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<T>(Plane startPlane, List<T> uncutSegments, T normalSegmentClosestToPlane) where T : ProfileSegment
        {
             // An empty right list makes the shared closest-segment search run over the uncut
             // segments alone.
             var uncutClosestToPlane = GetSegmentClosestToPlane<T>(startPlane, uncutSegments, new List<T>());
                    if (uncutClosestToPlane != null)
                    {
                        if (ProjectionUtils.LineProjectationOnLine(
                            normalSegmentClosestToPlane.ProfileCurve.GetCurve(),
                            uncutClosestToPlane.ProfileCurve.GetCurve()
                            ) == null)
                        {
                            uncutClosestToPlane = null;
                        }
                    }
            return uncutClosestToPlane;
        }
        /// <summary>
        /// For every framing beam of the segment, and then of its uncut segment, splits the beam
        /// into its pieces, returns the piece nearest the plane, and puts the other pieces into
        /// remaining.
        /// </summary>
        public static List<Element> GetBeamsClosestToPlaneAndRemaining(Plane startPlane, ProfileSegment segment, Document doc, out List<Element> remaining)
        {
            var elementsToMirror = new List<Element>();
            // Assigned before the try block, so callers always receive a non-null list, even when
            // an exception stops the loops partway and only the pieces gathered so far are kept.
            remaining = new List<Element>();
            try
            {
                foreach (var beam in segment.ProfileCurve.FramingBeamsMngr.FramingBeams)
                {
                    var splitBeams = beam.GetBeamAndSplittedBeams(doc);
                    var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, splitBeams);
                    if (closestBeam != null)
                    {
                        elementsToMirror.Add(closestBeam);
                        // Removed by element Id so the chosen piece does not also appear in
                        // remaining.
                        splitBeams.RemoveAll(x => x.Id == closestBeam.Id);
                        remaining.AddRange(splitBeams);
                    }
                    else
                    {
                        // When no piece qualifies as closest, every piece of that beam counts as
                        // remaining.
                        remaining.AddRange(splitBeams);
                    }
                }
                if (segment.UnCutSegment != null)
                {
                    foreach (var beam in segment.UnCutSegment?.ProfileCurve.FramingBeamsMngr.FramingBeams)
                    {
                        var splitBeams = beam.GetBeamAndSplittedBeams(doc);
                        var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, splitBeams);
                        if (closestBeam != null)
                        {
                            elementsToMirror.Add(closestBeam);
                            splitBeams.RemoveAll(x => x.Id == closestBeam.Id);
                            remaining.AddRange(splitBeams);
                        }
                        else
                        {
                            remaining.AddRange(splitBeams);
                        }
                    }

                }
            }
            catch
            { }
            return elementsToMirror;
        }
        /// <summary>
        /// Same selection as the overload above, over an explicit list of beams, without reporting
        /// the leftover pieces.
        /// </summary>
        public static List<Element> GetBeamsClosestToPlaneAndRemaining(Plane startPlane, List<FramingBeam> framingBeams, Document doc)
        {
            var elementsToMirror = new List<Element>();
            try
            {
                foreach (var beam in framingBeams)
                {
                    var splitBeams = beam.GetBeamAndSplittedBeams(doc);
                    var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, splitBeams);
                    if (closestBeam != null)
                    {
                        elementsToMirror.Add(closestBeam);
                        // Only the local piece list changes here, so the removal has no effect
                        // outside this loop.
                        splitBeams.RemoveAll(x => x.Id == closestBeam.Id);
                    }
                }
            }
            catch
            { }
            return elementsToMirror;
        }
        /// <summary>
        /// Returns the bottom segment from either group that has the endpoint nearest to the side
        /// segment's line, measured from the endpoint to its projection on that line.
        /// </summary>
        public static BottomProfileSegment FindClosestTo(EndFrameSegment sideSegment, LeftProfileSegmentGroup<BottomProfileSegment> topLeftProfileSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightProfileSegmentGroup)
        {
            BottomProfileSegment closestSegment = null;
            try
            {
                // Starts at the largest double so that the first measured endpoint always replaces
                // it.
                double closestDistance = double.MaxValue;
                Line line = sideSegment.ProfileCurve.GetLine();
                // The left group is scanned first, and the comparisons below are strict, so on
                // equal distances the segment found earlier keeps its place.
                foreach (var topRight in topLeftProfileSegmentGroup.Segments)
                {
                    // A segment whose geometry throws is skipped and the others are still
                    // compared.
                    try
                    {
                        XYZ start = topRight.ProfileCurve.GetStartPoint();
                        XYZ end = topRight.ProfileCurve.GetEndPoint();
                        var startShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, start);
                        var distanceStart = startShutOffguideSideProjection.DistanceTo(start);
                        var EndShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, end);
                        var distanceEnd = EndShutOffguideSideProjection.DistanceTo(end);
                        // Both ends are tested in turn, so with a start at 0.5 and an end at 0.2
                        // the segment is recorded at 0.2.
                        if (distanceStart < closestDistance)
                        {
                            closestSegment = topRight;
                            closestDistance = distanceStart;
                        }
                        if (distanceEnd < closestDistance)
                        {
                            closestSegment = topRight;
                            closestDistance = distanceEnd;
                        }
                    }
                    catch { }
                }
                // Runs the same endpoint test over the right group, so its segments only win when
                // strictly closer than the best left one.
                foreach (var topLeft in topRightProfileSegmentGroup.Segments)
                {
                    try
                    {
                        XYZ start = topLeft.ProfileCurve.GetStartPoint();
                        XYZ end = topLeft.ProfileCurve.GetEndPoint();
                        var startShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, start);
                        var distanceStart = startShutOffguideSideProjection.DistanceTo(start);
                        var EndShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, end);
                        var distanceEnd = EndShutOffguideSideProjection.DistanceTo(end);
                        if (distanceStart < closestDistance)
                        {
                            closestSegment = topLeft;
                            closestDistance = distanceStart;
                        }
                        if (distanceEnd < closestDistance)
                        {
                            closestSegment = topLeft;
                            closestDistance = distanceEnd;
                        }
                    }
                    catch { }
                }
            }
            catch
            { }
            return closestSegment;
        }
        /// <summary>
        /// Top-plate counterpart of the bottom-segment search above, with the same rule: least
        /// perpendicular endpoint distance to the side segment's line, left group first, strict
        /// comparison.
        /// </summary>
        public static TopProfileSegment FindClosestTo(EndFrameSegment sideSegment, LeftProfileSegmentGroup<TopProfileSegment> topLeftProfileSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightProfileSegmentGroup)
        {
            TopProfileSegment closestSegment = null;
            try
            {
                double closestDistance = double.MaxValue;
                Line line = sideSegment.ProfileCurve.GetLine();
                // The left group is searched first; a segment whose geometry throws is skipped.
                foreach (var topRight in topLeftProfileSegmentGroup.Segments)
                {
                    try
                    {
                        XYZ start = topRight.ProfileCurve.GetStartPoint();
                        XYZ end = topRight.ProfileCurve.GetEndPoint();
                        var startShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, start);
                        var distanceStart = startShutOffguideSideProjection.DistanceTo(start);
                        var EndShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, end);
                        var distanceEnd = EndShutOffguideSideProjection.DistanceTo(end);
                        if (distanceStart < closestDistance)
                        {
                            closestSegment = topRight;
                            closestDistance = distanceStart;
                        }
                        if (distanceEnd < closestDistance)
                        {
                            closestSegment = topRight;
                            closestDistance = distanceEnd;
                        }
                    }
                    catch { }
                }
                // Right-group segments replace the current best only when strictly closer.
                foreach (var topLeft in topRightProfileSegmentGroup.Segments)
                {
                    try
                    {
                        XYZ start = topLeft.ProfileCurve.GetStartPoint();
                        XYZ end = topLeft.ProfileCurve.GetEndPoint();
                        var startShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, start);
                        var distanceStart = startShutOffguideSideProjection.DistanceTo(start);
                        var EndShutOffguideSideProjection = ProjectionUtils.GetPointProjected(line, end);
                        var distanceEnd = EndShutOffguideSideProjection.DistanceTo(end);
                        if (distanceStart < closestDistance)
                        {
                            closestSegment = topLeft;
                            closestDistance = distanceStart;
                        }
                        if (distanceEnd < closestDistance)
                        {
                            closestSegment = topLeft;
                            closestDistance = distanceEnd;
                        }
                    }
                    catch { }
                }
            }
            catch
            { }
            return closestSegment;
        }
        /// <summary>
        /// Looks a top segment up by UID, trying the left group before the right, so a UID present
        /// in both returns the left one.
        /// </summary>
        public static TopProfileSegment Find(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, string segmentUid)
        {
            TopProfileSegment segment = null;
            try
            {
                // A null, empty or whitespace-only UID returns null without searching.
                if (!string.IsNullOrWhiteSpace(segmentUid))
                {
                    segment = FindLeft(topLeftSegmentGroup, segmentUid);
                    if (segment == null)
                    {
                        segment = FindRight(topRightSegmentGroup, segmentUid);
                    }
                }
            }
            catch
            { }
            return segment;
        }
        /// <summary>
        /// Returns the first matching segment, or null when the group, its segment list or a match
        /// is missing.
        /// </summary>
        public static TopProfileSegment FindRight(RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, string sementUid)
        {
            return topRightSegmentGroup?.Segments?.Find(x => x.UID == sementUid);
        }
        /// <summary>
        /// Same lookup as FindRight over the left group; a null group or list gives null instead of
        /// an exception.
        /// </summary>
        public static TopProfileSegment FindLeft(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, string sementUid)
        {
            return topLeftSegmentGroup?.Segments?.Find(x => x.UID == sementUid);
        }
        /// <summary>
        /// Bottom-segment version of the UID lookup: left group first, then right; a blank UID
        /// gives null.
        /// </summary>
        public static BottomProfileSegment Find(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, string segmentUid)
        {
            BottomProfileSegment segment = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(segmentUid))
                {
                    segment = FindLeft(topLeftSegmentGroup, segmentUid);
                    if (segment == null)
                    {
                        segment = FindRight(topRightSegmentGroup, segmentUid);
                    }
                }
            }
            catch
            { }
            return segment;
        }
        /// <summary>
        /// First bottom segment in the right group with this UID, or null when the group, its list
        /// or a match is absent.
        /// </summary>
        public static BottomProfileSegment FindRight(RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, string sementUid)
        {
            return topRightSegmentGroup?.Segments?.Find(x => x.UID == sementUid);
        }
        /// <summary>
        /// First bottom segment in the left group with this UID, or null when the group, its list
        /// or a match is absent.
        /// </summary>
        public static BottomProfileSegment FindLeft(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, string sementUid)
        {
            return topLeftSegmentGroup?.Segments?.Find(x => x.UID == sementUid);
        }
        /// <summary>
        /// Returns the first bottom segment whose PlaceUncutSegment flag is set, looking in the
        /// left group before the right; a null group is skipped and any exception yields null.
        /// </summary>
        internal static BottomProfileSegment GetSegmentWithUncutedSegment(LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup)
        {
            try
            {
                BottomProfileSegment movedSegment = null;
                if (leftSegmentGroup != null)
                {
                    movedSegment = leftSegmentGroup.Segments.Find(x => x.PlaceUncutSegment);
                }
                // The right group is only consulted when the left group is null or has no flagged
                // segment.
                if (movedSegment == null)
                {
                    if (rightSegmentGroup != null)
                    {
                        movedSegment = rightSegmentGroup.Segments.Find(x => x.PlaceUncutSegment);
                    }
                }
                return movedSegment;
            }
            catch
            { }
            return null;
        }
        /// <summary>
        /// Brings the segment's beam list to exactly neededCount entries, deleting surplus beams
        /// and asking the callback to create missing ones.
        /// </summary>
        public static void InitializeSegment(ProfileSegment segment, int neededCount, Document doc, Action<ProfileSegment, int> createDefaultBeam)
        {
            // A null list is replaced with an empty one so the count checks below can run.
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams == null)
            {
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
            }
            // Example: five beams with neededCount 3 delete the beams at indexes 3 and 4 from the
            // document, then drop both from the list with RemoveRange(3, 2).
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count > neededCount)
            {
                for (int i = neededCount; i < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                {
                    // Beams are removed from the document before the list entries are dropped,
                    // because afterward they can no longer be reached through this list.
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].RemoveAll(doc);
                }
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.RemoveRange(neededCount, segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - neededCount);
            }
            else if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count < neededCount)
            {
                // The loop's first index is read once, so with one beam and neededCount 3 the
                // callback is called for indexes 1 and 2 whatever it does to the list.
                for (int i = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i < neededCount; i++)
                {
                    createDefaultBeam(segment, i);
                }
            }
        }

        /// <summary>
        /// Applies the same trim or extension to the segment and, when present, to its uncut
        /// segment, with the same plane and options for both.
        /// </summary>
        public static void ShortenLengthenSegmentToPlane(Plane startPlane, ProfileSegment segment, bool bothEnds, bool shortenCloserPointExactly = false, Action<ProfileSegment, bool> onSegmentLengthenedToPlane = null, bool setLengthenPlaneByStartPlane = false)
        {
            ShortenLengthenSegmentToPlaneBase(startPlane, segment, bothEnds, shortenCloserPointExactly, onSegmentLengthenedToPlane, setLengthenPlaneByStartPlane);
            if (segment.UnCutSegment != null)
            {
                ShortenLengthenSegmentToPlaneBase(startPlane, segment.UnCutSegment, bothEnds, shortenCloserPointExactly, onSegmentLengthenedToPlane, setLengthenPlaneByStartPlane);
            }
        }
        /// <summary>
        /// Moves one end of the segment onto the plane, choosing the end with GetEndPointToTrim
        /// instead of by distance; no callback is passed, so the lengthen plane is recorded only
        /// when the flag is set and the curve is a line.
        /// </summary>
        public static void ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(Plane plane, ProfileSegment segment, bool setLengthenPlaneByStartPlane = false)
        {
            try
            {
                var profileCurve = segment.ProfileCurve.GetCurve();
                var profileDirVector = profileCurve.GetVectorOfCurve();
                // A curve perpendicular to the normal runs parallel to the plane and cannot reach
                // it, so the segment is left as it is.
                if (VectorUtils.IsVectorsPerpendicular(profileDirVector, plane.Normal))
                {
                    return;
                }
                XYZ lineStartPoint = segment.ProfileCurve.GetStartPoint();
                XYZ lineEndPoint = segment.ProfileCurve.GetEndPoint();
                GetCurvePointsOnPlane(out XYZ lineStartOnPlane, plane, profileCurve, lineStartPoint, profileCurve is Arc, lineEndPoint, out XYZ lineEndOnPlane);
                // True means the start point is the one moved onto the plane.
                var isStartPoint = GetEndPointToTrim(plane, profileCurve, lineStartPoint, lineEndPoint, lineStartOnPlane, lineEndOnPlane);
                if (isStartPoint)
                {
                    lineStartPoint = lineStartOnPlane;
                }
                else
                {
                    lineEndPoint = lineEndOnPlane;
                }
                ShortenLengthenToPlane(plane, profileCurve, lineStartPoint, lineEndPoint, segment, isStartPoint, setLengthenPlaneByStartPlane, null);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Decides which end to move by checking whether the vector from each end's plane point to
        /// the end itself points to the normal's side of the plane.
        /// </summary>
        public static bool GetEndPointToTrim(Plane plane, Curve curve, XYZ lineStartPoint, XYZ lineEndPoint, XYZ lineStartPointOnPlane, XYZ lineEndPointOnPlane)
        {
            var isStart = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(lineStartPointOnPlane, lineStartPoint), plane.Normal);
            var isEnd = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(lineEndPointOnPlane, lineEndPoint), plane.Normal);
            // When both ends lie on the normal's side, the curve's own direction relative to the
            // normal decides.
            if (isStart && isEnd)
            {
                return VectorUtils.IsVectorPointingToSide(VectorUtils.GetVectorOfCurve(curve), plane.Normal);
            }
            // Otherwise the start is trimmed exactly when it is not on the normal's side; for
            // example, a start off that side and an end on it returns true.
            return !isStart;
        }
        /// <summary>
        /// Core of ShortenLengthenSegmentToPlane: it finds both ends' points on the plane, picks
        /// the end to move, and rebuilds the curve.
        /// </summary>
        private static void ShortenLengthenSegmentToPlaneBase(Plane startPlane, ProfileSegment segment, bool bothEnds, bool shorthenCloserPointExactly = false, Action<ProfileSegment, bool> onSegmentLengthenedToPlane = null, bool setLengthenPlaneByStartPlane = false)
        {
            try
            {
                var profileCurve = segment.ProfileCurve.GetCurve();
                var profileDirVector = profileCurve.GetVectorOfCurve();
                // The curve is parallel to the plane, so there is no point on the plane to trim or
                // extend to.
                if (VectorUtils.IsVectorsPerpendicular(profileDirVector, startPlane.Normal))
                {
                    return;
                }
                var isArc = profileCurve is Arc;
                XYZ lineStartPoint = segment.ProfileCurve.GetStartPoint();
                XYZ lineEndPoint = segment.ProfileCurve.GetEndPoint();
                GetCurvePointsOnPlane(out XYZ lineStartOnPlane, startPlane, profileCurve, lineStartPoint, isArc, lineEndPoint, out XYZ lineEndOnPlane);
                // Each end is scored by its distance to its own point on the plane.
                double startDistance = lineStartOnPlane.DistanceTo(lineStartPoint);
                double endDistance = lineEndOnPlane.DistanceTo(lineEndPoint);
                // By default the end nearer the plane moves; for example, a start at distance 1
                // and an end at distance 3 moves the start.
                var isStart = startDistance < endDistance;
                // For bottom segments, unless the closer end must be moved exactly, the choice
                // goes by which end must travel along the plane normal to reach the plane.
                if ((segment is BottomProfileSegment) && !shorthenCloserPointExactly)
                {
                    var startDir = VectorUtils.GetVector(lineStartPoint, lineStartOnPlane);
                    var endDir = VectorUtils.GetVector(lineEndPoint, lineEndOnPlane);
                    var isStartSidePointing = startDir.DotProduct(startPlane.Normal) > 0;
                    var isEndSidePointing = endDir.DotProduct(startPlane.Normal) > 0;
                    // If only the end's vector has a positive dot product with the normal, the end
                    // moves even when the start is nearer; if neither is positive, the distance
                    // choice stands.
                    if (isStartSidePointing | isEndSidePointing)
                    {
                        isStart = isStartSidePointing;
                    }
                }
                if (!bothEnds)
                {
                    if (isStart)
                    {
                        lineStartPoint = lineStartOnPlane;
                    }
                    else
                    {
                        lineEndPoint = lineEndOnPlane;
                    }
                }
                else
                {
                    // With both ends moved, isStart still decides which lengthen side the callback
                    // or the recorded plane refers to.
                    lineStartPoint = lineStartOnPlane;
                    lineEndPoint = lineEndOnPlane;
                }
                ShortenLengthenToPlane(startPlane, profileCurve, lineStartPoint, lineEndPoint, segment, isStart, setLengthenPlaneByStartPlane, onSegmentLengthenedToPlane);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Rebuilds the segment's curve between the given points and updates its Length; arcs are
        /// lengthened along their own circle, while lines are rebuilt straight.
        /// </summary>
        private static void ShortenLengthenToPlane(Plane startPlane, Curve curve, XYZ lineStartPoint, XYZ lineEndPoint, ProfileSegment segment, bool changeStartPoint, bool setLengthenPlaneByStartPlane, Action<ProfileSegment, bool> onSegmentLengthenedToPlane)
        {
            if (curve is Arc arc)
            {
                var curvesEPoints = new XYZ[] {
                curve.GetEndPoint(0),
                curve.GetEndPoint(1)};
                // For arcs, each end gets a signed amount: the distance from the current end to
                // its target, made negative below when the target lies inward so the arc is
                // shortened there.
                var endLengthenings = new double[] { curvesEPoints[0].DistanceTo(lineStartPoint), curvesEPoints[1].DistanceTo(lineEndPoint) };
                // The tangent at normalized parameter 0 points into the arc, so its negation is
                // the outward direction at the start.
                XYZ dir = curve.ComputeDerivatives(0, true).BasisX.Normalize();
                var isDirSame = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(curvesEPoints[0], lineStartPoint), dir.Negate());
                if (!isDirSame)
                {
                    endLengthenings[0] = -endLengthenings[0];
                }
                // At normalized parameter 1 the tangent itself points outward from the end.
                dir = curve.ComputeDerivatives(1, true).BasisX.Normalize();
                isDirSame = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(curvesEPoints[1], lineEndPoint), dir);
                if (!isDirSame)
                {
                    endLengthenings[1] = -endLengthenings[1];
                }
                segment.ProfileCurve.SetCurve(CurveUtils.LenthenCurve(curve, endLengthenings[0], endLengthenings[1]));
                // The arc branch neither calls the callback nor records a lengthen plane; only
                // Length is refreshed.
                segment.Length = segment.ProfileCurve.GetCurve().Length;
            }
            else
            {
                var profileCurve = LineUtils.NewLineBound(lineStartPoint, lineEndPoint);
                // The new line is turned to follow the original curve's direction, so start and
                // end keep their meaning for the left and right lengthen settings.
                profileCurve = CurveUtils.MakeCurveGoDirection(profileCurve, curve.GetVectorOfCurve()) as Line;
                if (profileCurve == null) // should not happen
                {
                    profileCurve = LineUtils.GetLineOfMinimalLength(null, lineStartPoint, curve.GetVectorOfCurve());
                }
                segment.ProfileCurve.SetCurve(profileCurve);
                if (onSegmentLengthenedToPlane != null)
                {
                    onSegmentLengthenedToPlane(segment, changeStartPoint);
                }
                // The callback takes priority: the start plane is recorded as a lengthen only when
                // no callback is given and the flag is set.
                if (onSegmentLengthenedToPlane == null && setLengthenPlaneByStartPlane)
                {
                    if (changeStartPoint)
                    {
                        // A moved start maps to LeftLengthen and a moved end to RightLengthen.
                        segment.LeftLengthen = new EndLengthen(startPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
                    }
                    else
                    {
                        segment.RightLengthen = new EndLengthen(startPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
                    }
                }
                segment.Length = segment.ProfileCurve.GetLength();
            }
        }

        /// <summary>
        /// Finds, for each endpoint, the point on the plane it should move to.
        /// </summary>
        public static void GetCurvePointsOnPlane(out XYZ lineStartOnPlane, Plane startPlane, Curve curve, XYZ lineStartPoint, bool isArc, XYZ lineEndPoint, out XYZ lineEndOnPlane)
        {
            lineStartOnPlane = null;
            lineEndOnPlane = null;
            if (!isArc)
            {
                try
                {
                    // For lines, the curve is intersected with the plane using the endpoint as the
                    // reference point; a null result or an exception falls back to the endpoint's
                    // projection onto the plane.
                    lineStartOnPlane = IntersectionUtils.CurvePlaneIntersection(curve, startPlane, lineStartPoint, false);
                }
                catch
                {
                }
                if (lineStartOnPlane == null)
                {
                    lineStartOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, lineStartPoint);
                }
            }
            else
            {
                // Arcs are cloned before MakeUnbound so the segment's own curve stays bounded, and
                // the full circle lets the plane point lie beyond the arc's ends.
                var unboundCurve = curve.Clone();
                unboundCurve.MakeUnbound();
                // Arcs have no projection fallback, so this point can be null and an exception
                // here passes to the caller.
                lineStartOnPlane = IntersectionUtils.CurvePlaneIntersection(unboundCurve, startPlane, lineStartPoint, false);
            }

            if (!isArc)
            {
                try
                {
                    lineEndOnPlane = IntersectionUtils.CurvePlaneIntersection(curve, startPlane, lineEndPoint, false);
                }
                catch
                {
                }
                if (lineEndOnPlane == null)
                {
                    lineEndOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, lineEndPoint);
                }
            }
            else
            {
                var unboundCurve = curve.Clone();
                unboundCurve.MakeUnbound();
                lineEndOnPlane = IntersectionUtils.CurvePlaneIntersection(unboundCurve, startPlane, lineEndPoint, false);
            }
        }
        /// <summary>
        /// Extension method that maps a top-cover segment to the top plate segment whose curve
        /// midpoint is nearest, and any other stud type to the nearest bottom plate segment, also
        /// by midpoint distance.
        /// </summary>
        public static ProfileSegment GetAssociatedTopBottomPlateSegmentFromPadOrCover(this TotalFrame frame, ProfileSegment segment, StudType segmentType)
        {
            try
            {
                if (segmentType == StudType.TopCover)
                {
                    var midPoint = segment.ProfileCurve.GetCurve().GetMiddlePointOfCurve();
                    // The first segment after sorting by midpoint distance wins, so equal
                    // distances keep the frame's order; no plate segments gives null.
                    return frame.GetTopPlateSegments().Select(x => new { Segment = x, Distance = midPoint.DistanceTo(x.ProfileCurve.GetCurve().GetMiddlePointOfCurve()) }).OrderBy(x => x.Distance).FirstOrDefault()?.Segment;
                }
                else
                {
                    var midPoint = segment.ProfileCurve.GetCurve().GetMiddlePointOfCurve();
                    // The bottom plate segments are fetched with the argument false, and the same
                    // midpoint-distance rule picks the result.
                    return frame.GetBottomPlateSegments(false).Select(x => new { Segment = x, Distance = midPoint.DistanceTo(x.ProfileCurve.GetCurve().GetMiddlePointOfCurve()) }).OrderBy(x => x.Distance).FirstOrDefault()?.Segment;
                }
            }
            catch
            { }
            // Reached only when an exception is caught above.
            return null;
        }
    }
}
