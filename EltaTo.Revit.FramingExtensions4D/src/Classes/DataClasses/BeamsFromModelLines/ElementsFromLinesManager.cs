/*
 * Turns model lines drawn over a wall frame into framing elements. The lines are projected onto
 * the frame's datum plane, oriented, and sorted by direction. Vertical lines that lie on an
 * existing additional vertical segment become studs. Horizontal lines become horizontal additional
 * elements once both ends are attached to a vertical stud or segment. Vertical lines whose two
 * ends land on those horizontal elements become support studs. The stages run in that order
 * because each later stage looks up what the earlier one produced, and a single frame update
 * closes the run.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    using EltaTo.CollectionExtensions;
    using EltaTo.Geometry;
    using EltaTo.Geometry.Comparers;
    using EltaTo.Revit.Extentions;
    using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements;
    using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
    using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
    using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
    using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
    using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Linq;
    using Line = Autodesk.Revit.DB.Line;

    public class ElementsFromLinesManager
    {
        /// <summary>
        /// Supplies the frame, its host document, its datum plane and the direction vectors used by
        /// every step below.
        /// </summary>
        private readonly WallFramingManager _frameManager;

        public ElementsFromLinesManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// The same list of wrapped lines is shared by all three stages, so the type and geometry
        /// set by one stage stay visible to the next.
        /// </summary>
        public void AddStudsAndNoggings(IEnumerable<ModelLine> modelLines)
        {
            var lines = GetLines(modelLines);
            var studs = GetStuds(lines);
            var additionalStuds = new AdditionalStudFromLine(_frameManager);

            // The updater and both sets of opening boxes are built once, before anything is added.
            // The same instances are then passed to every per-element update.
            var frameUpdater = FramingUpdater.GetUpdaterForFrame(_frameManager.FrameHost, _frameManager.Frame);
            var additionalUpdater = new AdditionalStudUpdater(_frameManager.FrameHost.Document);
            var opBoxes = FrameBoxes.GetOpeningBoxesNoHeightWidth(_frameManager);
            var additionalBuildingOpenings = frameUpdater.GetOpeningBoxesFromElements(true);

            foreach (var stud in studs)
            {
                // Each stud is added and then updated right away, before the next stud is handled.
                var data = additionalStuds.Add(stud);

                additionalUpdater.UpdateSingleAdditionalVerticalAdditionalElement(frameUpdater, data, _frameManager.Frame, _frameManager, opBoxes, additionalBuildingOpenings);
            }

            // Runs after the studs exist so the ends of the horizontal lines can resolve to them.
            // It also appends the two frame end segments, and any segment found by intersection,
            // to studs.
            var additional = GetHorizontalAdditional(lines, studs);
            var horizontalAdditionalCreator = new AdditionalHorizontalFromLine(_frameManager);
            var horizObLocalBoxesUpdater = new AdditionalHorizontalGroupUpdater(frameUpdater);

            foreach (var addit in additional)
            {
                var data = horizontalAdditionalCreator.Add(addit);
                // Only a non-null result carries a GroupUid to update.
                if (data == null)
                    continue;

                horizObLocalBoxesUpdater.UpdateSingleAdditionalHorizontalAdditionalElement(data.GroupUid, opBoxes);
            }

            // Support studs are matched against the horizontal elements just resolved, not against
            // the raw model lines.
            var supportStuds = GetSupportStuds(lines, additional);
            var supportStudCreator = new AdditionalSupportStudFromLine(_frameManager);

            supportStuds.ForEachExt(h => supportStudCreator.Add(h));


            // One frame-wide update after all three stages.
            frameUpdater.Update(_frameManager.Frame);
        }

        /// <summary>
        /// Each model line is projected onto the frame's datum plane and wrapped with no segment
        /// UID, no end references and an INVALID type. The stage that accepts a line assigns its
        /// real type later.
        /// </summary>
        private List<StartEndSegmentAndLine> GetLines(IEnumerable<ModelLine> modelLines)
        {
            var lines = modelLines.Select(x => _frameManager.DatumPlane
                                                            .LineProjectationOnPlane(x.GeometryCurve as Line))
                                  .Select(x => new StartEndSegmentAndLine(new LineBeamAndSegmentUID(x, (string)null, null, StudType.INVALID), null, null))
                                  .ToList();

            foreach (var line in lines)
            {
                // Orientation fixes which endpoint is index 0. A line running exactly opposite to
                // bottom-to-top is reversed so it runs upward. Any other line is reversed when it
                // does not point toward the left-to-right side. Later stages read endpoint 0 as
                // the start and endpoint 1 as the end.
                if (line.CurrentSegment.SegmentLine.Direction.IsVectorsEqual(_frameManager.FrameHost.Fv.BottomToTop.Negate()))
                {
                    line.CurrentSegment.SegmentLine = line.CurrentSegment.SegmentLine.CreateReversed() as Line;
                }
                else if (!line.CurrentSegment.SegmentLine.Direction.IsVectorPointingToSide(_frameManager.FrameHost.Fv.LeftToRight))
                {
                    line.CurrentSegment.SegmentLine = line.CurrentSegment.SegmentLine.CreateReversed() as Line;
                }
            }

            return lines;
        }

        /// <summary>
        /// Keeps vertical lines, in either direction, that coincide with an additional vertical
        /// segment of the frame. The segment is looked up at the line's midpoint, so a line whose
        /// middle lies outside every such segment is dropped. The segment's profile line must then
        /// lie on the model line within a tolerance of 0.1.
        /// </summary>
        private List<StartEndSegmentAndLine> GetStuds(List<StartEndSegmentAndLine> lines)
        {
            var result = new List<StartEndSegmentAndLine>();
            var studsOnLines = lines.Where(l => l.CurrentSegment.SegmentLine.Direction.IsVectorsEqualAnySide(_frameManager.FramesVectors.BottomToTop));
            var tolerance = 0.1;

            foreach (var line in studsOnLines)
            {
                var curLine = line.CurrentSegment.SegmentLine;
                var middle = curLine.GetMiddlePointOfCurve();
                var segment = _frameManager.GetAdditionalVerticalFrameSegment(_frameManager.Frame, middle);

                if (segment != null && segment.ProfileCurve.GetLine().IsOnCurve(curLine, tolerance))
                {
                    // Accepted lines are retyped in place, so the change also shows in the shared
                    // lines list.
                    line.CurrentSegment.TypeOfStud = StudType.VerticalStud;
                    result.Add(line);
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves each horizontal line to a start and an end anchor. As a side effect it appends
        /// to the caller's studs list: first the frame's left and right end segments, then any
        /// segment found by intersection.
        /// </summary>
        private List<StartEndSegmentAndLine> GetHorizontalAdditional(List<StartEndSegmentAndLine> lines, List<StartEndSegmentAndLine> studs)
        {
            var result = new List<StartEndSegmentAndLine>();
            var allSegments = SearchInFrameUtils.GetSegments(_frameManager.Frame, _frameManager.FrameHost.Document, false, true, true);
            var additional = lines.Where(l => l.CurrentSegment.SegmentLine.Direction.IsVectorsEqualAnySide(_frameManager.FramesVectors.LeftToRight)).ToList();
            var leftSide = _frameManager.Frame.GetLeftEndFrameSegment();
            var rightSide = _frameManager.Frame.GetRightEndFrameSegment();

            // A line crossing the left or right end segment is cut back to a plane through that
            // segment's start point. The plane's normal points along left-to-right on the left
            // side and is reversed on the right side.
            additional.Where(s => s.CurrentSegment.SegmentLine.IsCurvesIntersectingInAnyWay(leftSide.ProfileCurve.GetLine()))
                      .ForEachExt(h =>
                      {
                          h.CurrentSegment.SegmentLine = h.CurrentSegment.SegmentLine.TrimLineToPlane(Plane.CreateByNormalAndOrigin(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, leftSide.ProfileCurve.GetStartPoint()));
                      });

            additional.Where(s => s.CurrentSegment.SegmentLine.IsCurvesIntersectingInAnyWay(rightSide.ProfileCurve.GetLine()))
                      .ForEachExt(h =>
                      {
                          h.CurrentSegment.SegmentLine = h.CurrentSegment.SegmentLine.TrimLineToPlane(Plane.CreateByNormalAndOrigin(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), rightSide.ProfileCurve.GetStartPoint()));
                      });

            // The end segments serve as fallback anchors, so a line ending at a frame edge still
            // finds a stud. Every anchor built in this method uses BeamIndexInSegment "0".
            var leftAdditionalStud = new LineBeamAndSegmentUID(leftSide.ProfileCurve.GetLine(), leftSide, null, StudType.VerticalStud) { BeamIndexInSegment = "0" };
            var rightAdditionalStud = new LineBeamAndSegmentUID(rightSide.ProfileCurve.GetLine(), rightSide, null, StudType.VerticalStud) { BeamIndexInSegment = "0" };

            studs.Add(new StartEndSegmentAndLine(leftAdditionalStud, null, null));
            studs.Add(new StartEndSegmentAndLine(rightAdditionalStud, null, null));

            // Endpoint matching here uses 0.01, tighter than the 0.1 used when classifying studs.
            var tolerance = 0.01;

            foreach (var horizontal in additional)
            {
                horizontal.CurrentSegment.TypeOfStud = StudType.HorAdditionalElementStud;
                // The first stud in list order that contains endpoint 0 is taken as the start
                // anchor.
                var startStud = studs.Find(s => s.CurrentSegment.SegmentLine.IsOnCurve(horizontal.CurrentSegment.SegmentLine.GetEndPoint(0), tolerance));

                if (startStud == null)
                {
                    // When no stud sits at the start, the line is intersected with every frame
                    // segment and the intersection the comparer orders first along the line's
                    // direction is taken. The line is trimmed to a plane through that point, and
                    // the segment is appended to studs so the repeated search can find it.
                    var tuple = allSegments.Select(s => new { Intersection = horizontal.CurrentSegment.SegmentLine.GetCurvesIntersectionPoint(s.ProfileCurve.GetCurve()), Segment = s })
                                           .Where(x => x.Intersection != null)
                                           .OrderBy(x => x.Intersection, new XYZ_ByDirectionComparer(horizontal.CurrentSegment.SegmentLine.Direction))
                                           .FirstOrDefault();

                    if (tuple != null)
                    {
                        horizontal.CurrentSegment.SegmentLine = horizontal.CurrentSegment.SegmentLine
                                                                          .TrimLineToPlane(Plane.CreateByNormalAndOrigin(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, tuple.Intersection));

                        studs.Add(new StartEndSegmentAndLine(new LineBeamAndSegmentUID(tuple.Segment.ProfileCurve.GetLine(), tuple.Segment, null, StudType.VerticalStud) { BeamIndexInSegment = "0" }, null, null));
                        startStud = studs.Find(s => s.CurrentSegment.SegmentLine.IsOnCurve(horizontal.CurrentSegment.SegmentLine.GetEndPoint(0), tolerance));
                    }
                }

                if (startStud != null)
                {
                    horizontal.StartSegment = new LineBeamAndSegmentUID(startStud.CurrentSegment.SegmentLine, startStud.CurrentSegment.SegmentUID, null, StudType.VerticalStud) { BeamIndexInSegment = "0" };

                    // When the matched stud's vertical segment has a non-blank TMP_TAG3, that
                    // value replaces SegmentUID as the reference for the start anchor.
                    if (!string.IsNullOrWhiteSpace(startStud.CurrentSegment.VerticalSegment?.TMP_TAG3))
                    {
                        horizontal.StartSegment = new LineBeamAndSegmentUID(startStud.CurrentSegment.SegmentLine, startStud.CurrentSegment.VerticalSegment.TMP_TAG3, null, StudType.VerticalStud) { BeamIndexInSegment = "0" };
                    }

                    horizontal.StartSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
                }

                var endStud = studs.Find(s => s.CurrentSegment.SegmentLine.IsOnCurve(horizontal.CurrentSegment.SegmentLine.GetEndPoint(1), tolerance));

                if (endStud == null)
                {
                    // Mirrors the start search: intersections are ordered against the reversed
                    // direction, and the trim plane's normal is reversed.
                    var tuple = allSegments.Select(s => new { Intersection = horizontal.CurrentSegment.SegmentLine.GetCurvesIntersectionPoint(s.ProfileCurve.GetCurve()), Segment = s })
                                           .Where(x => x.Intersection != null)
                                           .OrderBy(x => x.Intersection, new XYZ_ByDirectionComparer(horizontal.CurrentSegment.SegmentLine.Direction.Negate()))
                                           .FirstOrDefault();

                    if (tuple != null)
                    {
                        horizontal.CurrentSegment.SegmentLine = horizontal.CurrentSegment.SegmentLine
                                                                          .TrimLineToPlane(Plane.CreateByNormalAndOrigin(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), tuple.Intersection));

                        studs.Add(new StartEndSegmentAndLine(new LineBeamAndSegmentUID(tuple.Segment.ProfileCurve.GetLine(), tuple.Segment, null, StudType.VerticalStud) { BeamIndexInSegment = "0" }, null, null));
                        endStud = studs.Find(s => s.CurrentSegment.SegmentLine.IsOnCurve(horizontal.CurrentSegment.SegmentLine.GetEndPoint(1), tolerance));
                    }
                }

                if (endStud != null)
                {
                    horizontal.EndSegment = new LineBeamAndSegmentUID(endStud.CurrentSegment.SegmentLine, endStud.CurrentSegment.SegmentUID, null, StudType.VerticalStud) { BeamIndexInSegment = "0" };
                    if (!string.IsNullOrWhiteSpace(endStud.CurrentSegment.VerticalSegment?.TMP_TAG3))
                    {
                        horizontal.EndSegment = new LineBeamAndSegmentUID(endStud.CurrentSegment.SegmentLine, endStud.CurrentSegment.VerticalSegment.TMP_TAG3, null, StudType.VerticalStud) { BeamIndexInSegment = "0" };
                    }

                    horizontal.EndSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
                }

                // A line is returned only when both ends found an anchor. A line left unresolved
                // keeps its trimmed geometry and new type but is dropped from the result.
                if (horizontal.StartSegment != null && horizontal.EndSegment != null)
                {
                    result.Add(horizontal);
                }
            }

            return result;
        }

        /// <summary>
        /// Candidates are all vertical lines, including those GetStuds already accepted. Setting
        /// the type here overwrites the earlier type on the shared object. Each end must lie within
        /// 0.01 of a horizontal element, and that element becomes the anchor with type NoggingStud.
        /// </summary>
        private List<StartEndSegmentAndLine> GetSupportStuds(List<StartEndSegmentAndLine> lines, List<StartEndSegmentAndLine> noggings)
        {
            var result = new List<StartEndSegmentAndLine>();
            var supports = lines.Where(l => l.CurrentSegment.SegmentLine.Direction.IsVectorsEqualAnySide(_frameManager.FramesVectors.BottomToTop)).ToList();
            var tolerance = 0.01;

            foreach (var support in supports)
            {
                support.CurrentSegment.TypeOfStud = StudType.VerAdditionalElementSupportStud;

                var line = support.CurrentSegment.SegmentLine;

                var startPoint = line.GetEndPoint(0);
                var startStud = noggings.Find(s => s.CurrentSegment.SegmentLine.IsOnCurve(startPoint, tolerance));

                if (startStud != null)
                {
                    support.StartSegment = new LineBeamAndSegmentUID(startStud.CurrentSegment.SegmentLine, startStud.CurrentSegment.SegmentUID, null, StudType.NoggingStud) { BeamIndexInSegment = "0" };
                    support.StartSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
                }

                var endPoint = line.GetEndPoint(1);
                var endStud = noggings.Find(s => s.CurrentSegment.SegmentLine.IsOnCurve(endPoint, tolerance));

                if (endStud != null)
                {
                    support.EndSegment = new LineBeamAndSegmentUID(endStud.CurrentSegment.SegmentLine, endStud.CurrentSegment.SegmentUID, null, StudType.NoggingStud) { BeamIndexInSegment = "0" };
                    support.EndSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
                }

                // Lines with only one end or no end on a horizontal element are left out.
                if (support.StartSegment != null && support.EndSegment != null)
                {
                    result.Add(support);
                }
            }

            return result;
        }
    }
}
