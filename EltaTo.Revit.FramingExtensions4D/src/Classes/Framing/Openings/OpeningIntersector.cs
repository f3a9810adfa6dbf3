/*
 * Gathers the sill, header and profile-edge lines of every opening in a wall frame, then finds
 * what a stud cast from a point along a direction runs into first. Init reads beams for each frame
 * opening from the document into tagged line records, one OpeningAndBeams per opening.
 * IntersectWithElement and IntersectWithElementOrOpeningEdgeHeader turn the point and direction
 * into a long test line and decide, per opening, which records to test. The decision depends on
 * whether the opening is the stud's own (directly or through a joined opening) and on the stud
 * type and flags. Support noggings, set by callers, are tried only when no opening record was hit,
 * and the hits are then sorted to pick one result. Setting CheckIntersections to false makes both
 * queries return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using JetBrains.Annotations;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Geometry;
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    public class OpeningIntersector
    {
        private readonly Document _doc;
        /// <summary>
        /// Locations Totall frame for wall.
        /// </summary>
        private readonly TotalFrame _totalWallFrame;

        /// <summary>
        /// When false, both intersection queries skip all work and return null.
        /// </summary>
        public bool CheckIntersections = true;
        /// <summary>
        /// One entry per frame opening, rebuilt by Init and read by both intersection queries.
        /// </summary>
        private List<OpeningAndBeams> _openings = new List<OpeningAndBeams>();
        /// <summary>
        /// Fallback targets searched only when no opening record was hit; Init and InitEmpty
        /// replace this list, so assign SupportNoggings after construction and after any later Init
        /// call.
        /// </summary>
        private List<LineAndFamilyInstance> _supportNoggings = new List<LineAndFamilyInstance>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="OpeningIntersector" /> class.
        /// </summary>
        /// <param name="totalWallFrame">The total wall frame.</param>
        /// <param name="doc">The document.</param>
        public OpeningIntersector(TotalFrame totalWallFrame, Document doc)
        {
            _totalWallFrame = totalWallFrame;
            _doc = doc;
            Init();
        }

        public List<LineAndFamilyInstance> SupportNoggings
        {
            get => _supportNoggings;
            set => _supportNoggings = value;
        }
        /// <summary>
        /// Rebuilds the per-opening lists from the frame's openings, reading beams from the
        /// document at call time; it clears both lists first, so earlier support noggings are lost.
        /// Each opening's records go in this order: sill studs, sill frame beams, sill profile
        /// line, header profile line, header studs, header frame beams, top support header beams.
        /// </summary>
        public void Init()
        {
            InitEmpty();

            foreach (var opening in _totalWallFrame.FrameOpenings)
            {
                var openingAndBeams = new OpeningAndBeams();
                openingAndBeams.OpeningUid = opening.OpeningInfo.OpeningUID;

                var headerBeams = opening.GetHeaderFrameBeams(_doc);
                var sillBeams = opening.GetSillFrameBeams(_doc);

                var sillStudsNoDrywall = opening.GetSillBeams(_doc, true);
                var horizontalHeaderStudsNoDrywall = opening.GetHeaderBeams(_doc, true);

                var topSupportHeader = opening.GetTopSupportHeaderBeams(_doc, true);

                if (sillStudsNoDrywall.Count > 0)
                {
                    sillStudsNoDrywall.ForEach(beam =>
                    {
                        openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(beam,
                            StudType.SillStud));
                    });
                }

                if (sillBeams.Count > 0)
                {
                    sillBeams.ForEach(beam =>
                    {
                        openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(beam,
                            StudType.SillFrameStud));
                    });
                }
                #region TargetSillProfileLine 
                // A non-joined opening with a valid bottom side also gets a record with no family
                // instance, only the bottom curve with offset and the tag IsOpeningEdgeWithNoBeam
                // looks for; such records are tested as planes and give hits whose element is
                // null. Joined openings get no profile lines.
                if (opening.OpeningInfo.IsOpeningBottomSideValid() &&
                    !opening.IsJoinedOpening())
                {
                    var profileLine = opening.OpeningInfo.GetBottomCurveWithOpeningOffset(_totalWallFrame.CommonWallFrameInfo.FrameV, opening, true);
                    openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(null, StudType.SillStud)
                    {
                        LocationLine = profileLine,
                        Tag = "OpeningSillProfileLine",
                    });
                }
                #endregion

                #region TargetHeaderProfileLine 
                // Same for the top edge, typed as a header stud so the own-header filter in
                // IntersectWithElement also selects this profile line.
                if (opening.OpeningInfo.IsOpeningTopSideValid() &&
                    !opening.IsJoinedOpening())
                {
                    var profileLine =
                        opening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(
                            _totalWallFrame.CommonWallFrameInfo.FrameV, opening, true, true, true);

                    openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(null, StudType.HeaderStud)
                    {
                        LocationLine = profileLine,
                        Tag = "OpeningHeaderProfileLine",
                    });
                }
                #endregion

                if (horizontalHeaderStudsNoDrywall.Count > 0)
                {
                    horizontalHeaderStudsNoDrywall.ForEach(beam =>
                    {
                        openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(beam,
                            StudType.HeaderStud));
                    });
                }

                if (headerBeams.Count > 0)
                {
                    headerBeams.ForEach(beam =>
                    {
                        openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(beam,
                            StudType.HeaderFrameStud));
                    });
                }

                if (topSupportHeader.Count > 0)
                {
                    topSupportHeader.ForEach(beam =>
                    {
                        openingAndBeams.SillHeaderBeams.Add(new LineAndFamilyInstance(beam,
                            StudType.TopSupportHeaderStud));
                    });
                }
                _openings.Add(openingAndBeams);
            }
        }

        /// <summary>
        /// Clears both lists without reading the frame, so queries then find only noggings assigned
        /// afterwards.
        /// </summary>
        public void InitEmpty()
        {
            _openings = new List<OpeningAndBeams>();
            _supportNoggings = new List<LineAndFamilyInstance>();
        }
        /// <summary>
        ///     Intersects the with element.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="frameNormal">The frame normal.</param>
        /// <param name="openingUid">The opening uid.</param>
        /// <param name="studType">Type of the stud.</param>
        /// <param name="isTrimmerAndToTopSupportHeader">if set to <c>true</c> [is trimmer and to top support header].</param>
        /// <param name="isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader">if set to <c>true</c> [is triangle header frame and no horizontal header and trimmer type to header].</param>
        /// <param name="isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill">if set to <c>true</c> [is triangle sill frame and no horizontal sill and trimmer type to sill].</param>
        /// <param name="allowIntersectionsAtEnd">if set to <c>true</c> [allow intersections at end].</param>
        /// <param name="checkAgainstOwnHeader">if set to <c>true</c> [check against own header].</param>
        /// <param name="checkAgainsOwnSill">if set to <c>true</c> [checks the agains own sill].</param>
        /// <returns></returns>
        public PointAndElement IntersectWithElement(XYZ point, XYZ direction, XYZ frameNormal, [CanBeNull] string openingUid,
            StudType studType, bool isTrimmerAndToTopSupportHeader = false,
            bool isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader = false,
            bool isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill = false,
            bool allowIntersectionsAtEnd = false, bool checkAgainstOwnHeader = false, bool checkAgainsOwnSill = false)
        {
            // Stays null when checks are off, nothing is hit, or an exception is thrown inside the
            // try block.
            PointAndElement intersecctionWithoutMappedSpace = null;

            try
            {
                if (CheckIntersections)
                {
                    // A long bounded segment from point along direction stands in for the ray;
                    // anything beyond its far end is not found.
                    var testLine = LineUtils.NewLineBound(point, point + direction * 99999);
                    var intesected = new List<PointAndElement>();
                    // Every opening is visited. For openings other than the stud's own, allowCheck
                    // stays false and the full record list goes through Intersect; the stud's own
                    // opening is tested only when one of the flags below clears allowCheck, and
                    // then against a filtered subset.
                    foreach (var fOpening in _openings)
                    {
                        var isOnTopOfHeader = StudTypeUtilities.IsOnTopOfHeader(studType);

                        var isElementFromThisOpening = IsElementFromThisOpening(openingUid, fOpening);

                        var allowCheck = isElementFromThisOpening;

                        bool trimmerToTopSupportHeader =
                            (studType == StudType.TrimmerStud) & isTrimmerAndToTopSupportHeader;

                        // On-top-of-header stud types, and trimmers flagged for the top support
                        // header, test only their own opening's top support header beams.
                        var modifyToTopSupportHeader = isElementFromThisOpening && (isOnTopOfHeader || trimmerToTopSupportHeader);

                        if (modifyToTopSupportHeader)
                        {
                            allowCheck = false;
                        }

                        // A trimmer with this flag tests only its own opening's header frame
                        // beams; the sill flag below restricts it to sill frame beams.
                        bool trimmerToTopHeader =
                            (isElementFromThisOpening && studType == StudType.TrimmerStud) &
                            isTriangleHeaderFrameAndNoHorizontalHeaderAndTrimmerTypeToHeader;

                        if (trimmerToTopHeader)
                        {
                            allowCheck = false;
                        }

                        bool trimmerToTopSill =
                            (isElementFromThisOpening && studType == StudType.TrimmerStud) &
                            isTriangleSillFrameAndNoHorizontalSillAndTrimmerTypeToSill;

                        if (trimmerToTopSill)
                        {
                            allowCheck = false;
                        }

                        // Own-header and own-sill requests count only for the stud's own opening.
                        var checkAgainstOpeningOwnHeader = isElementFromThisOpening & checkAgainstOwnHeader;

                        var checkAgainstOpeningOwnSill = isElementFromThisOpening & checkAgainsOwnSill;

                        if (checkAgainstOpeningOwnHeader | checkAgainstOpeningOwnSill)
                        {
                            allowCheck = false;
                        }


                        if (!allowCheck)
                        {
                            // The plane-based test runs only for a trimmer going to the top
                            // support header or for own-header or own-sill checks; an
                            // on-top-of-header stud that is not such a trimmer goes through
                            // Intersect with the filtered list.
                            bool checkOnlyForHeaderOrSill = modifyToTopSupportHeader & trimmerToTopSupportHeader;

                            var checkAgainst = fOpening.SillHeaderBeams;

                            if (modifyToTopSupportHeader)
                            {
                                checkAgainst = (checkAgainst.Where(x => x.StudsType == StudType.TopSupportHeaderStud))
                                    .ToList();
                            }

                            if (trimmerToTopHeader)
                            {
                                checkAgainst = (checkAgainst.Where(x => x.StudsType == StudType.HeaderFrameStud))
                                    .ToList();
                            }

                            if (trimmerToTopSill)
                            {
                                checkAgainst = (checkAgainst.Where(x => x.StudsType == StudType.SillFrameStud))
                                    .ToList();
                            }

                            // These two filters start again from the full list and drop any
                            // earlier filter; if both flags are set, the sill selection wins
                            // because it is assigned last. HeaderStud and SillStud also match the
                            // profile-line records made in Init.
                            if (checkAgainstOpeningOwnHeader)
                            {
                                checkAgainst = (fOpening.SillHeaderBeams.Where(x => x.StudsType == StudType.HeaderStud))
                                    .ToList();
                                checkOnlyForHeaderOrSill = true;
                            }

                            if (checkAgainstOpeningOwnSill)
                            {
                                checkAgainst = (fOpening.SillHeaderBeams.Where(x => x.StudsType == StudType.SillStud))
                                    .ToList();
                                checkOnlyForHeaderOrSill = true;
                            }
                            if (checkOnlyForHeaderOrSill)
                            {
                                // Without a frame normal this branch adds no hits.
                                if (frameNormal != null)
                                {
                                    var wallPlane = PlaneUtils.NewPlane(frameNormal, point);
                                    foreach (var fSillHeaderBeam in checkAgainst)
                                    {

                                        Plane beamPlane;
                                        // For own header or sill, the plane is built from the beam
                                        // direction crossed with the frame normal, a vector
                                        // perpendicular to both, through the beam's start;
                                        // otherwise from the test direction through the same start
                                        // point.
                                        if (checkAgainstOpeningOwnHeader | checkAgainstOpeningOwnSill)
                                        {
                                            beamPlane = PlaneUtils.NewPlane(
                                                fSillHeaderBeam.LocationLine.Direction.CrossProduct(frameNormal),
                                                fSillHeaderBeam.LocationLine.GetEndPoint(0));
                                        }
                                        else
                                        {
                                            beamPlane = PlaneUtils.NewPlane(direction,
                                                fSillHeaderBeam.LocationLine.GetEndPoint(0));
                                        }

                                        // A real crossing of the bounded test line is taken first;
                                        // a projected intersection is accepted only for the stud's
                                        // own opening, never for other openings.
                                        var p = IntersectionUtils.LinePlaneIntersectionRealNotProjection(beamPlane, testLine) ??
                                                (isElementFromThisOpening //if point was found by projection and creating new line by direction test line is accurate enough not to take projection intersection and trim on mapped splits.
                                                    ? IntersectionUtils.LinePlaneIntersection(beamPlane, testLine)
                                                    : null);
                                        // The end-point check uses p projected onto the plane
                                        // through the beam's start with the frame normal, and p
                                        // itself must lie within the beam line's bounds.
                                        if (p != null && IsValidIntersection(p,
                                                ProjectionUtils.PointProjectionOnPlane(frameNormal,
                                                    fSillHeaderBeam.LocationLine.GetEndPoint(0), p), fSillHeaderBeam,
                                                testLine, allowIntersectionsAtEnd) &&
                                            PointUtils.IsPointInBoundLimits(p, fSillHeaderBeam.LocationLine))
                                        {
                                            var pointAndElement = new PointAndElement(p, fSillHeaderBeam.Instance);
                                            intesected.Add(pointAndElement);
                                            // AdditionalData records, as a boxed bool, whether the
                                            // beam line meets the unbounded test line at a valid
                                            // point; its ToString is later compared with
                                            // bool.TrueString to prefer such hits.
                                            pointAndElement.AdditionalData = IsValidIntersection(IntersectionUtils.GetCurvesIntersectionPoint(fSillHeaderBeam.LocationLine, LineUtils.MakeLineUnbound(testLine)),
                                                                 fSillHeaderBeam, testLine, allowIntersectionsAtEnd);
                                        }
                                    }
                                }
                            }
                            else
                            {

                                // Other openings, and own-opening cases without the plane test, go
                                // through Intersect, which does not set AdditionalData.
                                foreach (var fSillHeaderBeam in checkAgainst)
                                {
                                    var pointAndElement = Intersect(frameNormal,
                                        allowIntersectionsAtEnd, fSillHeaderBeam, testLine);
                                    if (pointAndElement != null)
                                    {
                                        intesected.Add(pointAndElement);
                                    }
                                }
                            }
                        }
                    }
                    // Noggings are tried only when no opening record was hit, so a nearer nogging
                    // never beats an opening hit.
                    if (!intesected.Any())
                    {
                        IntersectWithSupportNoggings(allowIntersectionsAtEnd, testLine, intesected);
                    }


                    if (intesected.Count > 0)
                    {
                        // Hits are ordered by the comparer built from direction and the document;
                        // the first whose AdditionalData reads True is returned, else the first
                        // after sorting. Example: sorted [A with no data, B marked True] returns
                        // B.
                        var pointAndElementByDirectionComparer = new PointAndElementByDirectionComparer(direction, _doc);
                        intesected.Sort(pointAndElementByDirectionComparer);
                        intersecctionWithoutMappedSpace =
                            intesected.FirstOrDefault(x => x.AdditionalData?.ToString() == bool.TrueString);
                        if (intersecctionWithoutMappedSpace == null) intersecctionWithoutMappedSpace = intesected.First();
                    }
                }
            }
            catch
            {
            }

            return intersecctionWithoutMappedSpace;
        }
        /// <summary>
        /// Shorter variant of IntersectWithElement: AllowOpening picks the openings and records,
        /// each test goes through Intersect, and the same nogging fallback and result selection
        /// follow. Any exception leaves the result null.
        /// </summary>
        public PointAndElement IntersectWithElementOrOpeningEdgeHeader(XYZ point, XYZ direction, string openingUid,
    StudType studType, XYZ frameNormal, bool allowIntersectionsAtEnd = false)
        {
            PointAndElement intersecctionWithoutMappedSpace = null;

            try
            {
                if (CheckIntersections)
                {
                    var testLine = LineUtils.NewLineBound(point, point + direction * 99999);
                    var intersected = new List<PointAndElement>();
                    foreach (var fOpening in _openings)
                    {
                        if (AllowOpening(openingUid, fOpening, studType, out var checkAgainst))
                        {
                            foreach (var fSillHeaderBeam in checkAgainst)
                            {
                                var pointAndElement = Intersect(frameNormal,
                                    allowIntersectionsAtEnd, fSillHeaderBeam, testLine);
                                if (pointAndElement != null)
                                {
                                    intersected.Add(pointAndElement);
                                }
                            }
                        }
                    }
                    if (!intersected.Any())
                    {
                        IntersectWithSupportNoggings(allowIntersectionsAtEnd, testLine, intersected);
                    }
                    if (intersected.Count > 0)
                    {
                        var pointAndElementByDirectionComparer = new PointAndElementByDirectionComparer(direction, _doc);
                        intersected.Sort(pointAndElementByDirectionComparer);
                        intersecctionWithoutMappedSpace =
                            intersected.FirstOrDefault(x => x.AdditionalData?.ToString() == bool.TrueString);
                        if (intersecctionWithoutMappedSpace == null) intersecctionWithoutMappedSpace = intersected.First();
                    }
                }
            }
            catch
            {
            }

            return intersecctionWithoutMappedSpace;
        }
        /// <summary>
        /// Returns a hit of the test line with one record, or null, by one of two routes chosen by
        /// the record's tag.
        /// </summary>
        private PointAndElement Intersect(XYZ frameNormal, bool allowIntersectionsAtEnd,
           LineAndFamilyInstance beam, Line testLine)
        {
            PointAndElement pointAndElement = null;
            // Profile-line records have no instance; they are tested against the plane through the
            // line and the frame normal, taking only a real crossing of the test line.
            if (IsOpeningEdgeWithNoBeam(beam))
            {
                var beamPlane = PlaneUtils.NewPlane(beam.LocationLine.Direction.CrossProduct(frameNormal),
                  beam.LocationLine.GetEndPoint(0));

                var p = IntersectionUtils.LinePlaneIntersectionRealNotProjection(beamPlane, testLine);
                // The hit must lie within the profile line's bounds and, measured on its
                // projection into the wall plane through the line's start, not sit at a line end
                // unless allowed; the returned element is the null Instance.
                if (PointUtils.IsPointInBoundLimits(p, beam.LocationLine) && IsValidIntersection(p,
                        ProjectionUtils.PointProjectionOnPlane(frameNormal,
                            beam.LocationLine.GetEndPoint(0), p), beam,
                        testLine, allowIntersectionsAtEnd)
                )
                {
                    pointAndElement = new PointAndElement(p, beam.Instance);
                }
            }
            else
            {
                // Beam records use a direct curve intersection of their location line with the
                // bounded test line.
                var p = IntersectionUtils.GetCurvesIntersectionPoint(beam.LocationLine, testLine);
                if (IsValidIntersection(p, beam, testLine,
                        allowIntersectionsAtEnd))
                {
                    pointAndElement = new PointAndElement(p, beam.Instance);
                }
            }

            return pointAndElement;
        }

        /// <summary>
        /// Returns whether to test this opening and, through checkAgainst, which records; the sense
        /// of allowCheck is the opposite of the one in IntersectWithElement.
        /// </summary>
        private bool AllowOpening(string openingUid, OpeningAndBeams fOpening, StudType studType,
           out List<LineAndFamilyInstance> checkAgainst)
        {
            var isElementFromThisOpening = IsElementFromThisOpening(openingUid, fOpening);

            // Other openings are tested with all records; the stud's own opening only when its
            // stud type sits on top of a header, and then only its top support header beams.
            // Example: a stud of opening A gets true with all of B's records, and false for A
            // unless IsOnTopOfHeader holds.
            var allowCheck = !isElementFromThisOpening;

            var isOnTopOfHeader = StudTypeUtilities.IsOnTopOfHeader(studType);

            checkAgainst = fOpening.SillHeaderBeams;

            if (isOnTopOfHeader & isElementFromThisOpening)
            {
                allowCheck = true;

                checkAgainst = (checkAgainst.Where(x => x.StudsType == StudType.TopSupportHeaderStud))
                    .ToList();
            }

            return allowCheck;
        }

        /// <summary>
        /// Appends nogging hits to the caller's list in place; nothing is returned.
        /// </summary>
        private void IntersectWithSupportNoggings(bool allowIntersectionsAtEnd, Line testLine, List<PointAndElement> intesected)
        {
            foreach (var supportNoggin in SupportNoggings)
            {
                var intersecctionPoint =
                    IntersectionUtils.GetCurvesIntersectionPoint(supportNoggin.LocationLine, testLine);
                if (intersecctionPoint != null)
                {
                    // A nogging hit is kept unless it equals either end of the nogging line;
                    // allowIntersectionsAtEnd keeps end hits as well.
                    if (!(PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(supportNoggin.LocationLine, 0), intersecctionPoint) ||
                          PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(supportNoggin.LocationLine, 1), intersecctionPoint)) |
                        allowIntersectionsAtEnd)
                    {
                        intesected.Add(new PointAndElement(intersecctionPoint, supportNoggin.Instance));
                    }
                }
            }
        }

        /// <summary>
        /// True only for the two profile-line tags set in Init; a null record gives false.
        /// </summary>
        private bool IsOpeningEdgeWithNoBeam(LineAndFamilyInstance beam)
        {
            return beam?.Tag == "OpeningSillProfileLine" || beam?.Tag == "OpeningHeaderProfileLine";
        }

        /// <summary>
        /// Accepts p when it is not null and does not equal, per PointUtils.IsTwoPointsEqual,
        /// either end of the beam's location line; allowIntersectionsAtEnd accepts end points too.
        /// </summary>
        public bool IsValidIntersection(XYZ p, LineAndFamilyInstance beam,
            Line testLine, bool allowIntersectionsAtEnd)
        {
            if (p != null)
            {
                if (!(PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(beam.LocationLine, 0), p) ||
                      PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(beam.LocationLine, 1), p)) |
                    allowIntersectionsAtEnd)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same rule, but the null check is on the point on the test line while the end comparison
        /// uses the separate point on the beam line, so callers can pass a projected point.
        /// </summary>
        public bool IsValidIntersection(XYZ pointOnTestLine, XYZ pointOnBeamLine, LineAndFamilyInstance beam,
            Line testLine, bool allowIntersectionsAtEnd)
        {
            if (pointOnTestLine != null)
            {
                if (!(PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(beam.LocationLine, 0), pointOnBeamLine) ||
                      PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(beam.LocationLine, 1), pointOnBeamLine)) |
                    allowIntersectionsAtEnd)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Matches on equal UIDs; a null openingUid matches only openings whose UID is null.
        /// </summary>
        private bool IsElementFromThisOpening(string openingUid, OpeningAndBeams fOpening)
        {
            var isElementFromThisOpening = fOpening.OpeningUid == openingUid;
            if (!isElementFromThisOpening)
            {
                try
                {
                    // When the UIDs differ, openingUid may name a joined opening; fOpening then
                    // counts as the same opening if it is one of that join's members. Any
                    // exception in this lookup leaves the result false.
                    var frameOpening =
                        _totalWallFrame.FrameOpenings.Find(x =>
                            x.IsJoinedOpening() && x.JoinedOpening.OpeningUid == openingUid);
                    if (frameOpening != null)
                        isElementFromThisOpening =
                            frameOpening.JoinedOpening.OpeningsInJoin.Any(x =>
                                x.OpeningInfo.OpeningUID == fOpening.OpeningUid);
                }
                catch
                {
                }
            }

            return isElementFromThisOpening;
        }
    }
    /// <summary>
    /// Records for one opening: its UID and every sill, header and profile-line record, in the
    /// order Init adds them.
    /// </summary>
    public class OpeningAndBeams
    {
        public string OpeningUid;

        public List<LineAndFamilyInstance> SillHeaderBeams = new List<LineAndFamilyInstance>();
    }
    /// <summary>
    /// Pairs a family instance, which may be null for profile edges, with a line, a stud type and
    /// an optional tag.
    /// </summary>
    public class LineAndFamilyInstance
    {
        /// <summary>
        /// Stays INVALID only until the constructor assigns the passed stud type.
        /// </summary>
        private StudType _studsType = StudType.INVALID;

        private Line _locationLine;

        public FamilyInstance Instance;

        public LineAndFamilyInstance(FamilyInstance instance, StudType studType)
        {
            Instance = instance;
            StudsType = studType;
            LocationLine = LocationUtils.GetLocationCurveLineAsCopy(instance);
        }

        /// <summary>
        /// With an instance, each get re-reads its location curve and overwrites the stored line,
        /// so a value set through the setter is returned only while Instance is null.
        /// </summary>
        public Line LocationLine
        {
            get
            {
                if (Instance != null)
                {
                    _locationLine = LocationUtils.GetLocationCurveLineAsCopy(Instance);
                }

                return _locationLine;
            }

            set => _locationLine = value;
        }

        public StudType StudsType
        {
            get => _studsType;
            set => _studsType = value;
        }
        public string Tag { get; set; }
    }
}
