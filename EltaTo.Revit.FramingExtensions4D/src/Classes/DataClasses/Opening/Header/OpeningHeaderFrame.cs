/*
 * Builds framing segments along an opening's top or bottom profile curves and gathers the Revit
 * beams of those segments, their child frames, vertical stud groups and top cripple ridges.
 * GetIntersection casts an unbounded line from a point straight up (header) or down (sill). It
 * intersects that line with each segment's beam curves, or with the offset opening profile where a
 * segment has no beams, then repeats this in child frames and keeps one hit. The beam curves come
 * from SpecialCaseCripplePlacementOnSteepedHeaderSill, which lengthens a beam beside a vertical
 * step and otherwise hands off to SpecialCaseLengthenCrippleZone. Most collectors catch exceptions
 * and return what they gathered before the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Geometry.DataClasses;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    /// <summary>
    /// A frame is a tree: its own profile segments plus child frames, each of which can hold
    /// further children. GetAllBeams walks the whole tree, while GetAllSegments and
    /// GetSingleHeaderFrames go only one level deep.
    /// </summary>
    public class OpeningHeaderFrame
    {
        /// <summary>
        /// Starts empty rather than null, but the setters accept null, so the readers below still
        /// check for it.
        /// </summary>
        private List<OpeningHeaderFrame> _childFrames=[];
        private List<VerticalFrameSegmentGroup> _verticalSegmentGroups=[];

        public LeftProfileSegmentGroup<BottomProfileSegment> Segments { get; set; }
        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups
        {
            get => _verticalSegmentGroups;
            set => _verticalSegmentGroups = value;
        }
        public List<OpeningHeaderFrame> ChildFrames
        {
            get => _childFrames;
            set => _childFrames = value;
        }
        /// <summary>
        /// Created up front so GetAllBeams and GetTopCrippleRidgeBeams can call into it without a
        /// null check unless a caller replaces it with null.
        /// </summary>
        private TopRidgeCrippleManager _topCripleRidges = new();
        public TopRidgeCrippleManager TopCripleRidges
        {
            get => _topCripleRidges;
            set => _topCripleRidges = value;
        }

        public OpeningHeaderFrame()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves Segments null. This constructor fills it from the
        /// model's top curves when isTop is true, and from its bottom curves otherwise.
        /// </summary>
        public OpeningHeaderFrame(ProfileCurveModel profileCurveModel, bool isTop)
        {
            InitalizeEmpty(profileCurveModel, isTop);
        }

        private void InitalizeEmpty(ProfileCurveModel profileCurveModel, bool isTop)
        {
            // Segments stays null when the model or its TopCurves is null, and every reader of
            // Segments guards for that or catches the failure.
            if (profileCurveModel != null && profileCurveModel.TopCurves != null)
            {
                Segments = new LeftProfileSegmentGroup<BottomProfileSegment>();
                var curves = profileCurveModel.TopCurves;
                if (!isTop)
                {
                    curves = profileCurveModel.BottomCurves;
                }
                // Each index i becomes the segment's position, so GetMostLeftSegment and
                // GetMostRightSegment rely on the curves already being ordered left to right.
                for (int i = 0; curves != null && i < curves.Count; i++)
                {
                    Curve curve;
                    try
                    {
                        curve = curves[i];
                    }
                    catch
                    {
                        curve= LineUtils.NewLineBound(XYZ.Zero, XYZ.BasisX);
                    }

                    // Every segment gets FrameSide.Left, whether it follows the top or the bottom
                    // curves.
                    var seg = new BottomLeftProfileSegment(curve, i, FrameSide.Left);
                    Segments.Segments.Add(seg);
                }
            }
        }

        /// <summary>
        /// Returns an empty list, not an exception, when Segments is null or has no segments,
        /// because GetMostLeftSegment throws in those cases.
        /// </summary>
        public List<FamilyInstance> GetMostLeftBeams(Document doc)
        {
            var elements = new List<FamilyInstance>();
            try
            {
                elements = GetMostLeftSegment().GetAllBeams(doc);
            }
            catch
            {
            }
            return elements;
        }

        public List<FamilyInstance> GetMostRightBeams(Document doc)
        {
            var elements = new List<FamilyInstance>();
            try
            {
                elements = GetMostRightSegment().GetAllBeams(doc);
            }
            catch
            {
            }
            return elements;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException on an empty list and NullReferenceException when
        /// Segments is null. Callers that must not fail use GetMostLeftBeams instead.
        /// </summary>
        public BottomProfileSegment GetMostLeftSegment()
        {
            return Segments.Segments[0];
        }

        /// <summary>
        /// Last() throws InvalidOperationException when the list is empty.
        /// </summary>
        public BottomProfileSegment GetMostRightSegment()
        {
            return Segments.Segments.Last();
        }

        /// <summary>
        /// Order of results: own segments, then child frames (each recursing with getChilds left
        /// true, so grandchildren are included), then top cripple ridges. A failing segment is
        /// skipped. A failure in a child or in the ridges stops the walk and returns what was
        /// gathered so far.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getChilds = true)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                if (Segments != null)
                {
                    foreach (var segment in Segments.Segments)
                    {
                        try
                        {
                            beams.AddRange(segment.GetAllBeams(doc));
                        }
                        catch
                        {
                        }
                    }
                }
                if (ChildFrames != null & getChilds)
                {
                    ChildFrames.ForEach(chFrame => { beams.AddRange(chFrame.GetAllBeams(doc)); });
                }

                beams.AddRange(TopCripleRidges.GetAllBeams(doc));
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// Unlike GetAllBeams, this includes only direct children's segments, not grandchildren's,
        /// and no cripple ridges.
        /// </summary>
        public List<BottomProfileSegment> GetAllSegments(bool getChilds = true)
        {
            var listSegment = new List<BottomProfileSegment>();
            try
            {
                if (Segments != null && Segments.Segments != null)
                {
                    listSegment.AddRange(Segments.Segments);
                }

                if (ChildFrames != null & getChilds)
                {
                    listSegment.AddRange(ChildFrames.Where(x => x.Segments != null && x.Segments.Segments != null)
                        .SelectMany(x => x.Segments.Segments));
                }
            }
            catch
            {
            }

            return listSegment;
        }

        /// <summary>
        /// Reads only this frame's vertical groups, not those of child frames. Null groups are
        /// skipped, but an exception from any segment ends the loop.
        /// </summary>
        public List<FamilyInstance> GetHeaderFrameStudBeams(Document doc)
        {
            var res = new List<FamilyInstance>();
            try
            {
                if (VerticalSegmentGroups != null)
                {
                    foreach (var group in VerticalSegmentGroups)
                    {
                        if (group?.Segments != null)
                        {
                            foreach (var segment in group.Segments)
                            {
                                res.AddRange(segment.GetAllBeams(doc));
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return res;
        }

        /// <summary>
        /// Returns the chosen intersection along the vertical line through point, paired with the
        /// beam it lies on. The element is null when the hit is on the offset opening profile, and
        /// the result is null when nothing is hit or anything throws.
        /// </summary>
        public EltaTo.ElementUtils.StorageClasses.PointAndElement GetIntersection(
            FrameOpening fOpening,
            GeometryAnalyzer.ValueObjects.FrameVectorBase fv, Document doc, XYZ point, bool header, TotalFrame frame)
        {
            // A segment counts as vertical when its profile vector is collinear with BottomToTop
            // within 0.001. This helper is built outside the try, and the lengthening it computes
            // in its constructor is reused for every beam below.
            var newFrame =
                new SpecialCaseCripplePlacementOnSteepedHeaderSill(Segments ?.Segments, 
                    x => fv.BottomToTop.IsCollinearVectors(x.ProfileCurve.GetVector(), 0.001),
                    frame, fOpening, doc, header);


            EltaTo.ElementUtils.StorageClasses.PointAndElement res=null;
            try
            {
                var allRes = new List<EltaTo.ElementUtils.StorageClasses.PointAndElement>();
                // Direction flips for a sill, so the line and the final ordering both point away
                // from the opening toward the sill framing.
                var topToBottom = fv.BottomToTop;
                if (!header)
                {
                    topToBottom = fv.BottomToTop.Negate();
                }

                // The line is unbounded, so hits on either side of point count.
                var line = LineUtils.NewLineUnbound(point, topToBottom);
                // Throws inside the try when Segments is null, which makes the whole method return
                // null.
                var elSegment = Segments.Segments;

                foreach (var segment in elSegment)
                {
                    var beams = segment.GetAllBeams(doc);
                    // A segment with no placed beams falls back to the opening's offset profile:
                    // top curves for a header, bottom curves for a sill. Only the first
                    // intersection of each profile curve is kept.
                    if (!beams.Any())
                    {
                        var boundCurve = fOpening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(fOpening, fv, true,fOpening.GetTopOffset(true),fOpening.GetBottomOffset(true), true, true);
                        if(boundCurve!=null)
                        {
                            var lstCurves = boundCurve.BottomCurves;
                            if (header)
                            {
                                lstCurves = boundCurve.TopCurves;
                            }

                            foreach (var profileCurve in lstCurves)
                            {
                                var intersection = profileCurve.GetIntersectPointsReal(line).FirstOrDefault();
                                if (intersection != null)
                                {
                                    res = new EltaTo.ElementUtils.StorageClasses.PointAndElement
                                        (
                                            intersection,
                                            null
                                        );

                                    allRes.Add(res);
                                }
                            }

                        }
                        continue;
                    }
                    foreach (var beam in beams)
                    {
                        // The bound curve may be the beam line lengthened at one or both ends. The
                        // out flag reports whether the first or last segment got lengthened in the
                        // special case.
                        var curve = newFrame.GetCrippleBoundCurveFromBeam(beam, segment, out bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes);
                        var intersection = curve.GetIntersectPointsReal(line)?.FirstOrDefault();
                        if (intersection != null)
                        {
                            res = new EltaTo.ElementUtils.StorageClasses.PointAndElement
                                (
                                    intersection,
                                    beam,
                                    doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes
                                );

                            allRes.Add(res);
                        }

                    }
                }


                if (ChildFrames != null)
                {
                    foreach (var childFrame in ChildFrames)
                    {
                        // Each child returns its own single pick, which then competes with the
                        // hits found here.
                        res = childFrame.GetIntersection(fOpening, fv, doc, point, header, frame);
                        if (res != null)
                        {
                            allRes.Add(res);
                        }

                    }
                }

                // Hits are sorted with XYZ_ByDirectionComparer along the cast direction and the
                // last one is taken. The earlier assignments to res do not matter, and an empty
                // list gives null.
                res = allRes.OrderBy(x => x.Point, new XYZ_ByDirectionComparer(topToBottom)).LastOrDefault();
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Flattens one level only: this frame followed by its direct children.
        /// </summary>
        public List<OpeningHeaderFrame> GetSingleHeaderFrames()
        {
            var all=new List<OpeningHeaderFrame>();
            all.Add(this);
            if (ChildFrames != null)
            {
                all.AddRange(ChildFrames);
            }
            return all;
        }

        /// <summary>
        /// Not wrapped in a try, so an exception from the ridge manager reaches the caller.
        /// </summary>
        internal List<FamilyInstance> GetTopCrippleRidgeBeams(Document doc)
        {
            return TopCripleRidges.GetAllBeams(doc);
        }
    }
    /// <summary>
    /// Picks the curve a cripple is bounded by for one beam of a header or sill. The stepped case
    /// applies when a horizontal segment is joined to a vertical segment that continues into a
    /// third segment.
    /// </summary>
    public class SpecialCaseCripplePlacementOnSteepedHeaderSill
    {
        private readonly List<BottomProfileSegment> _allSegments;
        private readonly Predicate<BottomProfileSegment> _isVertical;
        /// <summary>
        /// Computed once per instance and applied equally to both ends of the beam line.
        /// </summary>
        private readonly double _lengthenDistance;
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SpecialCaseCripplePlacementOnSteepedHeaderSill(
            List<BottomProfileSegment> allSegments, Predicate<BottomProfileSegment> isVertical, TotalFrame frame,
            FrameOpening fOpening, Document doc, bool isHeader)
        {
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _allSegments = allSegments;
            _isVertical = isVertical;

            _lengthenDistance = GetLengthenDistance(frame, fOpening, doc, isHeader);
        }



        /// <summary>
        /// Adds half the side width of the first stud block item that has join items to half the
        /// side width of the last header (or sill) type item that has join items. A non-zero sum is
        /// then reduced by 0.0001. Example: widths 0.125 and 0.25 give 0.0625 + 0.125 - 0.0001 =
        /// 0.1874.
        /// </summary>
        private           double GetLengthenDistance(TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            var result = 0d;
            try
            {
                var x =
                    ElementBlockUtils.GetStudBlock(frame).Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0);

                var start = x
                    ?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                if (start != null)
                {
                    result += start.Value / 2.0;
                }

                if (isHeader)
                {
                    var end = fOpening.OpeningSettings.CustommHeaderType.Definition.Items.LastOrDefault(x => x?.JoinItemDefinition?.Count>0)
                        ?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                    if (end != null)
                    {
                        result += end.Value / 2.0;
                    }
                }
                else
                {
                    var end = fOpening.OpeningSettings.CustomSillType.Definition.Items.LastOrDefault(x => x?.JoinItemDefinition?.Count > 0)
                        ?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                    if (end != null)
                    {
                        result += end.Value / 2.0;
                    }
                }

                // If an exception occurs after the first half-width was added, the partial sum is
                // returned without this 0.0001 reduction.
                if (!result.IsZero())
                {
                    result -= 0.0001;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// In the stepped case the flag stays false and the beam line is extended by
        /// _lengthenDistance at both ends. Otherwise the flag and curve come from
        /// SpecialCaseLengthenCrippleZone.
        /// </summary>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment, out bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false;
            var st = IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(
                currentSegment);
            if (!st)
            {
                var spCase = new SpecialCaseLengthenCrippleZone(_fOpening, _frame, _doc, _allSegments);
                return spCase.GetCrippleBoundCurveFromBeam(beam, currentSegment, out doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes);
            }

            return LocationUtils.GetLocationCurveLineAsCopy(beam).LenthenCurve(_lengthenDistance, _lengthenDistance);
        }

        /// <summary>
        /// True only when the opening and frame qualify as the lengthen special case and the
        /// segment has a vertical neighbour with a segment beyond it. Any exception yields false.
        /// </summary>
        private bool IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(BottomProfileSegment currentSegment)
        {
            try
            {
                if (LengthenCrippleZoneSpecialCase.IsSpecialCase(_fOpening, _frame))
                {
                    return GetThreeSegmentJoinWithVertical(currentSegment) != null;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// For segments [H0, V1, H2]: with H2 (index 2), index 1 is vertical and index 0 exists, so
        /// the join is (V1, H0, H2). With H0, index -1 is not vertical, index 1 is, and index 2
        /// exists, so the join is (V1, H0, H2). A segment not in the list gets index -1, so the
        /// checks look at the first two segments.
        /// </summary>
        private ThreeSegmentsJoin GetThreeSegmentJoinWithVertical(BottomProfileSegment currentSegment)
        {
            try
            {
                var index = GetIndex(currentSegment);

                var isPrevioseVertical = IsVertical(index - 1);
                var isPostVertical = IsVertical(index + 1);
                if (isPrevioseVertical)
                {
                    var prevSegment = GetSegment(index - 2);
                    if (prevSegment != null)
                    {
                        return new ThreeSegmentsJoin(GetSegment(index - 1),
                            prevSegment, GetSegment(index));
                    }
                }
                else if (isPostVertical)
                {
                    var postSegment = GetSegment(index + 2);

                    if (postSegment != null)
                    {
                        return new ThreeSegmentsJoin(GetSegment(index + 1), currentSegment, postSegment);
                    }
                }

            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Out-of-range indexes count as not vertical, so the ends of the list never match.
        /// </summary>
        private bool IsVertical(int index)
        {
            var s = GetSegment(index);
            if (s == null)
            {
                return false;
            }
            return _isVertical(s);
        }

        /// <summary>
        /// Null-forgiving operator only: a null list throws NullReferenceException, which
        /// GetThreeSegmentJoinWithVertical catches and turns into null.
        /// </summary>
        private BottomProfileSegment GetSegment(int index)
        {
            if (index >= 0 && index < _allSegments!.Count)
            {
                return _allSegments[index];
            }

            return null;
        }

        private int GetIndex(BottomProfileSegment currentSegment)
        {
            return _allSegments!.IndexOf(currentSegment);
        }

        /// <summary>
        /// Holds the vertical segment and its neighbours before and after it in list order.
        /// </summary>
        private class ThreeSegmentsJoin
        {
            public BottomProfileSegment Vertical;
            public BottomProfileSegment PreVertical;
            public BottomProfileSegment PostVertical;

            public ThreeSegmentsJoin(BottomProfileSegment vertical, BottomProfileSegment preVertical,
                BottomProfileSegment postVertical)
            {
                Vertical = vertical;
                PreVertical = preVertical;
                PostVertical = postVertical;
            }
        }
    }

    /// <summary>
    /// Lengthens the cripple bound curve only at the ends of the whole profile: the start of the
    /// first segment and the end of the last, each when the opening's special case says so.
    /// </summary>
    public class SpecialCaseLengthenCrippleZone
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private List<BottomProfileSegment> _allSegments;


        public SpecialCaseLengthenCrippleZone(FrameOpening fOpening, TotalFrame frame, Document doc, List<BottomProfileSegment> allSegments)
        {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
            _allSegments = allSegments;
        }
        /// <summary>
        /// With a single segment, that segment is both first and last, so both ends can be
        /// lengthened. The out flag is true if either end was. On any failure, or when the case
        /// does not apply, it returns a plain copy of the beam's location line.
        /// </summary>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment, out bool lengthenedSpecialCase)
        {
            lengthenedSpecialCase=false ;
            try
            {
                var spCase = new LengthenCrippleZoneSpecialCase(_frame, _doc);
                if (spCase.IsSpecialCase(_fOpening))
                {
                    var start = 0d;
                    var end = 0d;

                    if (spCase.IsSpecialCaseStart(_fOpening))
                    {
                        if (IsFirstSegment(currentSegment))
                        {
                            start = spCase.GetStartLengthen(_fOpening, true);
                            lengthenedSpecialCase=true;
                        }
                    }

                    if (spCase.IsSpecialCaseEnd(_fOpening))
                    {
                        if (IsLastSegment(currentSegment))
                        {
                            end = spCase.GetEndLengthen(_fOpening, true);
                            lengthenedSpecialCase=true;
                        }
                    }

                    return LocationUtils.GetLocationCurveLineAsCopy(beam).LenthenCurve(start, end);
                }
            }
            catch
            {
            }

            return LocationUtils.GetLocationCurveLineAsCopy(beam);
        }

        /// <summary>
        /// Compared with Equals against the last entry. It is false when either side is null.
        /// </summary>
        private bool IsLastSegment(BottomProfileSegment currentSegment)
        {
            return currentSegment?.Equals(_allSegments?.LastOrDefault()) == true;
        }

        private bool IsFirstSegment(BottomProfileSegment currentSegment)
        {
            return currentSegment?.Equals(_allSegments?.FirstOrDefault()) == true;
        }
    }
    /// <summary>
    /// Wraps the list of ridge cripple segments so their beams can be gathered with one call.
    /// </summary>
    public class TopRidgeCrippleManager
    {
        private List<VerticalFrameSegment> _crippleRidges = new();
        public List<VerticalFrameSegment> CrippleRidges
        {
            get => _crippleRidges;
            set => _crippleRidges = value;
        }

 
        public TopRidgeCrippleManager()
        {
        }

        /// <summary>
        /// Flattens each ridge's ProfileCurve beams in list order. Nothing is caught here, so a
        /// null list or ridge throws to the caller.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CrippleRidges.SelectMany(x => x.ProfileCurve.GetAllBeams(doc)).ToList();
        }
    }

}
