/*
 * Creates, updates or removes the vertical ridge studs that stand under the peaks of a wall
 * frame's top profile and above the valleys of its bottom profile, and computes the vertical ridge
 * lines they follow. AutoCreateRidgeStuds builds or refreshes a Ridge line for the top profile
 * nodes, then for the bottom nodes. For each node it casts a vertical line through a plate end
 * point, intersects that line with the wall outline, and finally flags the highest top and lowest
 * bottom ridges. CreateUpdateTopRidgeStuds and CreateUpdateBottomRidgeStuds then take one node's
 * Ridge and pick an outcome. They hand it to a block, non-stepped or cripple updater, place a
 * single stud beam themselves, or remove the ridge's beams. Existing beams are found by index in
 * the ridge's FramingBeamsMngr, and new ones are stored back at the same index. Most steps swallow
 * exceptions, so a failure silently ends the current call instead of propagating.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;
using EltaTo.Utilities.Comparers;
using EltaTo.Utilities.NumericalUtils;
using EltaTo.Utilities.GenericUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// Works through the frame, document, host and frame manager it receives from RidgeUpdaterBase
/// (members such as _frame, _doc, _frameHost and _frameManager), and keeps its own stud symbol and
/// opening boxes. The two public static point helpers and SetHighestRidges need no instance and
/// take the frame or frame manager as arguments.
/// </summary>
public class RidgeStudUpdater : RidgeUpdaterBase
{
    public static int NumberOfRidges = 2;
    /// <summary>
    /// Initialised to true and read only in CreateUpdateRidge, where it lets a new beam be created
    /// when no existing beam was found at the current index.
    /// </summary>
    private readonly bool createNewIfMissing = true;
    /// <summary>
    /// Ridge studs reuse the frame's vertical stud type; its B dimension is the step used by
    /// GetTopRidgeInsertLine to place several studs side by side.
    /// </summary>
    private readonly FamilySymbol _ridgeSymbol;
    /// <summary>
    /// Boxes around wall openings; an insert curve that crosses any of them turns a plain ridge
    /// into a cripple or corner cripple case.
    /// </summary>
    private readonly List<OrientedXYZBox> _openingBoxes;
    /// <summary>
    /// Passed on to the block and corner cripple updaters and told when a corner cripple stud finds
    /// no opening below or above it; every use goes through ?. so a null manager is tolerated.
    /// </summary>
    private DeleteRidgeReconnectPlates _deletedRidgeManager;

    public RidgeStudUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
        DeleteRidgeReconnectPlates deletedRidgeManager) : base(frameManager, openingBoxes)
    {
        _deletedRidgeManager = deletedRidgeManager;
        // Taken from the frame manager at construction, so a change of the stud type afterwards is
        // not seen by this instance.
        _ridgeSymbol = _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
        // Kept here as well as passed to the base constructor, because the intersection checks in
        // this class read this field.
        _openingBoxes = openingBoxes;
    }

    /// <summary>
    /// Reads the ridge's profile curve and the two top plate segments that meet at the node,
    /// chooses how many studs the node needs and which updater owns them, then creates, moves or
    /// removes the matching beams. A null ridge does nothing; a deleted node with a profile curve
    /// has all its beams removed.
    /// </summary>
    public void CreateUpdateTopRidgeStuds(Ridge ridge, TopProfileNode profileNode)
    {
        try
        {
            // Starts at -1 because it is pre-incremented before every beam lookup, so the first
            // pass reads FramingBeams[0] and passes 0 on as the storage index for a new beam.
            var ridgeIdx = -1;

            if (ridge != null)
            {
                // Both this branch and the deleted-node branch below need a profile curve; a ridge
                // without one is left untouched.
                if (ridge.ProfileCurve != null && !profileNode.Deleted)
                {
                    ProfileSegment topSegment1;
                    XYZ direction;
                    // A left node measures along the start-to-end direction and prefers its left
                    // segment. When that segment is missing or vertical (pitch π/2 or 3π/2), the
                    // right segment is used instead, if it exists.
                    if (profileNode is TopLeftProfileNode)
                    {
                        direction = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                        topSegment1 = _frame.FindTopProfileSegment(profileNode.LeftSegmentUID);
                        if (topSegment1 == null
                            || DoubleUtilities.IsDoublesEqual(Math.PI / 2, topSegment1.Pitch)
                            || DoubleUtilities.IsDoublesEqual(3 * Math.PI / 2, topSegment1.Pitch))
                        {
                            var seg = _frame.FindTopProfileSegment(profileNode.RightSegmentUID);
                            if (seg != null)
                            {
                                topSegment1 = seg;
                            }
                        }
                    }
                    else
                    {
                        // Mirror of the left case: measure along end-to-start, prefer the right
                        // segment, and fall back to the left one when the right is missing or
                        // vertical.
                        direction = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                        topSegment1 = _frame.FindTopProfileSegment(profileNode.RightSegmentUID);
                        if (topSegment1 == null
                            || DoubleUtilities.IsDoublesEqual(Math.PI / 2, topSegment1.Pitch)
                            || DoubleUtilities.IsDoublesEqual(3 * Math.PI / 2, topSegment1.Pitch))
                        {
                            var seg = _frame.FindTopProfileSegment(profileNode.LeftSegmentUID);
                            if (seg != null)
                            {
                                topSegment1 = seg;
                            }
                        }
                    }

                    // With isCornerRidge false the helper skips its beam search and returns the
                    // segment it was given. The result only replaces topSegment1 when it is not
                    // null.
                    var segmentForParameterValuesFix =
                        GetSegmentForParameterValues(profileNode, topSegment1, false);

                    if (segmentForParameterValuesFix != null)
                    {
                        topSegment1 = segmentForParameterValuesFix;
                    }

                    // The segment across the node from topSegment1; otherIsOnLeft is false only
                    // when topSegment1 is the node's left segment.
                    var otherSegment = GetOtherTopSegment(_frame, profileNode, topSegment1, out var otherIsOnLeft);
                    // orientation comes out as 0 or 1. It is flipped with (orientation + 1) % 2
                    // whenever the two segments are swapped or the curve is rebuilt from the other
                    // side.
                    var insertCurve = GetInsertCurve(ridge, profileNode, topSegment1, direction, out var orientation);
                    // Count for a plain ridge that crosses no opening; it is replaced below from
                    // the ridge settings in the cripple and corner cases.
                    var counter = 2;


                    var isCornerCripple = false;
                    // A node is a corner ridge when it explicitly needs a vertical stud or when
                    // either neighbouring segment is vertical. A null otherSegment makes this
                    // expression fail, and the outer catch then ends the method.
                    var isCornerRidge = profileNode.NeedsVerticalStud
                                        || DoubleUtilities.Is90Or270Angle(topSegment1.Pitch)
                                        || DoubleUtilities.Is90Or270Angle(otherSegment.Pitch);
                    // The negated name is kept because the branches below read it in both senses:
                    // crossing an opening selects cripple counts, not crossing allows the plain
                    // and block paths.
                    var insertCurveIsNotIntersectingBoxes = !insertCurve.IsLineIntersectingBoxes(_openingBoxes);
                    // The corner cripple count overrides the top cripple count when the node is
                    // also a corner ridge. Example: crossing an opening at a node beside a
                    // vertical segment gives TopCornerCrippleRidgeCount.
                    if (!insertCurveIsNotIntersectingBoxes)
                    {
                        counter = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCrippleRidgeCount;
                        isCornerCripple = isCornerRidge;
                        if (isCornerCripple)
                        {
                            counter = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCornerCrippleRidgeCount;
                        }
                    }
                    else if (isCornerRidge)
                    {
                        counter = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCornerRidgeCount;
                    }

                    // Decided from the count before the corner check below, so the swap that
                    // follows can still happen for a corner ridge.
                    var placeOnTwoSegments = counter > 1;
                    var segment1 = topSegment1;
                    var segment2 = otherSegment;
                    // After the swap segment1 is always the left one and segment2 the right one.
                    // The orientation flips with it, for example 0 becomes 1, so the insert curve
                    // side stays consistent.
                    if (otherIsOnLeft && placeOnTwoSegments)
                    {
                        SwapUtills.Swap(ref segment1, ref segment2);
                        orientation = (orientation + 1) % 2;
                    }

                    // Corner ridges keep every stud on one segment, so the per-stud segment
                    // switching in the loop is skipped for them.
                    if (isCornerRidge)
                    {
                        placeOnTwoSegments = false;
                    }

                    // The as cast yields null when the chosen segment is not a TopProfileSegment,
                    // and the null value then travels on to CreateUpdateRidge.
                    ProfileSegment segmentForParameterValues = FixSegmentForParameterValuesWhenCornerRidge(isCornerRidge,
                        topSegment1, otherSegment, segmentForParameterValuesFix) as TopProfileSegment;
                    // Computed from the swapped order; when true, the loop removes the ridge's
                    // beams instead of placing a stud.
                    var ridgeIsOverOpening = IsRidgeOnCutByOpeningProfileEnds(orientation, segment1, segment2);

                    // Left null here, so GetTopRidgeInsertLine uses its alternating left/right
                    // offsets instead of a fixed push direction.
                    XYZ fixWhenCurveIntersectsBlocks = null;

                    // A corner ridge that crosses no opening is handed entirely to
                    // RidgeBlockUpdater with the stepped top plate ridge settings. The early
                    // return also skips the gap update at the end.
                    if (isCornerRidge && !isCornerCripple)
                    {
                        new RidgeBlockUpdater(_frameManager, _openingBoxes, _deletedRidgeManager).CreateUpdate(
                            ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge,
                            Get(
                                segment1,
                                segment2
                                , profileNode, _fv.BottomToTop,
                                _fv));
                        return;
                    }

                    // A plain ridge clear of openings goes to the non-stepped updater. Then a
                    // plate gap is sized for it; counter is still the initial 2 here, because
                    // neither cripple nor corner count was applied.
                    if (!isCornerRidge && insertCurveIsNotIntersectingBoxes)
                    {
                        new NonSteepedRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager),
                                _frame.DefaultFrameInfo.RidgeSettings.SimpleTopPlateRidge)
                            .CreateUpdate(ridge, profileNode);

                        new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(
                            new RidgeGapInfo
                            {
                                CountOfRidgeBeams = counter,
                                SegmentOnRight = segment2,
                                SegmentOnLeft = segment1,
                                Ridge = ridge,
                                RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SimpleTopPlateRidge
                            });

                        return;
                    }

                    // Only ridges whose insert curve crosses an opening get here, since the block
                    // and plain cases returned above. From this point a single stud is placed: the
                    // loop runs once with i = 0.
                    counter = 1;
                    for (var i = 0; i < counter; i++)
                    {
                        // Alternates studs between sides. With counter 1 and i 0 the stud goes
                        // left. With 2: i 0 left, i 1 right. With 3: i 0 and 1 left, i 2 right.
                        var moveToLeft = (NumberUtils.IsEven(counter)
                                          && NumberUtils.IsEven(i))
                                         || (NumberUtils.IsOdd(counter)
                                             && (NumberUtils.IsOdd(i)
                                                 || i == 0));
                        var moveToRight = !moveToLeft;
                        // A stud pushed to the right on a two-segment ridge gets an insert curve
                        // rebuilt on segment2, in the opposite direction and with the opposite
                        // orientation. Its parameter segment comes from the same side.
                        if (placeOnTwoSegments)
                        {
                            if (moveToRight)
                            {
                                insertCurve = GetInsertCurve(ridge, profileNode, segment2, direction.Negate(),
                                    out var _, (orientation + 1) % 2);
                                segmentForParameterValues =
                                    GetSegmentForParameterValues(profileNode, segment2, isCornerRidge);
                            }
                            else
                            {
                                segmentForParameterValues =
                                    GetSegmentForParameterValues(profileNode, segment1, isCornerRidge);
                            }
                        }

                        // With counter 1 the line comes back unchanged; larger counts shift it
                        // sideways by multiples of the stud's B dimension.
                        var insertCurveCurrentRidge =
                            GetTopRidgeInsertLine(insertCurve, counter, i, fixWhenCurveIntersectsBlocks);

                        // Shifted studs have their line trimmed against the plate segment on the
                        // side they were pushed to, so they do not run past that plate.
                        if (counter > 1)
                        {
                            if (moveToRight)
                            {
                                insertCurveCurrentRidge = FixTopRidgeCurveWhenPushedToSide(insertCurveCurrentRidge,
                                    GetTopSegmentCurve(segment2), profileNode.Ridge);
                            }
                            else
                            {
                                insertCurveCurrentRidge = FixTopRidgeCurveWhenPushedToSide(insertCurveCurrentRidge,
                                    GetTopSegmentCurve(segment1), profileNode.Ridge);
                            }
                        }

                        // Stays null when the manager holds no beam at this index or the element
                        // cannot be resolved; the swallowed exception then leads CreateUpdateRidge
                        // to create a new beam.
                        FamilyInstance beam = null;
                        try
                        {
                            beam =
                                ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[++ridgeIdx].GetBeam(_doc) as
                                    FamilyInstance;
                        }
                        catch
                        {
                            // ignored
                        }

                        // Locked beams are neither moved nor removed. A ridge over an opening at
                        // the profile ends skips stud placement and has its beams removed in the
                        // else branch.
                        if (!ridgeIsOverOpening && !BeamCreator.IsBeamLocked(beam))
                        {
                            // With one stud and i 0 the result equals the Rotate180 setting: the
                            // index maps to 1, which is odd, and the two negations cancel for a
                            // stud moved left.
                            var rotate180 = GetRotate180(placeOnTwoSegments, counter, i, moveToLeft);


                            // The per-stud line is checked again, because the sideways shift and
                            // trimming can move it clear of, or into, an opening box.
                            if (!insertCurveCurrentRidge.IsLineIntersectingBoxes(_openingBoxes))
                            {
                                CreateUpdateRidge(ridge, profileNode, beam, insertCurveCurrentRidge,
                                    segmentForParameterValues, null, true, true, ridgeIdx, rotate180,
                                    GetRidgeSide(moveToLeft, counter, i));
                            }
                            else if (_frame.DefaultFrameInfo.RidgeSettings.IsTopCrippleOrCornerCripple())
                            {
                                // Casts from the upper end of the stud line downward, against
                                // BottomToTop, to find an opening header or element. pnt stays
                                // null when the overlay manager or its intersector is null.
                                var pnt = OpeningUpdater.OverlayManagerSingelton
                                    ?.Intersector
                                    ?.IntersectWithElementOrOpeningEdgeHeader(
                                        insertCurveCurrentRidge.GetEndPoint(1),
                                        _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate(),
                                        string.Empty, StudType.RidgeStud, _frame.CommonWallFrameInfo.FrameV.Normal,
                                        false);
                                if (pnt != null)
                                {
                                    // A hit starts a cripple stud from the found point: the corner
                                    // variant takes the stepped top plate settings and the
                                    // deleted-ridge manager, the plain one takes the cripple top
                                    // plate settings.
                                    if (isCornerCripple)
                                    {
                                        new CornerCrippleRidgeUpdaterCustom(_frameManager, _openingBoxes, pnt,
                                                _deletedRidgeManager)
                                            .CreateUpdate(ridge,
                                                profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge,
                                                Get(
                                                    segment1,
                                                    segment2, profileNode, _fv.BottomToTop, _fv));
                                    }
                                    else
                                    {
                                        new TopCrippleRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager),
                                                pnt, _frame.DefaultFrameInfo.RidgeSettings.CrippleTopPlateRidge)
                                            .CreateUpdate(
                                                ridge, profileNode);
                                    }
                                }
                                else
                                {
                                    // With no hit only a corner cripple reports anything. It
                                    // passes the full insert curve, not the shifted stud line, and
                                    // any exception from that report is ignored.
                                    if (isCornerCripple)
                                    {
                                        try
                                        {
                                            _deletedRidgeManager?.CornerCrippleRidgeMissesOpeningBottom(
                                                insertCurve,
                                                Get(
                                                    segment1,
                                                    segment2,
                                                    profileNode, _fv.BottomToTop, _fv),
                                                _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge.Block,
                                                _frame.GetCurrentLayerWidth());
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // When cripple ridges are disabled in the settings, a stud line
                                // crossing an opening leaves no beams on the ridge's profile
                                // curve.
                                ridge.ProfileCurve.RemoveAllBeams(_doc);
                            }
                        }
                        else if (ridgeIsOverOpening)
                        {
                            // Reached when the ridge sits where an opening cuts the profile ends,
                            // whether or not the beam is locked.
                            ridge.RemoveAllBeams(_doc);
                        }
                    }

                    // Cripple ridges that are neither corners nor handled by the early returns get
                    // a plate gap sized for the placed stud. CountOfRidgeBeams is 1 after the
                    // reset above.
                    if (!isCornerCripple && !isCornerRidge)
                    {
                        new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(
                            new RidgeGapInfo
                            {
                                CountOfRidgeBeams = counter,
                                SegmentOnRight = segment2,
                                SegmentOnLeft = segment1,
                                Ridge = ridge,
                                RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.CrippleTopPlateRidge
                            });
                    }
                }
                else if (ridge.ProfileCurve != null && profileNode.Deleted)
                {
                    // A deleted node keeps its Ridge object but loses all beams on it.
                    ridge.RemoveAllBeams(_doc);
                }
            }
        }
        catch
        {
        }
    }


    /// <summary>
    ///     Метод выдает другой верхний сегмент - логичный для профильного узла
    /// </summary>
    private static ProfileSegment GetOtherTopSegment(TotalFrame frame, TopProfileNode profileNode,
        ProfileSegment topSegment1, out bool otherIsOnLeft)
    {
        // otherIsOnLeft stays true when topSegment1 is the node's right segment. When topSegment1
        // matches neither node segment, the result is null with otherIsOnLeft true.
        ProfileSegment segment = null;
        otherIsOnLeft = true;
        if (topSegment1.UID == profileNode.LeftSegmentUID)
        {
            otherIsOnLeft = false;
            // When the node has no recorded right segment, the next segment in the top plate list
            // is taken; an index past the end is swallowed and leaves null.
            segment = frame.FindTopProfileSegment(profileNode.RightSegmentUID);
            if (segment == null)
            {
                var segments = frame.GetTopPlateSegments();
                var currentSegmentIdx = segments.FindIndex(x => x.UID == topSegment1.UID);
                try
                {
                    segment = segments[currentSegmentIdx + 1];
                }
                catch
                {
                }
            }
        }
        else if (topSegment1.UID == profileNode.RightSegmentUID)
        {
            // Mirror case: the node's left segment, or else the previous segment in the top plate
            // list; an index before the start is swallowed and leaves null.
            segment = frame.FindTopProfileSegment(profileNode.LeftSegmentUID);
            if (segment == null)
            {
                var segments = frame.GetTopPlateSegments();
                var currentSegmentIdx = segments.FindIndex(x => x.UID == topSegment1.UID);
                try
                {
                    segment = segments[currentSegmentIdx - 1];
                }
                catch
                {
                }
            }
        }

        return segment;
    }

    /// <summary>
    ///     Метод исправляет сегмент для нахождения параметров балок для случая когда сегмент и, его пара определяется
    ///     сегментом под прямым углом относительно них.
    /// </summary>
    private static ProfileSegment FixSegmentForParameterValuesWhenCornerRidge(bool isCornerRidge,
        ProfileSegment topSegment1, ProfileSegment otherSegment, ProfileSegment segmentForParameterValues)
    {
        // Corner case: parameters come from whichever segment is not vertical. If both are
        // vertical the second check runs last and topSegment1 wins.
        if (isCornerRidge)
        {
            if (DoubleUtilities.Is90Or270Angle(topSegment1.Pitch)
                && otherSegment != null)
            {
                segmentForParameterValues = otherSegment;
            }

            if (otherSegment != null && DoubleUtilities.Is90Or270Angle(otherSegment.Pitch))
            {
                segmentForParameterValues = topSegment1;
            }
        }

        // The horizontal-segment checks run after the corner checks and override them. Example:
        // topSegment1 pitch 0 and otherSegment pitch 0.5 give otherSegment. Both at pitch 0 first
        // give otherSegment, then topSegment1, so topSegment1 wins.
        if (topSegment1 != null && otherSegment != null)
        {
            if (DoubleUtilities.Is0Or360Angle(topSegment1.Pitch)
                && !DoubleUtilities.Is90Or270Angle(otherSegment.Pitch))
            {
                segmentForParameterValues = otherSegment;
            }

            if (DoubleUtilities.Is0Or360Angle(otherSegment.Pitch)
                && !DoubleUtilities.Is90Or270Angle(topSegment1.Pitch))
            {
                segmentForParameterValues = topSegment1;
            }
        }

        return segmentForParameterValues;
    }

    /// <summary>
    /// Odd counts put the first stud in the centre. Example: count 1 gives Center; count 2 gives
    /// Left for i 0 and Right for i 1; count 3 gives Center, Left, Right.
    /// </summary>
    private FrameSide GetRidgeSide(bool moveToLeft, int numberOfRidges, int i)
    {
        if (NumberUtils.IsOdd(numberOfRidges)
            && i == 0)
        {
            return FrameSide.Center;
        }

        if (moveToLeft)
        {
            return FrameSide.Left;
        }

        return FrameSide.Right;
    }

    /// <summary>
    /// Starts from the Rotate180 setting. That value is changed only for studs on two segments
    /// under the steel tool; everywhere else it is returned as is.
    /// </summary>
    private bool GetRotate180(bool placeOnTwoSegments, int numberOfRidges, int i, bool moveToLeft)
    {
        var rotate180 = _frame.GetDefaultFrameInfo().RidgeSettings.RidgeSettings.Rotate180;
        if (placeOnTwoSegments)
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                // i2 is the stud's distance rank from the centre: i 0 and 1 give 1, i 3 gives 2,
                // and i 2 gives 2 with an even count or 1 with an odd count. Even ranks read
                // Rotate180Second instead.
                int i2;
                if (i == 0)
                {
                    i2 = 1;
                }
                else if (NumberUtils.IsEven(i))
                {
                    if (NumberUtils.IsEven(numberOfRidges))
                    {
                        i2 = i / 2 + 1;
                    }
                    else
                    {
                        i2 = i / 2;
                    }
                }
                else
                {
                    i2 = (i + 1) / 2;
                }

                if (NumberUtils.IsEven(i2))
                {
                    rotate180 = _frame.GetDefaultFrameInfo().RidgeSettings.RidgeSettings.Rotate180Second;
                }

                // The two negations make left-moving studs keep the chosen setting and
                // right-moving studs get its opposite. Example: count 2 gives Rotate180 for i 0
                // and !Rotate180 for i 1.
                if (moveToLeft)
                {
                    rotate180 = !rotate180;
                }

                rotate180 = !rotate180;
            }
        }

        return rotate180;
    }

    /// <summary>
    ///     Метод выдает корректный сегмент для нахождения параметров балок в случае когда присутствуют балки не на сегменте и
    ///     на сегменте под прямым углом относительно него.
    /// </summary>
    private ProfileSegment GetSegmentForParameterValues(TopProfileNode profileNode,
        ProfileSegment currentSegment, bool isCornerRidge)
    {
        // The segment's own beams decide first. Only a corner ridge whose segment has no beam
        // searches the node's left, then right, segment, and the last segment tried is returned
        // even if it also has no beam.
        ProfileSegment segmentForParameterValues = currentSegment;
        var beam = currentSegment.GetAllBeams(_doc).FirstOrDefault();
        if (beam == null && isCornerRidge)
        {
            try
            {
                segmentForParameterValues = _frame.FindTopProfileSegment(profileNode.LeftSegmentUID);
                beam = segmentForParameterValues.GetAllBeams(_doc).FirstOrDefault();
            }
            catch
            {
            }

            if (beam == null)
            {
                try
                {
                    segmentForParameterValues = _frame.FindTopProfileSegment(profileNode.RightSegmentUID);
                    beam = segmentForParameterValues.GetAllBeams(_doc).FirstOrDefault();
                }
                catch
                {
                }
            }
        }

        return segmentForParameterValues;
    }


    /// <summary>
    /// Offsets are multiples of the stud's B dimension along the frame's left-to-right axis, and a
    /// single stud keeps the curve unchanged. The bottom pass uses this method too.
    /// </summary>
    private Line GetTopRidgeInsertLine(Line insertCurve, int numberOfRidges, int i,
        XYZ predefinedPushDirection)
    {
        if (numberOfRidges > 1)
        {

            if (predefinedPushDirection == null)
            {
                // Even counts straddle the centre. For count 4 the offsets are: i 0 left B/2, i 1
                // right B/2, i 2 left 3B/2, i 3 right 3B/2.
                if (numberOfRidges % 2 == 0)
                {
                    if (i % 2 == 0)
                    {
                        return insertCurve.CreateTransformed(
                            Transform.CreateTranslation(
                                _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() *
                                ((i + 1) * _ridgeSymbol.GetB() / 2.0))) as Line;
                    }

                    return insertCurve.CreateTransformed(
                        Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.LeftToRight *
                                                    (i * _ridgeSymbol.GetB() / 2.0))) as Line;
                }

                if (i == 0)
                {
                    return insertCurve;
                }

                // Odd counts keep i 0 on the centre and pair the others outward. (i + 1) / 2 is
                // integer division before the multiply, so i 1 and i 2 move B left and right, and
                // i 3 and i 4 move 2B.
                if (i % 2 == 1)
                {
                    return insertCurve.CreateTransformed(
                        Transform.CreateTranslation(
                            _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() *
                            ((i + 1) / 2 * _ridgeSymbol.GetB()))) as Line;
                }

                return insertCurve.CreateTransformed(
                    Transform.CreateTranslation(
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight * ((i + 1) / 2 * _ridgeSymbol.GetB()))) as
                    Line;
            }
            
            
            // With a fixed direction the studs are laid out in one row: i 0 stays put, i 1 moves
            // B, i 2 moves 2B.
            return insertCurve.CreateTransformed(
                Transform.CreateTranslation(predefinedPushDirection *
                                            (i * _ridgeSymbol.GetB()))) as
                Line;
        }

        return insertCurve;
    }


    /// <summary>
    /// Moves an existing beam onto the new line, or creates one and records it at index
    /// totalCounter in the ridge's beam manager. It then sets common parameters, rotation, roof
    /// slope and, optionally, the side parameter. Top nodes use the first segment argument for
    /// slope, bottom nodes the second.
    /// </summary>
    private FamilyInstance CreateUpdateRidge(Ridge ridge, ProfileNode profileNode, FamilyInstance beam,
        Line insertCurve, ProfileSegment segmentForParameterValues,
        ProfileSegment segmentForParameterValuesBottom, bool attacesToBottom, bool attacesToTop,
        int totalCounter, bool rotate180, FrameSide side)
    {
        // The frame's join setting is applied both when relocating and when creating, so ridge
        // studs follow the same join rule as the rest of the frame.
        var disableJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
        if (beam != null)
        {
            UtilsWallPlus.AssignLocationCurve(beam, insertCurve, _ridgeSymbol, ridge.ProfileCurve.FramingBeamsMngr,
                disableJoins);
            
        }
        else if (createNewIfMissing)
        {
            beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, _ridgeSymbol,
                _frameLevel, insertCurve, disableJoins, false, "");
            // Stored under the same index the caller read from, so the next update finds and moves
            // this beam instead of creating another.
            ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
                new FramingBeam(beam, "");
        }

        if (beam != null)
        {
            beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), false);

            // Under the steel tool the base class's RotateRidge gets the first chance; the generic
            // rotation about LeftToRight runs only when it returns false.
            if (GLOBAL_STATE.IsSteelTool())
            {
                if (!RotateRidge(profileNode, beam))
                {
                    CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam,
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight, rotate180, null);
                }
            }
            else
            {
                CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam,
                    _frame.CommonWallFrameInfo.FrameV.LeftToRight, rotate180, null);
            }

            // A top node fixes the top attachment and passes the top segment for parameters. A
            // bottom node fixes the bottom attachment and passes the bottom segment in the later
            // argument.
            if (profileNode is TopProfileNode)
            {
                beam.SetRoofSlope(ridge, _frame, ExtendEndsData.GetDefault(),
                    attacesToBottom, true, segmentForParameterValues);
            }
            else
            {
                beam.SetRoofSlope(ridge, _frame, ExtendEndsData.GetDefault(),
                    true, attacesToTop, null,
                    segmentForParameterValuesBottom);
            }

            // The side from GetRidgeSide is written only when the tool settings ask for it.
            if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
            {
                VerticalFrameSegment.SetSideParameterToBeam(beam, side);
            }
        }

        return beam;
    }

    /// <summary>
    /// Bottom counterpart of CreateUpdateTopRidgeStuds with the same decision order, using bottom
    /// segments, bottom ridge settings and an upward search direction. It differs in one point: a
    /// stud line that crosses an opening without hitting anything loses its beams.
    /// </summary>
    public void CreateUpdateBottomRidgeStuds(Ridge ridge,
        BottomProfileNode profileNode)
    {
        try
        {
            int ridgeIdx = -1;

            if (ridge != null)
            {
                if (ridge.ProfileCurve != null && !profileNode.Deleted)
                {
                    // The bottom pass starts these with defaults, and otherIsOnLeft is passed by
                    // reference, so it stays true unless the segment search proves the other
                    // segment lies to the right.
                    ProfileSegment bottomSegment1 = null;
                    XYZ direction = XYZ.BasisX;
                    bool otherIsOnLeft = true;
                    if (profileNode is BottomLeftProfileNode)
                    {
                        direction = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                        bottomSegment1 = _frame.FindBottomProfileSegment(profileNode.LeftSegmentUID);
                        // Uses the Is90Or270Angle test in place of the two explicit pitch
                        // comparisons of the top pass; a missing or vertical segment is replaced
                        // by the other neighbour when that exists.
                        if (bottomSegment1 == null || DoubleUtilities.Is90Or270Angle(bottomSegment1.Pitch))
                        {
                            var seg = _frame.FindBottomProfileSegment(profileNode.RightSegmentUID);
                            if (seg != null)
                            {
                                bottomSegment1 = seg;
                            }
                        }
                    }
                    else
                    {
                        direction = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                        bottomSegment1 = _frame.FindBottomProfileSegment(profileNode.RightSegmentUID);
                        if (bottomSegment1 == null || DoubleUtilities.Is90Or270Angle(bottomSegment1.Pitch))
                        {
                            var seg = _frame.FindBottomProfileSegment(profileNode.LeftSegmentUID);
                            if (seg != null)
                            {
                                bottomSegment1 = seg;
                            }
                        }
                    }

                    // As in the top pass, with isCornerRidge false this returns the given segment
                    // unchanged.
                    var segmentForParameterValuesFix =
                        GetSegmentForParameterValues(profileNode, bottomSegment1, false);
                    if (segmentForParameterValuesFix != null)
                    {
                        bottomSegment1 = segmentForParameterValuesFix;
                    }

                    var otherSegment = FindOtherSegmentBottom(_frame, profileNode, bottomSegment1, ref otherIsOnLeft);
                    int orientation = 0;
                    var insertCurve = GetInsertCurve(ridge, profileNode, bottomSegment1, direction, out orientation);
                    bool isCornerCripple = false;
                    var counter = 2;
                    var insertCurveIsNotIntersectingBoxes = !insertCurve.IsLineIntersectingBoxes(_openingBoxes);
                    // Same corner rule as at the top. A null otherSegment makes the expression
                    // fail, and the outer catch ends the method.
                    var isCornerRidge = profileNode.NeedsVerticalStud
                                        || DoubleUtilities.Is90Or270Angle(bottomSegment1.Pitch)
                                        || DoubleUtilities.Is90Or270Angle(otherSegment.Pitch);
                    // Crossing an opening selects BottomCrippleRidgeCount, or
                    // BottomCornerCrippleRidgeCount at a corner; a clear corner uses
                    // BottomCornerRidgeCount.
                    if (!insertCurveIsNotIntersectingBoxes)
                    {
                        counter = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCrippleRidgeCount;
                        isCornerCripple = isCornerRidge;
                        if (isCornerCripple)
                        {
                            counter = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCornerCrippleRidgeCount;
                        }
                    }
                    else if (isCornerRidge)
                    {
                        counter = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCornerRidgeCount;
                    }


                    var placeOnTwoSegments = counter > 1;
                    var segment1 = bottomSegment1;
                    var segment2 = otherSegment;
                    // Swapping makes segment1 the left segment and flips the orientation between 0
                    // and 1, exactly as in the top pass.
                    if (otherIsOnLeft && placeOnTwoSegments)
                    {
                        SwapUtills.Swap(ref segment1, ref segment2);
                        orientation = (orientation + 1) % 2;
                    }

                    if (isCornerRidge)
                    {
                        placeOnTwoSegments = false;
                    }

                    // The as cast yields null when the chosen segment is not a
                    // BottomProfileSegment.
                    ProfileSegment segmentForParameterValues = FixSegmentForParameterValuesWhenCornerRidge(isCornerRidge,
                        bottomSegment1, otherSegment, segmentForParameterValuesFix) as BottomProfileSegment;
                    var ridgeIsOverOpening = IsRidgeOnCutByOpeningProfileEnds(orientation, segment1, segment2);

                    XYZ fixWhenCurveIntersectsBlocks = null;

                    // Stepped bottom plate settings, with the direction handed to the block
                    // updater pointing downward.
                    if (isCornerRidge && !isCornerCripple)
                    {
                        new RidgeBlockUpdater(_frameManager, _openingBoxes, _deletedRidgeManager).CreateUpdate(
                            ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge,
                            Get(
                                segment1,
                                segment2, profileNode,
                                _fv.BottomToTop.Negate(), _fv));

                        return;
                    }
                    else if (!isCornerRidge
                             && insertCurveIsNotIntersectingBoxes)
                    {
                        // A plain bottom ridge clear of openings gets the non-stepped updater and
                        // a gap sized for the initial count of 2, then the method returns.
                        new NonSteepedRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager),
                                _frame.DefaultFrameInfo
                                    .RidgeSettings.SimpleBottomPlateRidge)
                            .CreateUpdate(ridge, profileNode);


                        new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(
                            new RidgeGapInfo
                            {
                                CountOfRidgeBeams = counter,
                                SegmentOnRight = segment2,
                                SegmentOnLeft = segment1,
                                Ridge = ridge,
                                RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SimpleBottomPlateRidge
                            });

                        return;
                    }

                    // As at the top, only ridges whose insert curve crosses an opening reach this
                    // loop, and it places one stud.
                    counter = 1;
                    for (int i = 0; i < counter; i++)
                    {
                        var moveToLeft = (counter % 2 == 0
                                          && i % 2 == 0)
                                         || (counter % 2 == 1
                                             && (i % 2 == 1
                                                 || i == 0));
                        var moveToRight = !moveToLeft;


                        if (placeOnTwoSegments)
                        {
                            if (moveToRight)
                            {
                                insertCurve = GetInsertCurve(ridge, profileNode, segment2, direction.Negate(),
                                    out var _, (orientation + 1) % 2);
                                segmentForParameterValues =
                                    GetSegmentForParameterValues(profileNode, segment2, isCornerRidge);
                            }
                            else
                            {
                                segmentForParameterValues =
                                    GetSegmentForParameterValues(profileNode, segment1, isCornerRidge);
                            }
                        }

                        // Shares the top pass's offset logic; with counter 1 the curve is returned
                        // unchanged.
                        var insertCurveCurrentRidge =
                            GetTopRidgeInsertLine(insertCurve, counter, i, fixWhenCurveIntersectsBlocks);

                        // Trimming uses the bottom plate curve on the side the stud was pushed to.
                        if (counter > 1)
                        {
                            if (moveToRight)
                            {
                                insertCurveCurrentRidge = FixBottomRidgeCurveWhenPushedToSide(insertCurveCurrentRidge,
                                    GetBottomSegmentCurve(segment2),
                                    profileNode.Ridge);
                            }
                            else
                            {
                                insertCurveCurrentRidge = FixBottomRidgeCurveWhenPushedToSide(insertCurveCurrentRidge,
                                    GetBottomSegmentCurve(segment1),
                                    profileNode.Ridge);
                            }
                        }

                        // Same index lookup as the top pass: a missing beam leaves null and a new
                        // one is created under index ridgeIdx.
                        FamilyInstance beam = null;
                        try
                        {
                            beam =
                                ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[++ridgeIdx].GetBeam(_doc) as
                                    FamilyInstance;
                        }
                        catch
                        {
                        }

                        // Locked beams are left alone; a ridge over an opening at the profile ends
                        // loses its beams.
                        if (!ridgeIsOverOpening && !BeamCreator.IsBeamLocked(beam))
                        {
                            var rotate180 = GetRotate180(placeOnTwoSegments, counter, i, moveToLeft);

                            if (!insertCurveCurrentRidge.IsLineIntersectingBoxes(_openingBoxes))
                            {
                                CreateUpdateRidge(ridge, profileNode, beam, insertCurveCurrentRidge,
                                    null, segmentForParameterValues, true, true, ridgeIdx, rotate180,
                                    GetRidgeSide(moveToLeft, counter, i));
                            }
                            else if (_frame.DefaultFrameInfo.RidgeSettings.IsBottomCrippleOrCornerCripple())
                            {
                                // Starts true so that a stud line crossing an opening without any
                                // hit still ends with the ridge's beams removed; only a hit clears
                                // it.
                                var removeBeams = true;
                                // Searches upward from the lower end of the stud line, using the
                                // host's normal, for an opening header or element above the bottom
                                // plate.
                                var pnt = OpeningUpdater.OverlayManagerSingelton
                                    ?.Intersector
                                    ?.IntersectWithElementOrOpeningEdgeHeader(
                                        insertCurveCurrentRidge.GetEndPoint(0),
                                        _frame.CommonWallFrameInfo.FrameV.BottomToTop,
                                        string.Empty, StudType.RidgeStud, _frameHost.Fv.Normal,
                                        false);
                                if (pnt != null)
                                {
                                    removeBeams = false;
                                    if (isCornerCripple)
                                    {
                                        new CornerCrippleRidgeUpdaterCustom(_frameManager, _openingBoxes, pnt,
                                                _deletedRidgeManager)
                                            .CreateUpdate(ridge,
                                                profileNode,
                                                _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge,
                                                Get(
                                                    segment1,
                                                    segment2, profileNode, _fv.BottomToTop.Negate(), _fv));
                                    }
                                    else
                                    {
                                        // A plain bottom cripple starts from the hit point with
                                        // the crippled bottom plate settings.
                                        new BottomCrippleRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager),
                                                pnt, _frame.DefaultFrameInfo.RidgeSettings.CrippledBottomPlateRidge)
                                            .CreateUpdate(
                                                ridge, profileNode);
                                    }
                                }
                                else
                                {
                                    // A corner cripple that finds nothing reports the full insert
                                    // curve with the stepped bottom block, ignoring any exception
                                    // from that report.
                                    if (isCornerCripple)
                                    {
                                        try
                                        {
                                            _deletedRidgeManager?.CornerCrippleRidgeMissesOpeningBottom(
                                                insertCurve,
                                                Get(
                                                    segment1,
                                                    segment2,
                                                    profileNode, _fv.BottomToTop.Negate(), _fv),
                                                _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge.Block,
                                                _frame.GetCurrentLayerWidth());
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }

                                if (removeBeams)
                                {
                                    ridge.ProfileCurve.RemoveAllBeams(_doc);
                                }
                            }
                        }
                        else if (ridgeIsOverOpening)
                        {
                            ridge.RemoveAllBeams(_doc);
                        }
                    }

                    // Non-corner cripple ridges get a gap sized for the single placed stud, using
                    // the crippled bottom plate block.
                    if (!isCornerRidge && !isCornerCripple)
                    {
                        new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(
                            new RidgeGapInfo
                            {
                                CountOfRidgeBeams = counter,
                                SegmentOnRight = segment2,
                                SegmentOnLeft = segment1,
                                Ridge = ridge,
                                RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.CrippledBottomPlateRidge
                            });
                    }
                }
                else if (ridge.ProfileCurve != null && profileNode.Deleted)
                {
                    // A deleted bottom node keeps its Ridge but loses all its beams.
                    ridge.RemoveAllBeams(_doc);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Bottom counterpart of GetOtherTopSegment, reading the bottom plate segment list with its
    /// true argument. The whole lookup is wrapped in a catch, so a failure returns null.
    /// otherIsOnLeft is only ever set to false here; otherwise the caller's value stays.
    /// </summary>
    private static ProfileSegment FindOtherSegmentBottom(TotalFrame frame, BottomProfileNode profileNode,
        ProfileSegment topSegment1, ref bool otherIsOnLeft)
    {
        ProfileSegment segment = null;
        try
        {
            if (topSegment1.UID == profileNode.LeftSegmentUID)
            {
                otherIsOnLeft = false;
                segment = frame.FindBottomProfileSegment(profileNode.RightSegmentUID);
                if (segment == null)
                {
                    var segments = frame.GetBottomPlateSegments(true);
                    var currentSegmentIdx = segments.FindIndex(x => x.UID == topSegment1.UID);
                    try
                    {
                        segment = segments[currentSegmentIdx + 1];
                    }
                    catch
                    {
                    }
                }
            }
            else if (topSegment1.UID == profileNode.RightSegmentUID)
            {
                segment = frame.FindBottomProfileSegment(profileNode.LeftSegmentUID);
                if (segment == null)
                {
                    var segments = frame.GetBottomPlateSegments(true);
                    var currentSegmentIdx = segments.FindIndex(x => x.UID == topSegment1.UID);
                    try
                    {
                        segment = segments[currentSegmentIdx - 1];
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

        return segment;
    }


    /// <summary>
    /// Same search as the top overload, but over bottom segments: only a corner ridge whose segment
    /// has no beam tries the node's left, then right, segment.
    /// </summary>
    private ProfileSegment GetSegmentForParameterValues(BottomProfileNode profileNode,
        ProfileSegment currentSegment, bool isCornerRidge)
    {
        ProfileSegment segmentForParameterValues = currentSegment;
        var beam = currentSegment.GetAllBeams(_doc).FirstOrDefault();

        if (beam == null && isCornerRidge)
        {
            try
            {
                segmentForParameterValues = _frame.FindBottomProfileSegment(profileNode.LeftSegmentUID);
                beam = segmentForParameterValues.GetAllBeams(_doc).FirstOrDefault();
            }
            catch
            {
            }

            if (beam == null)
            {
                try
                {
                    segmentForParameterValues = _frame.FindBottomProfileSegment(profileNode.RightSegmentUID);
                    beam = segmentForParameterValues.GetAllBeams(_doc).FirstOrDefault();
                }
                catch
                {
                }
            }
        }

        return segmentForParameterValues;
    }
    
    /// <summary>
    /// Top ridges are computed before bottom ones, and SetHighestRidges runs last because it reads
    /// the ridge curves both passes have just set.
    /// </summary>
    public void AutoCreateRidgeStuds(CurveArray profile)
    {
        CreateTopRidges();

        var openingBoxes = new List<OrientedXYZBox>();
        openingBoxes.AddRange(_openingBoxes);

        List<OrientedXYZBox>
            topRidgeSegmentBoxes =
                OrientedXyzBoxUtils.GetRidgeBoxes(_doc, _frame.TopProfileNodes,
                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frame.CommonWallFrameInfo.FrameV.Normal,
                    _frameHost);
        openingBoxes.AddRange(topRidgeSegmentBoxes);

        CreateBottomRidges();
        SetHighestRidges(_frame);
    }

    /// <summary>
    /// Marks the top ridges whose end point lies highest along BottomToTop, and the bottom ridges
    /// whose end point lies lowest. Flags are only set to true here, never cleared.
    /// </summary>
    public static void SetHighestRidges(TotalFrame frame)
    {
        try
        {
            // Heights are signed distances from the origin along BottomToTop, grouped with
            // DoubleEqualityComparer so near-equal heights share a group. Example: top end points
            // at 3.0, 4.5 and 4.5 flag the two nodes at 4.5.
            var maxTop =
                frame?.TopProfileNodes?.Where(n => n.Ridge?.ProfileCurve != null)
                    .Select(n => new { n, p = n.Ridge.ProfileCurve.GetEndPoint() })
                    .GroupBy(n =>
                        PointUtils.GetDistanceInVerctorWithSign(XYZ.Zero, n.p,
                            frame.CommonWallFrameInfo.FrameV.BottomToTop),
                        new DoubleEqualityComparer()) // Group by top
                    .OrderBy(n => n.Key).LastOrDefault();

            maxTop?.ForEachExt(r => { r.n.IsHighestRidge = true; });

            // FirstOrDefault after ascending order picks the lowest height group for the bottom
            // profile; its nodes receive the same IsHighestRidge flag.
            var maxBottom =
                frame?.BottomProfileNodes?.Where(n => n.Ridge?.ProfileCurve != null)
                    .Select(n => new { n, p = n.Ridge.ProfileCurve.GetEndPoint() })
                    .GroupBy(n =>
                        PointUtils.GetDistanceInVerctorWithSign(XYZ.Zero, n.p,
                            frame.CommonWallFrameInfo.FrameV.BottomToTop),
                        new DoubleEqualityComparer()) // Group by top
                    .OrderBy(n => n.Key).FirstOrDefault();

            maxBottom?.ForEachExt(r => { r.n.IsHighestRidge = true; });
        }
        catch
        {
        }
    }

    /// <summary>
    /// For each live top profile node, finds the plate end point at the node and a vertical line
    /// through it. The ridge runs from the lowest outline hit up to the highest hit, or up to that
    /// plate end point. An existing Ridge has its curve replaced, otherwise a new one is attached.
    /// </summary>
    private void CreateTopRidges()
    {
        try
        {
            TopProfileNode startNode = null;
            TopProfileNode endNode = null;
            try
            {
                // The last left node and last right node in the list; their lookup failure is
                // swallowed and leaves them null.
                startNode = _frame.TopProfileNodes.FindLast(x => x is TopLeftProfileNode);
                endNode = _frame.TopProfileNodes.FindLast(x => x is TopRightProfileNode);
            }
            catch
            {
            }

            if (_frame.TopProfileNodes.Count < 2)
                return;
            foreach (var node in _frame.TopProfileNodes)
            {
                // The last right node is skipped while the last left node is live, so only one of
                // those two end nodes gets a ridge.
                if (node == null
                    || node.Deleted
                    || (endNode != null && startNode != null && endNode.UID == node.UID
                        && !startNode.Deleted))
                {
                    continue;
                }

                var direction = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                ProfileSegment mainCurve = null;
                // Left nodes avoid a vertical left segment as the top pass does. Other nodes take
                // the right segment and fall back to the left one only when the right is missing,
                // with no pitch test.
                if (node is TopLeftProfileNode)
                {
                    mainCurve = _frame.FindTopProfileSegment(node.LeftSegmentUID);
                    if (mainCurve == null
                        || (mainCurve != null && DoubleUtilities.IsDoublesEqual(Math.PI / 2, mainCurve.Pitch))
                        || (mainCurve != null && DoubleUtilities.IsDoublesEqual(3 * Math.PI / 2, mainCurve.Pitch)))
                    {
                        mainCurve = _frame.FindTopProfileSegment(node.RightSegmentUID);
                    }
                }
                else
                {
                    mainCurve = _frame.FindTopProfileSegment(node.RightSegmentUID);
                    if (mainCurve == null)
                    {
                        mainCurve = _frame.FindTopProfileSegment(node.LeftSegmentUID);
                    }
                }

                if (mainCurve == null)
                {
                    continue;
                }

                // End 0 is the default used whenever the projection below yields a null point.
                int neededEndPoint = 0;
                Curve curve = mainCurve.ProfileCurve.GetLine();
                var insertCurveTaken = false;
                try
                {
                    // The plate's insert line through the last connectable beam centre is
                    // preferred over the raw profile line. insertCurveTaken records that choice so
                    // the ridge can end on that line instead of the outline.
                    var insertCurve = new TopProfileInsertLineCalculator(_frameManager, 0)
                        .GetTopInsertCurve(mainCurve, PlateInsertLineType.LastConnectableBeamCenter);
                    if (insertCurve != null)
                    {
                        insertCurveTaken = true;
                        curve = insertCurve;
                    }
                }
                catch
                {
                }
                
                // Both ends are projected onto an unbound line through the origin along the wall
                // direction; GetNeededEndPontForProfileNode is consulted only when both
                // projections exist.
                var center = CurveUtils.GetEndPoint(curve, 0);
                var center2 = CurveUtils.GetEndPoint(curve, 1);
                var l = LineUtils.NewLineUnbound(XYZ.Zero, direction);

                var p1 = l.GetPointProjected(center);
                var p2 = l.GetPointProjected(center2);

                if (p1 != null && p2 != null)
                {
                    neededEndPoint = GetNeededEndPontForProfileNode(node, curve);
                }

                var p = CurveUtils.GetEndPoint(curve, neededEndPoint);
                // The first point of the host profile's first curve anchors the plane normal to
                // the frame, onto which the ridge point is projected.
                var p0 = CurveUtils.GetEndPoint(_frameManager.FrameHostProfile.Profile[0], 0);

                var plane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.Normal, p0);

                // May move the point onto the insert line of a horizontal neighbouring plate. In
                // that case insertCurveTaken is cleared, so the ridge then ends at the highest
                // outline hit.
                p = FixTopRidgePointBetweenSlopedNonSloped(_frameManager, node, mainCurve, neededEndPoint, p,
                    ref insertCurveTaken);

                p = ProjectionUtils.PointProjectionOnPlane(plane, p);

                var v = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                var verticalLine = LineUtils.NewLineUnbound(p, v);
                var intersectionPoints = new List<XYZ>();
                if (verticalLine != null)
                {
                    // Hits are sorted along BottomToTop and then pushed onto the datum plane, so
                    // First() is the lowest hit and Last() the highest.
                    var pointsIn =
                        ProfileCurveModelIntersectManager.GetIntersectorForRidge(
                                _frameManager.FrameHostProfileCurveModel, _frameManager.DatumPlane)
                            .Intersect(verticalLine);
                    if (pointsIn != null && pointsIn.Count > 0)
                    {
                        var comparer = new XYZ_ByDirectionComparer(v);
                        pointsIn.Sort(comparer);
                        intersectionPoints = _frameManager.DatumPlane.PushPointsOnPlane(pointsIn);
                    }
                }

                // User cancellation stops the whole top pass, leaving later nodes with their
                // previous ridges.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }


                // Fewer than two hits leave the node without a ridge. Example: hits at heights 0,
                // 2.4 and 3.1 give a ridge from 0 to 3.1, or from 0 to the plate insert end when
                // insertCurveTaken is still true.
                if (node.Ridge == null)
                {
                    if (intersectionPoints.Count >= 2)
                    {
                        var endPnt2 = intersectionPoints.Last();
                        if (insertCurveTaken)
                        {
                            endPnt2 = CurveUtils.GetEndPoint(curve, neededEndPoint);
                        }

                        node.Ridge = new Ridge(
                            LineUtils.NewLineBound(intersectionPoints.First(), endPnt2),
                            0);
                    }
                }
                else
                {
                    // The same line as for a new ridge replaces the curve of the existing one, but
                    // only when at least two hits exist.
                    if (intersectionPoints.Count >= 2)
                    {
                        var endPnt2 = intersectionPoints.Last();
                        if (insertCurveTaken)
                        {
                            endPnt2 = CurveUtils.GetEndPoint(curve, neededEndPoint);
                        }

                        node.Ridge.ProfileCurve.SetCurve(
                            LineUtils.NewLineBound(intersectionPoints.First(), endPnt2));
                    }
                }

                // A node that got no ridge, or whose vertical line met no outline, is skipped so
                // the remaining nodes are still processed.
                if (node.Ridge == null || intersectionPoints.Count == 0)
                {
                    continue;
                }

                // The bottom segment is looked up at the lowest hit, and the top segment is the
                // plate this ridge was derived from.
                node.Ridge.BottomUID = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0)
                    .GetConnectedBottomSegmentUid(intersectionPoints.First());

                node.Ridge.TopUID = mainCurve.UID;
            }
        }
        catch
        {
        }
    }


    /// <summary>
    ///     Метод находит верный конец сегмента для нахождения кривой вверх по сегментной кривой
    /// </summary>
    public static XYZ FixTopRidgePointBetweenSlopedNonSloped(WallFramingManager frameManager,
        TopProfileNode profileNode, ProfileSegment topSegment, int neededEndPoint, XYZ point, ref bool topSegmentFound)
    {
        // Changes the point only when the top plates are not symmetrical and the node does not
        // need a vertical stud. Otherwise the given point comes back unchanged.
        var resPoint = point;
        if (!PlatesDifferentBlocksHelper.IsPlatesSymmetrical(frameManager.Frame, StudType.TopStud)
            && !profileNode.NeedsVerticalStud)
        {
            var otherTopSegment = GetOtherTopSegment(frameManager.Frame, profileNode, topSegment, out var _);
            if (otherTopSegment != null)
            {
                var otherIsParallel = otherTopSegment.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV
                    .LeftToRight);
                var topSegmentIsParallel =
                    topSegment.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                // Acts only when exactly one of the two segments is parallel to LeftToRight. The
                // half-plane of topSegment at the needed end (left for 0, right for 1) is
                // intersected with the insert line of whichever segment is parallel.
                if (otherIsParallel != topSegmentIsParallel)
                {
                    var plane = topSegment.LeftHalfPlane?.Plane;
                    if (neededEndPoint == 1)
                    {
                        plane = topSegment.RightHalfPlane?.Plane;
                    }

                    if (plane != null)
                    {
                        if (otherIsParallel)
                        {
                            var newPnt1 = new TopProfileInsertLineCalculator(frameManager, 0)
                                .GetTopInsertCurve(otherTopSegment, PlateInsertLineType.LastConnectableBeamCenter)
                                .CurvePlaneIntersection(plane);

                            if (newPnt1 != null)
                            {
                                resPoint = newPnt1;
                                // Clearing the flag tells the caller that the point no longer lies
                                // on topSegment's insert line, so the ridge end comes from the
                                // outline hits.
                                topSegmentFound = false;
                            }
                        }
                        else
                        {
                            var newPnt1 = new TopProfileInsertLineCalculator(frameManager, 0)
                                .GetTopInsertCurve(topSegment, PlateInsertLineType.LastConnectableBeamCenter)
                                .CurvePlaneIntersection(plane);
                            if (newPnt1 != null)
                            {
                                resPoint = newPnt1;
                                topSegmentFound = false;
                            }
                        }
                    }
                }
            }
        }

        return resPoint;
    }


    /// <summary>
    /// Bottom counterpart of the top helper, using the bottom insert line calculator and
    /// FindOtherSegmentBottom. It intersects the half-plane of the given segment with the insert
    /// line of whichever neighbour is parallel to LeftToRight.
    /// </summary>
    public static XYZ FixBottomRidgePointBetweenSlopedNonSloped(WallFramingManager frameManager,
        BottomProfileNode profileNode, ProfileSegment segment, int neededEndPoint, XYZ point, ref bool topSegmentFound)
    {
        var resPoint = point;
        if (!PlatesDifferentBlocksHelper.IsPlatesSymmetrical(frameManager.Frame, StudType.TopStud)
            && !profileNode.NeedsVerticalStud)
        {
            var otherIsOnLeft = true;
            // The side flag is only needed by the helper's signature; the method reads the
            // returned segment alone.
            var otherTopSegment = FindOtherSegmentBottom(frameManager.Frame, profileNode, segment, ref otherIsOnLeft);
            if (otherTopSegment != null)
            {
                var otherIsParallel = otherTopSegment.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV
                    .LeftToRight);
                var topSegmentIsParallel =
                    segment.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                if (otherIsParallel != topSegmentIsParallel)
                {
                    var plane = segment.LeftHalfPlane?.Plane;
                    if (neededEndPoint == 1)
                    {
                        plane = segment.RightHalfPlane?.Plane;
                    }

                    if (plane != null)
                    {
                        if (otherIsParallel)
                        {
                            var newPnt1 = new BottomProfileInsertLineCalculator(frameManager, 0)
                                .GetBottomSegmentInsertCurve2(otherTopSegment,
                                    PlateInsertLineType.LastConnectableBeamCenter)
                                .CurvePlaneIntersection(plane);

                            if (newPnt1 != null)
                            {
                                resPoint = newPnt1;
                                topSegmentFound = false;
                            }
                        }
                        else
                        {
                            var newPnt1 = new BottomProfileInsertLineCalculator(frameManager, 0)
                                .GetBottomSegmentInsertCurve2(segment,
                                    PlateInsertLineType.LastConnectableBeamCenter)
                                .CurvePlaneIntersection(plane);
                            if (newPnt1 != null)
                            {
                                resPoint = newPnt1;
                                topSegmentFound = false;
                            }
                        }
                    }
                }
            }
        }

        return resPoint;
    }


    /// <summary>
    /// Bottom counterpart of CreateTopRidges. Here the plate end point, or the lowest outline hit,
    /// is the ridge's lower end and the highest hit its upper end.
    /// </summary>
    private void CreateBottomRidges()
    {
        try
        {
            BottomProfileNode startNode = null;
            BottomProfileNode endNode = null;
            try
            {
                startNode = _frame.BottomProfileNodes.FindLast(x => x is BottomLeftProfileNode);
                // The last left and last right bottom nodes; while the left one is live, the right
                // one is skipped below.
                endNode = _frame.BottomProfileNodes.FindLast(x => x is BottomRightProfileNode);
            }
            catch
            {
            }

            if (_frame.BottomProfileNodes.Count < 2)
                return;

            foreach (var node in _frame.BottomProfileNodes)
            {
                if (node == null
                    || node.Deleted
                    || (endNode != null && startNode != null && endNode.UID == node.UID
                        && !startNode.Deleted))
                {
                    continue;
                }

                var direction = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                ProfileSegment mainCurve = null;
                // Same segment choice as the top pass: left nodes avoid a vertical left segment,
                // and other nodes fall back to the left segment only when the right one is
                // missing.
                if (node is BottomLeftProfileNode)
                {
                    mainCurve = _frame.FindBottomProfileSegment(node.LeftSegmentUID);
                    if (mainCurve == null
                        || (mainCurve != null && DoubleUtilities.IsDoublesEqual(Math.PI / 2, mainCurve.Pitch))
                        || (mainCurve != null && DoubleUtilities.IsDoublesEqual(3 * Math.PI / 2, mainCurve.Pitch)))
                    {
                        mainCurve = _frame.FindBottomProfileSegment(node.RightSegmentUID);
                    }
                }
                else
                {
                    mainCurve = _frame.FindBottomProfileSegment(node.RightSegmentUID);
                    if (mainCurve == null)
                    {
                        mainCurve = _frame.FindBottomProfileSegment(node.LeftSegmentUID);
                    }
                }

                if (mainCurve == null)
                {
                    continue;
                }

                int neededEndPoint = 0;
                Curve curve = mainCurve.ProfileCurve.GetLine();
                var insertCurveTaken = false;
                try
                {
                    // The bottom plate insert line through the last connectable beam centre is
                    // preferred; when found, the ridge starts on it instead of at the lowest
                    // outline hit.
                    var insertCurve = new BottomProfileInsertLineCalculator(_frameManager, 0)
                        .GetBottomSegmentInsertCurve2(mainCurve, PlateInsertLineType.LastConnectableBeamCenter);
                    if (insertCurve != null)
                    {
                        insertCurveTaken = true;
                        curve = insertCurve;
                    }
                }
                catch
                {
                }

                var center = CurveUtils.GetEndPoint(curve, 0);
                var center2 = CurveUtils.GetEndPoint(curve, 1);
                var l = LineUtils.NewLineUnbound(XYZ.Zero, direction);

                var p1 = l.GetPointProjected(center);
                var p2 = l.GetPointProjected(center2);

                if (p1 != null && p2 != null)
                {
                    neededEndPoint = GetNeededEndPontForProfileNode(node, curve);
                }

                var p = CurveUtils.GetEndPoint(curve, neededEndPoint);
                var p0 = CurveUtils.GetEndPoint(_frameManager.FrameHostProfile.Profile[0], 0);
                var plane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.Normal, p0);

                // May replace the point with an intersection on a horizontal neighbour's insert
                // line and clear insertCurveTaken, so the ridge then starts at the lowest outline
                // hit.
                p = FixBottomRidgePointBetweenSlopedNonSloped(_frameManager, node, mainCurve, neededEndPoint, p,
                    ref insertCurveTaken);
                p = ProjectionUtils.PointProjectionOnPlane(plane, p);

                var v = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                var verticalLine = LineUtils.NewLineUnbound(p, v);
                var intersectionPoints = new List<XYZ>();
                if (verticalLine != null)
                {
                    var pointsIn = ProfileCurveModelIntersectManager.GetIntersectorForRidge(
                            _frameManager.FrameHostProfileCurveModel, _frameManager.DatumPlane)
                        .Intersect(verticalLine);
                    if (pointsIn != null && pointsIn.Count > 0)
                    {
                        var comparer = new XYZ_ByDirectionComparer(v);
                        pointsIn.Sort(comparer);
                        intersectionPoints = _frameManager.DatumPlane.PushPointsOnPlane(pointsIn);
                    }
                }

                // Cancellation ends the bottom pass; AutoCreateRidgeStuds still goes on to
                // SetHighestRidges.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }


                // Example: hits at 0, 0.8 and 3.1 with an insert line end at 0.2 give a ridge from
                // 0.2 to 3.1. Without that end point it runs from 0 to 3.1, and fewer than two
                // hits give no ridge.
                if (node.Ridge == null)
                {
                    if (intersectionPoints.Count >= 2)
                    {
                        var endPnt1 = intersectionPoints.First();
                        if (insertCurveTaken)
                        {
                            endPnt1 = CurveUtils.GetEndPoint(curve, neededEndPoint);
                        }

                        node.Ridge = new Ridge(

                            LineUtils.NewLineBound(endPnt1, intersectionPoints.Last()),
                            0);
                    }
                }
                else
                {
                    // On update the curve is built the same way as on creation: from the lowest
                    // hit (or the plate insert point) up to the highest hit.
                    if (intersectionPoints.Count >= 2)
                    {
                        var endPnt1 = intersectionPoints.First();
                        if (insertCurveTaken)
                        {
                            endPnt1 = CurveUtils.GetEndPoint(curve, neededEndPoint);
                        }

                        node.Ridge.ProfileCurve.SetCurve(
                            LineUtils.NewLineBound(endPnt1,
                                intersectionPoints.Last()));
                    }
                }

                // As in the top pass, a node without a ridge or without outline hits is skipped.
                if (node.Ridge == null || intersectionPoints.Count == 0)
                {
                    continue;
                }

                // The plate this ridge came from is the bottom reference, and the top segment is
                // looked up at the lowest hit.
                node.Ridge.BottomUID = mainCurve.UID;
                node.Ridge.TopUID =
                    ConnectsToTopBottomProfileHelper
                        .GetFromFrame(_frame, 0)
                        .GetConnectedTopSegmentUid(
                            intersectionPoints.First());
            }
        }
        catch
        {
        }
    }
}
