/*
 * Tracks oriented bounding boxes around framing members placed for a wall frame's openings, in
 * three groups: general members registered through Add, headers and sills, and kings. It uses them
 * first to decide whether a new member may be placed and later to delete members that conflict.
 * The constructor captures the frame's axes, the opening boxes and boxes around every top and
 * bottom plate. Placement code registers each created member with its opening uid, and
 * CanAddElement and CanAddSillHeader query the boxes collected so far. MarkOutIntersectingKings is
 * the cleanup pass over the lists, so every registration has to happen before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;

/// <summary>
/// Boxes from the same opening are normally exempt from checks against each other; only the
/// same-opening deletion compares them.
/// </summary>
public class OpeningOverlayManager
{
    /// <summary>
    /// Filled by Add. Each box carries an opening uid, a stud type and an optional tag.
    /// CanAddElement tests every box from another opening, and the cleanup filters this list by
    /// stud type.
    /// </summary>
    private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _cantCrossBoxes = new ();
    /// <summary>
    /// Header and sill boxes are built with the start-to-end and bottom-to-top axes passed in the
    /// opposite order from the other two lists.
    /// </summary>
    private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _headerSillBoxes = new ();
    private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _kingBoxes = new ();
    /// <summary>
    /// Holds UniqueId strings rather than ElementIds, added by AddElementToMarkOut.
    /// </summary>
    private readonly List<string> _additionalElementsIdsToMarkOut = new ();
    /// <summary>
    /// Boxes of the frame's openings, matched by OpeningUID in IsAnyOpeningAbove.
    /// </summary>
    private readonly List<OrientedXYZBox> _openingBoxes;
    public readonly OpeningIntersector Intersector;
    private readonly Document _doc;
    private readonly XYZ _frameNormal;
    private readonly XYZ _frameStartToEnd;
    private readonly XYZ _frameBottomToTop;

    //To not add cripples inside the frame even if its outside the opening, but inside frame profile bounding
    public FramePolygon FrameProfileWithOffsetsPolygon;
    private readonly TotalFrame _frame;
    /// <summary>
    /// Boxes of the bottom plates, then the top plates. CanAddSillHeader tests lines against them.
    /// </summary>
    private readonly List<OrientedBoundingBoxFromElement> _topBottomPlateBoxes = new ();

    /// <summary>
    /// All three axes come from the frame's shared info, so every box created later is oriented in
    /// the same frame coordinate system.
    /// </summary>
    public OpeningOverlayManager(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
        _frameNormal = frame.CommonWallFrameInfo.FrameV.Normal;
        _frameStartToEnd = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
        _frameBottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;
        Intersector = new OpeningIntersector(frame, doc);
        _openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frame, _doc, false, true);
        frame.GetAllBottomPlateBeams(doc, true).ForEach(beam =>
        {
            _topBottomPlateBoxes.Add(new OrientedBoundingBoxFromElement(beam, true));
        });
        frame.GetAllTopPlateBeams(doc, true).ForEach(beam =>
        {
            _topBottomPlateBoxes.Add(new OrientedBoundingBoxFromElement(beam, true));
        });
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by callers affect later checks.
    /// </summary>
    public List<OrientedBoundingBoxFromElementsWithOpeningInfo> CantCrossBoxes { get { return _cantCrossBoxes; } }

    /// <summary>
    /// Skips a beam whose ElementId already appears in any registered box. The element is cast to
    /// FamilyInstance before the typed overload runs, and that overload repeats the duplicate
    /// check.
    /// </summary>
    public void Add(
        Element beam,
        StudType studType,
        string openingUid, string tag = null)
    {
        if(!IsDuplicate(beam, _cantCrossBoxes))
            Add(beam as FamilyInstance, studType, openingUid, tag);
    }

    /// <summary>
    /// Compares the beam's Id against every beam of every box. Any exception during the scan is
    /// swallowed and the beam counts as not a duplicate.
    /// </summary>
    private bool IsDuplicate(Element beam, List<OrientedBoundingBoxFromElementsWithOpeningInfo> cantCrossBoxes)
    {
        try
        {
            return cantCrossBoxes.Any(b=>b.Beams.Any(x => x.Id == beam.Id));

        }
        catch (Exception e)
        {
        }

        return false;
    }

    private void Add(
        FamilyInstance beam,
        StudType studType,
        string openingUid, string tag = null)
    {
        if (!IsDuplicate(beam, _cantCrossBoxes))
            Add(new List<FamilyInstance> { beam }, studType, openingUid,tag);
    }

    /// <summary>
    /// Puts all given beams into one box under one stud type. The tag is stored so that
    /// DeleteOutIntersectingElements can exempt boxes carrying its protection tag.
    /// </summary>
    private void Add(
        List<FamilyInstance> beams,
        StudType studType,
        string openingUid,string tag = null)
    {
        var orientedBoundingBoxFromElements = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameStartToEnd, _frameBottomToTop)
        {
            OpeningUid = openingUid,
        };
        orientedBoundingBoxFromElements.AddBeamsWithType(beams, studType);
        orientedBoundingBoxFromElements.Tag = tag;

        _cantCrossBoxes.Add(orientedBoundingBoxFromElements);
    }

    //Use for CRs when problem with orientation of adding element
    public bool CanAddElement(
        Curve insertLine,
        FamilySymbol fs,
        ElementUtils.StorageClasses.PointAndElement topCustomIntersection,
        StudType studType,
        string openingUid,
        bool rotate180FacingLeftToRight)
    {
        // A top cripple or top trimmer is refused outright when a custom top intersection was
        // found and the global setting forbids such cripples crossing another opening. All other
        // cases go on to the geometric test.
        if(studType is StudType.TopCrippleStud or StudType.TopTrimmerStud)
            if(topCustomIntersection != null && !GLOBAL_SETTINGS.ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING)
                return false;
        return CanAddElement(insertLine, fs, studType, openingUid, rotate180FacingLeftToRight);
    }

    /// <summary>
    /// Tests the insertion line and two copies of it shifted toward each face of the family symbol
    /// against every box from another opening. For example, with side offsets 0.1 and 0.15, one
    /// copy moves 0.1 along the box width direction and the other 0.15 against it. A hit by any of
    /// the three lines refuses the element. An exception leaves the result as allowed.
    /// </summary>
    private bool CanAddElement(
        Curve insertLine, 
        FamilySymbol fs, 
        StudType studType, 
        string openingUid,
        bool rotate180FacingLeftToRight)
    {
        try
        {
            BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out var firstSideOffset, out var secondSideOffset);
            var canTrimm = studType.IsTopBottomCripplesAntTrimmers();
            foreach (var box in _cantCrossBoxes)
            {
                if (box.OpeningUid != openingUid)
                {
                    var trimmer = box.StudType.IsKingTrimmer();
                    // The width direction is flipped only when the element is rotated 180 degrees,
                    // so the side offsets land on the faces the symbol will actually have.
                    var boxWidthDir = box.boxWidthDirection.Negate();
                    if (!rotate180FacingLeftToRight)
                    {
                        boxWidthDir = box.boxWidthDirection;
                    }

                    var newLineMovedToSide1 = LineUtils.MoveLine(insertLine as Line, boxWidthDir*firstSideOffset);
                    var newLineMovedToSide2 = LineUtils.MoveLine(insertLine as Line, boxWidthDir.Negate() * secondSideOffset);

                    // A top or bottom cripple or trimmer longer than a king or trimmer box's
                    // height may pass it, so that box is skipped entirely.
                    if (trimmer && canTrimm && insertLine.ApproximateLength > box.GetHeight())
                        continue;
                    if (box.IsIntersecting(insertLine, false, false))
                        return false;
                    if(box.IsIntersecting(newLineMovedToSide1, false, false))
                        return false;
                    if (box.IsIntersecting(newLineMovedToSide2, false, false))
                        return false;
                }
            }
        }
        catch
        {
        }
        return true;
    }

    /// <summary>
    /// Requires the line's midpoint inside the frame polygon. Plates are tested only for lines
    /// inside the frame, and the flag drops the plate test. Example: a line inside the frame that
    /// touches a plate returns false, or true with the flag set. An exception returns true.
    /// </summary>
    public bool CanAddSillHeader(Line insertLine, FamilySymbol fs,XYZ desiredFacingOrientation, bool dontCheckIntersectionWithTopPlates = false)
    {
        try
        {
            var isInsideFrame = IsInsideFrame(insertLine);
            var hasIntersectionWithTopPlates = false;
            if (isInsideFrame)
            {
                hasIntersectionWithTopPlates = _topBottomPlateBoxes.Any(x => x.IsIntersecting(insertLine, fs, desiredFacingOrientation));
            }

            var result = false;
            if (dontCheckIntersectionWithTopPlates)
                result = isInsideFrame;
            else
                result = isInsideFrame && !hasIntersectionWithTopPlates;
            return result;
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Only the midpoint is tested, so a line that is partly outside still passes. With no polygon
    /// set, every line counts as inside.
    /// </summary>
    public bool IsInsideFrame(Curve insertLine)
    {
        var isPointInFrame = true;
        if (FrameProfileWithOffsetsPolygon != null)
        {
            isPointInFrame = FrameProfileWithOffsetsPolygon.IsPointInFrame(insertLine.GetMiddlePointOfCurve());
        }
        return isPointInFrame;
    }

    /// <summary>
    /// Same midpoint test as IsInsideFrame, but passes true as the second argument to
    /// IsPointInFrame. An exception yields true.
    /// </summary>
    public bool IsLineInFrame(Line insertLine)
    {
        try
        {
            var isPointInFrame = true;
            if (FrameProfileWithOffsetsPolygon != null)
            {
                isPointInFrame = FrameProfileWithOffsetsPolygon.IsPointInFrame(insertLine.GetMiddlePointOfCurve(), true);
            }

            return isPointInFrame;
        }
        catch (Exception e)
        {
        }

        return true;
    }

    /// <summary>
    /// The element is cast to FamilyInstance and wrapped into a single-item list by the next
    /// overload.
    /// </summary>
    public void AddSillHeader(Element beam, StudType studType, string openingUid)
    {
        AddSillHeader(beam as FamilyInstance, studType, openingUid);
    }

    public void AddSillHeader(
        FamilyInstance beam,
        StudType studType,
        string openingUid)
    {
        AddSillHeader(new List<FamilyInstance> { beam }, studType, openingUid);
    }

    public void AddSillHeader(
        List<FamilyInstance> beams,
        StudType studType,
        string openingUid)
    {
        // A null or empty list adds nothing. Unlike Add, there is no duplicate check here.
        if (beams != null && beams.Count > 0)
        {
            var orientedBoundingBoxFromElements = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameBottomToTop, _frameStartToEnd);
            orientedBoundingBoxFromElements.OpeningUid = openingUid;
            orientedBoundingBoxFromElements.AddBeamsWithType(beams, studType);
            _headerSillBoxes.Add(orientedBoundingBoxFromElements);
        }
    }

    /// <summary>
    /// No duplicate check is made, so registering the same king twice creates two boxes.
    /// </summary>
    public void AddKing(FamilyInstance beam, StudType studType, string openingUid)
    {
        AddKing(new List<FamilyInstance> { beam }, studType, openingUid);
    }

    private void AddKing(List<FamilyInstance> beams, StudType studType, string openingUid)
    {
        var orientedBoundingBoxFromElements = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameStartToEnd, _frameBottomToTop);
        orientedBoundingBoxFromElements.OpeningUid = openingUid;
        orientedBoundingBoxFromElements.AddBeamsWithType(beams, studType);
        _kingBoxes.Add(orientedBoundingBoxFromElements);
    }

    /// <summary>
    /// Cleanup that runs in order. It resolves king-to-king conflicts, then cripples and trimmers
    /// against kings, then moves or deletes cripples blocked by kings or trimmers, and finally
    /// removes headers crossing top supports. Any exception stops the remaining steps without
    /// reporting.
    /// </summary>
    internal void MarkOutIntersectingKings()
    {
        try
        {
            MarkOutIntersectingElements(_kingBoxes, includeIntersectionsOnEdge: false);
            MarkOutIntersectingElements(_headerSillBoxes, includeIntersectionsOnEdge: false, deleteElement: false,markBoth:true);
            // Through the two-list overload, it is the king's beam that gets deleted when it is
            // the shorter of the pair.
            MarkOutIntersectingElements(_cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripplesAntTrimmers()), _kingBoxes, includeIntersectionsOnEdge: false);
            // Obstacles for cripples are all kings plus the top and bottom trimmers.
            var cantCrossBoxes = _kingBoxes.Concat(_cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomTrimmers())).ToList();

            // In Move mode each cripple is shifted off its obstacles where possible instead of
            // being deleted right away.
            if (_frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType ==
                ElementIntersectsBoundingBoxResolveType.Move)
            {
                var cantCrossBoxesCripples = _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples());
                try
                {
                    foreach (var b in cantCrossBoxesCripples)
                    {
                        // Only the first beam of each cripple box is moved.
                        var beam = b.Beams.FirstOrDefault();
                        var locationCurve = beam.GetLocationCurveLine();
                        if (locationCurve != null)
                        {
                            var canBeFixed = !OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frame.Get180(),
                                ref locationCurve,
                                cantCrossBoxes,
                                beam.Symbol,
                                ElementIntersectsBoundingBoxResolveType.Move,
                                out var transform);
                            // A non-null transform means a shifted position was found. The curve
                            // is written back and the box is rebuilt so later checks see the new
                            // position. Without a transform, the cripple is deleted only if it
                            // cannot be fixed.
                            if (transform != null)
                            {
                                UtilsWallPlus.AssignLocationCurve(beam, locationCurve, beam.Symbol);
                                b.Refresh(new List<FamilyInstance> { beam }, true);
                            }
                            else if (!canBeFixed)
                            {
                                beam.DeleteElement();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                // Otherwise only cripples that hit obstacles of their own opening are deleted at
                // this point.
                DeleteOutIntersectingElementsInSameOpening(_cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples()), cantCrossBoxes, false);
            }

            // Runs in both modes. Cripples still hitting an obstacle from any opening are deleted.
            // Touching on an edge does not count, and tagged protected cripples are kept.
            DeleteOutIntersectingElements(_cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples()), cantCrossBoxes, false, false);
            //sometimes top support header and header that it supports are not being deleted
            DeleteHeadersIntersectingWithTopSupport();
        }
        catch
        {
        }
    }
    /// <summary>
    /// Wraps the given beam in a temporary INVALID box and deletes every registered cripple or
    /// trimmer it intersects, whatever their opening. Edge contact is ignored.
    /// </summary>
    public void DeleteIntersectingTopBottomCripples(FamilyInstance beam)
    {
        var beams = _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripplesAntTrimmers());
        if (beams.Any())
            DeleteOutIntersectingElements(beams, GetBox(beam), false, false);
    }

    public void DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(FamilyInstance beam)
    {
        // Only top support headers whose elements are still valid are considered.
        var headers = _headerSillBoxes.FindAll(x => x.StudType.IsTopSupportHeader()).SelectMany(x=>x.Beams).Where(x=>x.IsValidObject);
        var familyInstances = headers as FamilyInstance[] ?? headers.ToArray();
        if (familyInstances.Any())
        {
            // The document is regenerated first so the intersection filter works on current
            // geometry.
            beam?.Document.RegenerateDocument();
            // The Revit element filter tests solid geometry, not the oriented boxes, and the
            // matching top support headers are the ones deleted.
            var intersectFilter = new ElementIntersectsElementFilter(beam);
            familyInstances
                .Where(topSupportElement=>intersectFilter.PassesFilter(topSupportElement))
                .ForEachExt(x => DocumentUtils.DeleteElement(beam.Document, x));
        }
    }

    /// <summary>
    /// The roles are the reverse of the previous method. Each header-like header that intersects
    /// any valid top support header is itself deleted, and the supports stay.
    /// </summary>
    public void  DeleteHeadersIntersectingWithTopSupport()
    {
        var headers = _headerSillBoxes.FindAll(x => x.StudType.IsTopSupportHeader()).SelectMany(x=>x.Beams).Where(x=>x.IsValidObject);
        var familyInstances = headers as FamilyInstance[] ?? headers.ToArray();
        if (familyInstances.Any())
        {
            foreach (FamilyInstance header in _headerSillBoxes.FindAll(x => x.StudType.IsHeaderLikeStud()).SelectMany(x => x.Beams).Where(x => x.IsValidObject))
            {
                var intersectFilter = new ElementIntersectsElementFilter(header);
                familyInstances
                    .Where(topSupportElement => intersectFilter.PassesFilter(topSupportElement))
                    .ForEachExt(x => header.DeleteElement());
            }
        }
    }

    /// <summary>
    /// Builds a one-box list around an unregistered beam so it can be passed as the obstacle list
    /// to the static deletion methods.
    /// </summary>
    private List<OrientedBoundingBoxFromElementsWithOpeningInfo> GetBox(FamilyInstance beam)
    {
        var orientedBoundingBoxFromElementsWithOpeningInfo = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameStartToEnd, _frameBottomToTop);
        orientedBoundingBoxFromElementsWithOpeningInfo.AddBeamsWithType(new List<FamilyInstance> { beam }, StudType.INVALID);
        return new List<OrientedBoundingBoxFromElementsWithOpeningInfo>() { orientedBoundingBoxFromElementsWithOpeningInfo };
    }


    /// <summary>
    /// Visits each unordered pair of boxes once (j starts after i) and skips pairs from the same
    /// opening. Only each box's first beam is used. When doing nothing but deleting is turned off,
    /// the method has no effect.
    /// </summary>
    private void MarkOutIntersectingElements(List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        bool includeIntersectionsOnEdge = true,
        bool deleteElement = true,
        bool markBoth = false
        )
    {
        if (deleteElement)
        {
            for (int i = 0; i < boxes.Count - 1; i++)
            {
                OrientedBoundingBoxFromElementsWithOpeningInfo currentBox = boxes[i];
                for (var j = i + 1; j < boxes.Count; j++)
                {
                    OrientedBoundingBoxFromElementsWithOpeningInfo possibleIntersectsCurrentBox = boxes[j];
                    if (currentBox.OpeningUid != possibleIntersectsCurrentBox.OpeningUid
                        && possibleIntersectsCurrentBox.IsIntersecting(currentBox.Beams[0], out var isOnEdge, includeIntersectionsOnEdge, false))
                    {
                        // Edge contact of box j with beam i removes beam i.
                        if (isOnEdge)
                        {
                            DocumentUtils.DeleteElement(currentBox.Beams[0]);
                        }
                        else
                        {
                            // For an interior overlap, the longer beam wins. Example: beam i of
                            // length 10 against beam j of length 8 leads to a reverse test of box
                            // i against beam j, and beam j is deleted if that contact is on an
                            // edge.
                            var currentBeamLocationCurveLine = currentBox.Beams[0].GetLocationCurveLineAsCopy();
                            var checkLocationCurveLine = possibleIntersectsCurrentBox.Beams[0].GetLocationCurveLineAsCopy();
                            if (currentBeamLocationCurveLine.Length > checkLocationCurveLine.Length)
                            {
                                currentBox.IsIntersecting(possibleIntersectsCurrentBox.Beams[0], out isOnEdge, includeIntersectionsOnEdge, false);
                                if (isOnEdge)
                                    DocumentUtils.DeleteElement(possibleIntersectsCurrentBox.Beams[0]);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares every box with every obstacle from another opening. The obstacle's beam is deleted
    /// when the contact is on an edge, deleting is enabled, and that beam is shorter than the
    /// current one.
    /// </summary>
    private void MarkOutIntersectingElements(List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes, 
        bool includeIntersectionsOnEdge = true,
        bool deleteElement = true)
    {
        try
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                OrientedBoundingBoxFromElementsWithOpeningInfo currentBox = boxes[i];
                for (var j = 0; j < checkAgainstBoxes.Count; j++)
                {
                    OrientedBoundingBoxFromElementsWithOpeningInfo possibleIntersectsCurrentBox = checkAgainstBoxes[j];
                    if (currentBox.OpeningUid != possibleIntersectsCurrentBox.OpeningUid
                        && possibleIntersectsCurrentBox.IsIntersecting(currentBox.Beams[0], out var isOnEdge, includeIntersectionsOnEdge, false))
                    {
                        var currentBeamLocationCurveLine = currentBox.Beams[0].GetLocationCurveLineAsCopy();
                        var checkBeam = possibleIntersectsCurrentBox.Beams[0];
                        var checkLocationCurveLine = checkBeam.GetLocationCurveLineAsCopy();
                        if (isOnEdge && deleteElement && checkLocationCurveLine.Length < currentBeamLocationCurveLine.Length)
                            checkBeam.DeleteElement();
                    }
                }
            }
        }
        catch
        {
        }

    }

    /// <summary>
    /// Same as DeleteOutIntersectingElements, limited to obstacles sharing the current box's
    /// opening uid.
    /// </summary>
    public static void DeleteOutIntersectingElementsInSameOpening(
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes,
        bool includeIntersectionsOnEdge = true)
    {
        DeleteOutIntersectingElements(boxes, checkAgainstBoxes, true, includeIntersectionsOnEdge);
    }

    /// <summary>
    /// Deletes the first beam of each box whose beam is hit by an obstacle box. With
    /// inverseChecking, it is also deleted when its own box hits the obstacle's beam. Boxes
    /// carrying the protection tag are never touched.
    /// </summary>
    public static void DeleteOutIntersectingElements(
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes,
        bool onlyFromSameOpening,
        bool includeIntersectionsOnEdge = true,
        bool inverseChecking = false)
    {
        try
        {
            for (var i = 0; i < boxes.Count; i++)
            {
                var currentBox = boxes[i];
                if (currentBox.Tag != "DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes")
                {
                    for (var j = 0; j < checkAgainstBoxes.Count; j++)
                    {
                        var possibleIntersectsCurrentBox = checkAgainstBoxes[j];
                        // With onlyFromSameOpening false, obstacles from every opening apply.
                        if (!onlyFromSameOpening ||
                            currentBox.OpeningUid == possibleIntersectsCurrentBox.OpeningUid)
                        {
                            if (possibleIntersectsCurrentBox.IsIntersecting(currentBox.Beams[0], out var _,
                                    includeIntersectionsOnEdge))
                            {
                                DocumentUtils.DeleteElement(currentBox.Beams[0]);
                            }
                            else if (inverseChecking && currentBox.IsIntersecting(possibleIntersectsCurrentBox.Beams[0], out var _, includeIntersectionsOnEdge))
                            {
                                DocumentUtils.DeleteElement(currentBox.Beams[0]);
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Finds this opening's box by uid and reports whether any other opening's box passes
    /// IsPassedBoxAbove. A null opening, a missing box or an exception gives false.
    /// </summary>
    internal bool IsAnyOpeningAbove(FrameOpening fOpening)
    {
        try
        {
            if (fOpening != null)
            {
                var currentBox = _openingBoxes.Find(x => x.OpeningUID == fOpening.OpeningInfo.OpeningUID);
                if (currentBox != null && _openingBoxes.Any(box => currentBox.IsPassedBoxAbove(box) && box.OpeningUID != fOpening.OpeningInfo.OpeningUID))
                {
                    return true;
                }
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// A null element is ignored, and the element's UniqueId is what gets stored.
    /// </summary>
    internal void AddElementToMarkOut(Element beam)
    {
        try
        {
            if (beam != null)
            {
                _additionalElementsIdsToMarkOut.Add(beam.UniqueId);
            }
        }
        catch
        {
        }
    }
}
