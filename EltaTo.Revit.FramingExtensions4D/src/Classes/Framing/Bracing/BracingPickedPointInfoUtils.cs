/*
 * Finds the frame member that one end of a brace meets and records that crossing in a
 * BracingPickedPointInfo. GetBraceEndInfo branches on whether the picked member is horizontal or
 * vertical. A horizontal pick is matched against vertical lines and beams that cross its slightly
 * lengthened line. A vertical pick is matched against horizontal ones that cross its unbounded
 * line. In both cases the candidate closest to the picked point wins. Because the result object is
 * created before the search and exceptions are swallowed, a failure returns null or a partly
 * filled result, never an exception.
 */
using System.Collections.Generic;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public static class BracingPickedPointInfoUtils
    {
        /// <summary>
        /// we use tiny extension just to work properly with intersections
        /// </summary>
        public static Line LengthenBraceLine(Line line)
        {
            double extA = 0.01;
            return Geometry.LineUtils.LengthenLine(line, extA, extA);
        }

        /// <summary>
        /// Returns null when startStudDummy is null. Otherwise it returns an info whose
        /// PickedSegmentType is always set, and whose intersection fields stay unset if no crossing
        /// member is found or a step throws.
        /// </summary>
        public static BracingPickedPointInfo GetBraceEndInfo(Document doc, XYZ startStudPickedPoint, TotalFrame frame, Curve startStudLc, bool isStartHorizontal, Plane wallPlane, XYZ vectorBetweenPicked2D, LineBeamAndSegmentUID startStudDummy,
            BracingInfo braceSettings)
        {
            BracingPickedPointInfo bracingPickedPointInfo = null;
            try
            {
                if (startStudDummy != null)
                {
                    Curve selectedStudLc = startStudLc;
                    // Only straight location curves are lengthened; any other curve is intersected
                    // as it is.
                    if (selectedStudLc is Line)
                    {
                        selectedStudLc = LengthenBraceLine(selectedStudLc as Line);
                    }

                    // The result is created before any search, so an exception further on still
                    // returns this partly filled object.
                    bracingPickedPointInfo = new BracingPickedPointInfo(startStudDummy);
                    //If the selected stud is horizontal then we need to get the opposite straight segmentto it
                    if (isStartHorizontal)
                    {
                        bracingPickedPointInfo.PickedSegmentType = BracePickedType.Horizontal;
                        //we get all verticals
                        var allVerticals = frame.GetVerticalLinesAndBeams(doc, null, null, true).FindAll(x => x != null && x.SegmentLine != null && Geometry.IntersectionUtils.GetCurvesIntersectionPoint(x.SegmentLine, selectedStudLc) != null);
                        //then we get the ones onside of start stud picked point
                        var verticalsOnPickedSide = new List<LineBeamAndSegmentUID>();
                        // A corner brace keeps every crossing vertical, whichever side of the
                        // picked point it lies on.
                        if (braceSettings.IsCornerBrace)
                        {
                            verticalsOnPickedSide = allVerticals.FindAll(x => x.SegmentLine != null);
                        }
                        else
                        {
                            // Keeps verticals whose direction from the picked point, reduced by
                            // PickVector against LeftToRight, equals vectorBetweenPicked2D,
                            // meaning they lie toward the other picked point.
                            verticalsOnPickedSide = allVerticals.FindAll(x => x.SegmentLine != null
                                && VectorUtils.IsVectorsEqual(
                                    VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                        VectorUtils.GetVectorOnPlane(
                                            startStudPickedPoint, CurveUtils.GetEndPoint(x.SegmentLine, 0), wallPlane)), vectorBetweenPicked2D)
                            );
                            // If nothing lies on that side, the same test is retried with the
                            // reversed vector, so the opposite side is used instead.
                            if (verticalsOnPickedSide.Count == 0)
                            {
                                verticalsOnPickedSide = allVerticals.FindAll(x => x.SegmentLine != null
                                    && VectorUtils.IsVectorsEqual(
                                        VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                            VectorUtils.GetVectorOnPlane(
                                                startStudPickedPoint, CurveUtils.GetEndPoint(x.SegmentLine, 0), wallPlane)), vectorBetweenPicked2D.Negate())
                                );
                            }
                        }

                        //When braces are inside hollow ends when we create first one, we do not have any verticals on side of closest stud, and we need to use hollow end ones :( 
                        if (allVerticals.Count == 0)
                        {
                            // Fallback when no vertical crosses the lengthened line at all. It
                            // takes the vertical segments whose bottom or top UID is the picked
                            // segment's UID and adds their beams. The list they are added to is
                            // empty here, since it was filtered from an empty list.
                            var verticalSegmentsOfPickedStud = frame.GetVerticalSegmentsSortedFromStart(doc, true, true, false, true, false, false).FindAll(x => x.BottomUID == startStudDummy.SegmentUID ||
                                                                                                                                                     x.TopUID == startStudDummy.SegmentUID);

                            var verticallSegsOnPickedSides = verticalSegmentsOfPickedStud;
                            // Unlike the crossing-vertical search, this side filter has no retry
                            // toward the opposite side.
                            if (!braceSettings.IsCornerBrace)
                            {
                                verticallSegsOnPickedSides = verticalSegmentsOfPickedStud.FindAll(x =>
                                    VectorUtils.IsVectorsEqual(
                                        VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                            VectorUtils.GetVectorOnPlane(
                                                startStudPickedPoint, x.ProfileCurve.GetStartPoint(), wallPlane)), vectorBetweenPicked2D)
                                 );
                            }
                            foreach (var verticalFrameSegment in verticallSegsOnPickedSides)
                            {
                                // Each segment is read in its own try, so a segment whose beams
                                // cannot be read is skipped and the rest are still added.
                                try
                                {
                                    foreach (var verticalFrameBeam in verticalFrameSegment.GetAllBeams(doc))
                                    {
                                        verticalsOnPickedSide.Add(new LineBeamAndSegmentUID(verticalFrameBeam.GetLocationCurveLine(), verticalFrameSegment, verticalFrameBeam));
                                    }
                                }
                                catch
                                {
                                    //ignored
                                }
                            }
                        }


                        // Distance is measured in 2D between the picked point and the candidate's
                        // start end projected onto the wall plane. With candidates at 3 and 5, the
                        // one at 3 wins. Because the test is a strict "<", the first of two equal
                        // distances is kept.
                        var minDistance = double.MaxValue;
                        LineBeamAndSegmentUID closestStud = null;
                        XYZ frameStudPickedToSideVector = XYZ.Zero;
                        foreach (var lineStudDummy in verticalsOnPickedSide)
                        {
                            if (lineStudDummy.SegmentLine != null)
                            {
                                var distanceOnProjection = ProjectionUtils.PointProjectionOnPlane(wallPlane, CurveUtils.GetEndPoint(lineStudDummy.SegmentLine, 0)).Get2DDistance(startStudPickedPoint);
                                if (distanceOnProjection < minDistance)
                                {
                                    minDistance = distanceOnProjection;
                                    closestStud = lineStudDummy;
                                    frameStudPickedToSideVector = VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                        VectorUtils.GetVectorOnPlane(
                                            startStudPickedPoint, CurveUtils.GetEndPoint(lineStudDummy.SegmentLine, 0), wallPlane));
                                }
                            }
                        }

                        // With no candidate, the intersection, closest segment and side vector
                        // remain unset.
                        if (closestStud != null)
                        {
                            // Intersects with the lengthened (not the original) picked line,
                            // matching the curve used to select the candidates.
                            bracingPickedPointInfo.IntersectionPoint = Geometry.IntersectionUtils.GetCurvesIntersectionPoint(selectedStudLc, closestStud.SegmentLine);
                            bracingPickedPointInfo.ClosestIntersectingSegment = closestStud;
                            bracingPickedPointInfo.ClosestIntersectingSegmentType = BracePickedType.Vertical;
                            bracingPickedPointInfo.VerticalStudPickedToSideVector = new Revit.Extentions.Serialization.XYZ(frameStudPickedToSideVector);
                        }
                    }
                    //If the selected stud is vertical then we need to get the opposite straight segmentto it
                    else
                    {
                        // A vertical pick is matched against horizontal members instead.
                        bracingPickedPointInfo.PickedSegmentType = BracePickedType.Vertical;
                        // The stud's line is carried on past its ends: a stud stops at the faces of
                        // the plates it meets, whose lines run through their middles.
                        selectedStudLc = CurveUtils.MakeUnbound(selectedStudLc);
                        //we get all horizontal
                        var allHorizontals = frame.GetHorizontalLinesAndBeams(doc, true, true, false, true).FindAll(x => x != null && x.SegmentLine != null && Geometry.IntersectionUtils.GetCurvesIntersectionPoint(x.SegmentLine, selectedStudLc) != null);
                        //then we get the closest one to start stud picked point
                        XYZ frameStudPickedToSideVector = XYZ.Zero;
                        // Here the distance is the 3D distance from the picked point to its
                        // projection on each horizontal line, not a distance between end points.
                        var minDistance = double.MaxValue;
                        LineBeamAndSegmentUID closestStud = null;
                        foreach (var lineStudDummy in allHorizontals)
                        {
                            var pointOnSegmentLine = ProjectionUtils.GetPointProjected(lineStudDummy.SegmentLine, startStudPickedPoint);
                            var distance = pointOnSegmentLine.DistanceTo(startStudPickedPoint);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                closestStud = lineStudDummy;
                                //we look on which plate we picked
                                frameStudPickedToSideVector = VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.BottomToTop,
                                    VectorUtils.GetVectorOnPlane(
                                        VectorUtils.GetVector(startStudPickedPoint, pointOnSegmentLine), wallPlane));
                            }
                        }

                        if (closestStud != null)
                        {
                            bracingPickedPointInfo.IntersectionPoint = Geometry.IntersectionUtils.GetCurvesIntersectionPoint(selectedStudLc, closestStud.SegmentLine);
                            bracingPickedPointInfo.ClosestIntersectingSegment = closestStud;
                            bracingPickedPointInfo.ClosestIntersectingSegmentType = BracePickedType.Horizontal;
                            // The side vector is derived along BottomToTop, telling on which side
                            // of the chosen plate the pick lies.
                            bracingPickedPointInfo.HorizontalPlatePickedToSideVector = new Revit.Extentions.Serialization.XYZ(frameStudPickedToSideVector);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Null only when startStudDummy was null or the info was never built; otherwise the
            // object built at the start.
            return bracingPickedPointInfo;
        }
    }
}
