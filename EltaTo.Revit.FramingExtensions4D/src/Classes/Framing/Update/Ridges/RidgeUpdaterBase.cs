/*
 * Works out, for a ridge beam at a node of the wall frame's top or bottom profile, which end of a
 * location curve meets that node. It also finds the segment pair that forms a corner ridge,
 * rotates ridge beams from their adjoining profile segments, and tests whether a chosen end lies
 * on an opening cut. The constructor copies the manager's document, frame, host, level, vector set
 * and current layer width into protected fields that the methods read. Ends are reported as 0 for
 * a curve's start and 1 for its end. The node lookups, the corner search and the rotations catch
 * their own exceptions and fall back to 1, null or false.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

public partial class RidgeUpdaterBase
{
    #region Protected Fields

    protected readonly WallFramingManager _frameManager;
    protected readonly Document _doc;
    /// <summary>
    /// Read once at construction, so a later change to the frame's current layer width is not seen
    /// through this field.
    /// </summary>
    protected readonly double _currentLayerWidth;
    protected readonly FrameVectorBase _fv;
    protected readonly TotalFrame _frame;
    protected readonly Level _frameLevel;
    protected readonly FramingHost _frameHost;
    /// <summary>
    /// The list reference passed in is stored as is, so the caller and this class share the same
    /// list.
    /// </summary>
    protected readonly List<OrientedXYZBox> _openingBoxes;

    #endregion

    #region Constructors

    /// <summary>
    /// frameManager and its FrameHost and Frame are dereferenced here, so any of them being null
    /// throws before the object exists.
    /// </summary>
    public RidgeUpdaterBase(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
    {
        _frameManager = frameManager;
        _openingBoxes = openingBoxes;
        _doc = _frameManager.FrameHost.Document;
        _currentLayerWidth = frameManager.Frame.GetCurrentLayerWidth();
        _fv = frameManager.FrameHost.Fv;
        _frame = _frameManager.Frame;
        _frameLevel = _frameManager.FrameHostLevel;
        _frameHost = _frameManager.FrameHost;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// A new calculator with a zero second argument is built on each call, so nothing is cached
    /// between segments.
    /// </summary>
    protected Curve GetTopSegmentCurve(ProfileSegment topSegment1)
    {
        return
            new TopProfileInsertLineCalculator(
                    _frameManager, 0d)
                .GetTopInsertCurve(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);
    }

    protected static int GetPlateSubNumber(int mostTop)
    {
        return mostTop;
    }

    protected Curve GetBottomSegmentCurve(ProfileSegment topSegment1)
    {
        return
            new BottomProfileInsertLineCalculator(
                    _frameManager, 0d)
                .GetBottomSegmentInsertCurve2(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);
    }

    /// <summary>
    /// Returns 0 or 1 to name the end of lcTopSegment that touches the node, judged from the node's
    /// left and right top profile segments.
    /// </summary>
    public int GetNeededEndPontForProfileNode(TopProfileNode node, Curve lcTopSegment)
    {
        try
        {
            if (node != null)
            {
                var leftTopSegment = _frame.FindTopProfileSegment(node.LeftSegmentUID);
                var rightTopSegment = _frame.FindTopProfileSegment(node.RightSegmentUID);
                if (leftTopSegment != null && rightTopSegment != null)
                {
                    // With both neighbours found, the shared corner is taken from the closest pair
                    // of endpoints between them, and the left segment's endpoint of that pair is
                    // kept.
                    var p1 = leftTopSegment.ProfileCurve.GetStartPoint();
                    var p2 = leftTopSegment.ProfileCurve.GetEndPoint();
                    var p3 = rightTopSegment.ProfileCurve.GetStartPoint();
                    var p4 = rightTopSegment.ProfileCurve.GetEndPoint();
                    var d1 = p1.DistanceTo(p3);
                    var d2 = p1.DistanceTo(p4);
                    var d3 = p2.DistanceTo(p3);
                    var d4 = p2.DistanceTo(p4);
                    var min = new List<double> { d1, d2, d3, d4 }.Min();
                    XYZ? commonPoint = null;
                    // Later checks win on ties, so if p2 is as close to the right segment as p1,
                    // the corner becomes p2.
                    if (d1.IsDoublesEqual(min)) commonPoint = p1;
                    if (d2.IsDoublesEqual(min)) commonPoint = p1;
                    if (d3.IsDoublesEqual(min)) commonPoint = p2;
                    if (d4.IsDoublesEqual(min)) commonPoint = p2;
                    var p = CurveUtils.GetEndPoint(lcTopSegment, 0);
                    var p2LctTopSegment = CurveUtils.GetEndPoint(lcTopSegment, 1);
                    // Example: left (0,0)-(5,0) and right (5,0)-(10,3) give d3 = 0 and corner
                    // (5,0); for lcTopSegment from (5,-2) to (5,8) the distances are 2 and 8, so
                    // the result is 0.
                    if (commonPoint.DistanceTo(p) < commonPoint.DistanceTo(p2LctTopSegment))
                    {
                        return 0;
                    }

                    // Equal distances also return 1.
                    return 1;
                }
                else
                {
                    try
                    {

                        // Only one neighbour was found, so it alone decides the end.
                        var tp = (leftTopSegment ?? rightTopSegment);
                        if (tp != null)
                        {
                            var segmentVector = tp.ProfileCurve.GetVector();
                            var bottomToTop = _fv.BottomToTop;
                            // A neighbour parallel to BottomToTop in either direction counts as
                            // vertical.
                            var isPartOfLcTopPl = segmentVector.IsVectorsEqualAnySide(bottomToTop);
                            if (isPartOfLcTopPl)
                            {
                                // End 1 is tested before end 0, so if both ends of lcTopSegment
                                // coincide with the segment's ends the answer is 1.
                                if (lcTopSegment.GetEndPoint(1)
                                        .IsTwoPointsEqual(tp.ProfileCurve.GetStartPoint()) ||
                                    lcTopSegment.GetEndPoint(1).IsTwoPointsEqual(tp.ProfileCurve.GetEndPoint()))
                                {
                                    return 1;
                                }
                                else if (lcTopSegment.GetEndPoint(0)
                                             .IsTwoPointsEqual(tp.ProfileCurve.GetStartPoint()) ||
                                         lcTopSegment.GetEndPoint(0).IsTwoPointsEqual(tp.ProfileCurve.GetEndPoint()))
                                {
                                    return 0;
                                }
                                else
                                {
                                    // No endpoint coincides, so the lcTopSegment end nearer to the
                                    // segment's curve is chosen; equal distances give 0.
                                    if (tp.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(1)) <
                                        tp.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(0)))
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        return 0;
                                    }
                                }

                            }
                            else
                            {
                                // For an inside frame the neighbour's ends are projected onto the
                                // parent host's location curve. If its start lands on either host
                                // end at the same height the answer is 1; if its end does, the
                                // answer is 0.
                                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.INSIDE_FRAME)
                                {
                                    var p11 = tp.ProfileCurve.GetStartPoint();
                                    var p22 = tp.ProfileCurve.GetEndPoint();
                                    var hostLc = _frame.CommonWallFrameInfo.GetFrameHost(_doc).ParentHost
                                        .GetLocationCurveCurve();
                                    var pp1 = CurveUtils.GetEndPoint(hostLc, 0);
                                    var pp2 = CurveUtils.GetEndPoint(hostLc, 1);
                                    var p11P = hostLc.GetPointProjected(p11);
                                    var p22P = hostLc.GetPointProjected(p22);
                                    if (p11P.IsAlmostEqualTo(pp1
                                            .GetXYZWithZ(p11P.Z)))
                                    {
                                        return 1;
                                    }
                                    else if (p11P.IsAlmostEqualTo(pp2
                                                 .GetXYZWithZ(p11P.Z)))
                                    {
                                        return 1;
                                    }
                                    else if (p22P.IsAlmostEqualTo(pp1
                                                 .GetXYZWithZ(p22P.Z)))
                                    {
                                        return 0;
                                    }
                                    else if (p22P.IsAlmostEqualTo(pp2
                                                 .GetXYZWithZ(p22P.Z)))
                                    {
                                        return 0;
                                    }
                                    else
                                    {
                                        // When no projected end meets a host end, a right-side
                                        // segment gives 0 and any other gives 1.
                                        if (tp is RightTopProfileSegment)
                                        {
                                            return 0;
                                        }
                                        
                                        return 1;
                                    }
                                }
                                else
                                {
                                    if (tp is RightTopProfileSegment)
                                    {
                                        return 0;
                                    }

                                    return 1;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }

        // Reached for a null node, when neither neighbour is found, or after any exception.
        return 1;
    }

    /// <summary>
    /// Bottom-profile counterpart of the method above, with the same corner and vertical-neighbour
    /// rules. It has no inside-frame projection, so a single non-vertical neighbour is decided by
    /// its side alone: a right segment gives 0, any other gives 1.
    /// </summary>
    public int GetNeededEndPontForProfileNode(BottomProfileNode node, Curve lcTopSegment)
    {
        try
        {
            if (node != null)
            {
                var leftBottomSegment = _frame.FindBottomProfileSegment(node.LeftSegmentUID);
                var rightBottomSegment = _frame.FindBottomProfileSegment(node.RightSegmentUID);
                if (leftBottomSegment != null && rightBottomSegment != null)
                {
                    var p1 = leftBottomSegment.ProfileCurve.GetStartPoint();
                    var p2 = leftBottomSegment.ProfileCurve.GetEndPoint();
                    var p3 = rightBottomSegment.ProfileCurve.GetStartPoint();
                    var p4 = rightBottomSegment.ProfileCurve.GetEndPoint();
                    var d1 = p1.DistanceTo(p3);
                    var d2 = p1.DistanceTo(p4);
                    var d3 = p2.DistanceTo(p3);
                    var d4 = p2.DistanceTo(p4);
                    var min = new List<double> { d1, d2, d3, d4 }.Min();
                    XYZ? commonPoint = null;
                    if (d1.IsDoublesEqual(min)) commonPoint = p1;
                    if (d2.IsDoublesEqual(min)) commonPoint = p1;
                    if (d3.IsDoublesEqual(min)) commonPoint = p2;
                    if (d4.IsDoublesEqual(min)) commonPoint = p2;
                    var p = CurveUtils.GetEndPoint(lcTopSegment, 0);
                    var p2LctTopSegment = CurveUtils.GetEndPoint(lcTopSegment, 1);
                    if (commonPoint.DistanceTo(p) < commonPoint.DistanceTo(p2LctTopSegment))
                    {
                        return 0;
                    }

                    return 1;
                }
                else
                {
                    try
                    {
                        var tp = (leftBottomSegment ?? rightBottomSegment);
                        if (tp != null)
                        {
                            var segmentVector = tp.ProfileCurve.GetVector();
                            var bottomToTop = _fv.BottomToTop;
                            var isPartOfLcTopPl = segmentVector.IsVectorsEqualAnySide(bottomToTop);
                            if (isPartOfLcTopPl)
                            {
                                if (lcTopSegment.GetEndPoint(1)
                                        .IsTwoPointsEqual(tp.ProfileCurve.GetStartPoint()) ||
                                    lcTopSegment.GetEndPoint(1).IsTwoPointsEqual(tp.ProfileCurve.GetEndPoint()))
                                {
                                    return 1;
                                }
                                else if (lcTopSegment.GetEndPoint(0)
                                             .IsTwoPointsEqual(tp.ProfileCurve.GetStartPoint()) ||
                                         lcTopSegment.GetEndPoint(0).IsTwoPointsEqual(tp.ProfileCurve.GetEndPoint()))
                                {
                                    return 0;
                                }
                                else
                                {
                                    if (tp.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(1)) <
                                        tp.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(0)))
                                    {
                                        return 1;
                                    }
                                    else
                                    {
                                        return 0;
                                    }
                                }
                            }
                            else
                            {
                                if (tp is BottomRightProfileSegment)
                                {
                                    return 0;
                                }
                                
                                return 1;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }

        return 1;
    }

    /// <summary>
    /// Pairs the non-vertical one of the two segments with the plate segment two places away from
    /// it in the frame's list, ordered by which lies higher along vectorToHigherSide. Returns null
    /// when no such segment exists or anything throws.
    /// </summary>
    public CornerRidgeHelper? Get(ProfileSegment leftSegment,
        ProfileSegment rightSegment, ProfileNode profileNode,
        XYZ vectorToHigherSide, FrameVectorBase fv)
    {
        //profile node must be connecting at least one non vertical segment
        CornerRidgeHelper? result = null;
        try
        {
            var nonVerticalSegmentInCornerRidge = leftSegment;
            // Left is used unless its pitch is 90 or 270 degrees; in that case right is used.
            if (nonVerticalSegmentInCornerRidge.Pitch.Is90Or270Angle())
            {
                nonVerticalSegmentInCornerRidge = rightSegment;
            }

            var nonVerticalSegmentIsLeftSegment = true;
            ProfileSegment? nextSegment = null;
            // The forward search runs when the chosen segment is the node's left one, or when the
            // node has no left UID and the chosen segment is rightSegment. The flag is set to
            // false only here; it stays true for the backward search and when neither branch
            // matches.
            if (nonVerticalSegmentInCornerRidge.UID == profileNode.LeftSegmentUID ||
                profileNode.LeftSegmentUID == null &&
                nonVerticalSegmentInCornerRidge.UID == rightSegment.UID)
            {
                ///non vertical segment is left of the corner ridge
                ///also special cases
                ///cases when the left segment is null for some reason, for example cutted by opening
                nonVerticalSegmentIsLeftSegment = false;
                // Top plate segments are searched by default, and bottom nodes switch to the
                // bottom list.
                var tps = _frame.GetTopPlateSegments();
                if (profileNode is BottomProfileNode)
                {
                    tps = _frame.GetBottomPlateSegments(true);
                }

                var index = tps.FindIndex(x => x.UID == nonVerticalSegmentInCornerRidge.UID);
                try
                {
                    // Index plus two skips the segment between; a missing UID or an out-of-range
                    // index leaves nextSegment null.
                    nextSegment = index >= 0 ? tps[index + 2] : null;
                }
                catch
                {

                }
            }
            else if (nonVerticalSegmentInCornerRidge.UID == profileNode.RightSegmentUID ||
                     profileNode.RightSegmentUID == null &&
                     nonVerticalSegmentInCornerRidge.UID == leftSegment.UID)
            {
                ///cases when the right segment is null for some reason, for example cutted by opening
                var tps = _frame.GetTopPlateSegments();
                if (profileNode is BottomProfileNode)
                {
                    tps = _frame.GetBottomPlateSegments(true);
                }

                var index = tps.FindIndex(x => x.UID == nonVerticalSegmentInCornerRidge.UID);
                try
                {
                    // Two places back. A missing UID gives index -1 and so -3, and that or any
                    // other out-of-range index throws and is caught, leaving nextSegment null.
                    nextSegment = tps[index - 2];
                }
                catch
                {
                }

            }

            // If neither branch matched or no segment was found, result stays null.
            if (nextSegment != null)
            {
                // The comparer orders points along vectorToHigherSide, and the segment whose
                // compared point ranks greater is passed first to the helper.
                var highestSegment = new XYZ_ByDirectionComparer(vectorToHigherSide);
                if (nonVerticalSegmentIsLeftSegment)
                {
                    // With the flag true the next segment lies before the chosen one, so its end
                    // is compared with the chosen segment's start. LeftToRight is passed when the
                    // next segment is higher, and its negation otherwise.
                    if (highestSegment.IsGreater(
                            nextSegment.ProfileCurve.GetEndPoint(),
                            nonVerticalSegmentInCornerRidge.ProfileCurve.GetStartPoint()))
                    {
                        result = new CornerRidgeHelper(nextSegment,
                            nonVerticalSegmentInCornerRidge, fv.LeftToRight);
                    }
                    else
                    {
                        result = new CornerRidgeHelper(nonVerticalSegmentInCornerRidge,
                            nextSegment, fv.LeftToRight.Negate());
                    }
                }
                else
                {
                    // With the flag false the next segment follows, so its start is compared with
                    // the chosen segment's end, and the direction choice is mirrored.
                    if (highestSegment.IsGreater(
                            nextSegment.ProfileCurve.GetStartPoint(),
                            nonVerticalSegmentInCornerRidge.ProfileCurve.GetEndPoint()))
                    {
                        result = new CornerRidgeHelper(nextSegment,
                            nonVerticalSegmentInCornerRidge, fv.LeftToRight.Negate());
                    }
                    else
                    {
                        result = new CornerRidgeHelper(nonVerticalSegmentInCornerRidge,
                            nextSegment, fv.LeftToRight);
                    }
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Bottom nodes take the bottom path and every other node takes the top path. A null node, or
    /// one that is not a top node, becomes null after the cast, and the top path then returns false
    /// from its catch.
    /// </summary>
    protected bool RotateRidge(ProfileNode profileNode, FamilyInstance beam)
    {
        if (profileNode is BottomProfileNode)
        {
            return RotateBottomRidge(profileNode as BottomProfileNode, beam);
        }

        return RotateTopRidge(profileNode as TopProfileNode, beam);
    }

    private bool RotateBottomRidge(BottomProfileNode profileNode, FamilyInstance beam)
    {
        var result = false;
        try
        {
            // The bottom path passes rotateBySlope as true and the top path passes false; the
            // joins flag comes from the frame's bottom setting.
            var rotateBySlope = true;
            var rotateWithJoins = _frame.IsBottomRotateBySlope();
            var leftSegmentUid = profileNode.LeftSegmentUID;
            var rightSegmentUid = profileNode.RightSegmentUID;
            // The right side is filled first, so when both UIDs are blank the left search starts
            // from whatever the right search returned.
            if (string.IsNullOrWhiteSpace(rightSegmentUid))
            {
                rightSegmentUid = _frame.SearchNextBottomProfileSegment(leftSegmentUid);
            }

            if (string.IsNullOrWhiteSpace(leftSegmentUid))
            {
                leftSegmentUid = _frame.SearchNextBottomProfileSegment(rightSegmentUid);
            }

            var left = _frame.FindBottomProfileSegment(leftSegmentUid);
            var right = _frame.FindBottomProfileSegment(rightSegmentUid);
            // The rotator's answer is returned as is; any exception on the way leaves the result
            // false.
            result = BeamRotator.RotateIfRidgeIsPartOfProfile(rotateWithJoins,
                left,
                _frame.CommonWallFrameInfo.FrameV,
                rotateBySlope, right, beam,
                _frame.GetCreateBeamData());
        }
        catch
        {
        }

        return result;
    }

    private bool RotateTopRidge(TopProfileNode? profileNode, FamilyInstance beam)
    {
        var result = false;
        try
        {
            // Same lookup as the bottom path, but against top profile segments, with rotateBySlope
            // false and the frame's top joins setting.
            var rotateBySlope = false;
            var rotateWithJoins = _frame.IsTopRotateBySlope();
            var leftSegmentUid = profileNode.LeftSegmentUID;
            var rightSegmentUid = profileNode.RightSegmentUID;
            if (string.IsNullOrWhiteSpace(rightSegmentUid))
            {
                rightSegmentUid = _frame.SearchNextTopProfileSegment(leftSegmentUid);
            }

            if (string.IsNullOrWhiteSpace(leftSegmentUid))
            {
                leftSegmentUid = _frame.SearchNextTopProfileSegment(rightSegmentUid);
            }

            var left = _frame.FindTopProfileSegment(leftSegmentUid);
            var right = _frame.FindTopProfileSegment(rightSegmentUid);
            result = BeamRotator.RotateIfRidgeIsPartOfProfile(rotateWithJoins,
                left,
                _frame.CommonWallFrameInfo.FrameV,
                rotateBySlope, right, beam,
                _frame.GetCreateBeamData());
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Check whether the index to ProfileSegment attribute is placed on segment end or not
    /// ReSharper disable once UnusedMember.Global
    /// </summary>
    /// <param name="neededEndPoint"> 0  start, 1 end </param>
    protected static bool IsRidgeOnCutByOpeningProfileEnds(int neededEndPoint, ProfileSegment leftSegment, ProfileSegment? rightSegment)
    {
        // For end 0 the left segment's start and the right segment's end are checked; for end 1 it
        // is the left end and the right start, since the two neighbours meet at opposite ends. A
        // null rightSegment only turns off its two checks.
        if (neededEndPoint == 0 && leftSegment.StartIsCuttedByOpening ||
            neededEndPoint == 1 && leftSegment.EndIsCuttedByOpening ||
            (neededEndPoint + 1) % 2 == 0 && rightSegment != null && rightSegment.StartIsCuttedByOpening ||
            (neededEndPoint + 1) % 2 == 1 && rightSegment != null && rightSegment.EndIsCuttedByOpening)
            return true;

        return false;
    }
    /// <summary>
    /// Single-segment form: true only when the requested end of connectingSegment was cut by an
    /// opening.
    /// </summary>
    protected static bool IsRidgeOnCutByOpeningProfileEnds(ProfileSegment connectingSegment, int neededEndPoint)
    {
        if (neededEndPoint == 0 && connectingSegment.StartIsCuttedByOpening ||
            neededEndPoint == 1 && connectingSegment.EndIsCuttedByOpening)
            return true;

        return false;
    }
    #endregion

}
