/*
 * Sets the start and end slope angles of a frame's vertical members from the horizontal members
 * their ends touch. Horizontal lines are fetched first, as the argument to the private method; the
 * document is then regenerated and the verticals fetched with vertical and opening settings. For
 * each vertical, the first horizontal segment containing its start point and the first containing
 * its end point each decide one angle. The value is the host slope or 0, chosen by the segment's
 * opening and nogging settings, and a null result leaves that end unchanged. Nothing happens for
 * the FloorsThatSlope host type, and every exception is swallowed.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

public class StartEndAngleIntersectionCalculator
{
    private readonly TotalFrame _totalWallFrame;
    private readonly Document _doc;

    public StartEndAngleIntersectionCalculator(TotalFrame totalWallFrame, Document doc)
    {
        _totalWallFrame = totalWallFrame;
        _doc = doc;
    }

    public void ReacalculateStartEndSlopesForRoofsFloors()
    {
        // The horizontals are read before the regeneration in the private method, so only the
        // verticals are read after it.
        RecalculateStartEndSlopesFroRoofsAndFloors(
            _totalWallFrame.GetHorizontalLinesAndBeams(_doc, false, false, true, true));
    }

    private void RecalculateStartEndSlopesFroRoofsAndFloors(List<LineBeamAndSegmentUID> horizontal)
    {
        try
        {
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.FloorsThatSlope)
            {
                DocumentRefreshUtils.RegenerateDocument(_doc);

                double frameHostSlope = _totalWallFrame.CommonWallFrameInfo.FrameHostSlope;
                var verticalSettings = FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings();
                verticalSettings.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetAllSettings();

                var verticals = _totalWallFrame.GetVerticalLinesAndBeams(_doc, optionalSettings: verticalSettings);


                foreach (var vertical in verticals)
                {
                    var verticalStart = vertical.SegmentLine.GetEndPoint(0);
                    var verticalEnd = vertical.SegmentLine.GetEndPoint(1);

                    // Endpoint 0 of the vertical's segment is treated as its start and endpoint 1
                    // as its end; a horizontal matches when the point lies on its segment line.
                    var joinsToHorStart = horizontal.FindAll(hor => hor.SegmentLine.IsPointOnCurve(verticalStart));
                    var joinsToHorEnd = horizontal.FindAll(hor => hor.SegmentLine.IsPointOnCurve(verticalEnd));


                    // first one shoud be enough. No need for FOR EACH
                    if (joinsToHorStart.Any())
                    {
                        var joinsToHor = joinsToHorStart.First();

                        //We do not process top and bottom plates because they can not be related to openings
                        if (!joinsToHor.TypeOfStud.IsTopOrBottomPlate())
                        {
                            double? slopeValue = GetSlopevalueFromJoiningElementV2(joinsToHor, frameHostSlope);
                            if (slopeValue.HasValue)
                            {
                                BeamCreator.SetSlopeAngleStart(vertical.SegmentBeam, slopeValue.Value);
                            }
                        }
                    }

                    // The end side has no top or bottom plate check, so a plate there still goes
                    // through the V2 lookup, which gives a value only when the segment belongs to
                    // an opening or a nogging manager.
                    if (joinsToHorEnd.Any())
                    {
                        var joinsToHor = joinsToHorEnd.First();
                        double? slopeValue = GetSlopevalueFromJoiningElementV2(joinsToHor, frameHostSlope);
                        if (slopeValue.HasValue)
                        {
                            BeamCreator.SetSlopeAngleEnd(vertical.SegmentBeam, slopeValue.Value);
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    

    /// <summary>
    /// Top and bottom studs take the host slope unless their plate is rotated by slope, in which
    /// case they take 0; for a bottom stud with a host slope of 0.2 and no bottom rotation the
    /// result is 0.2. Other studs follow their opening's rules, and defaultSlopeValue is used when
    /// the segment belongs to no opening.
    /// </summary>
    private double GetSlopevalueFromJoiningElement(LineBeamAndSegmentUID joinsToHor, bool bottomRotateBySlope,
        bool topRotateBySlope, double frameHostSlope,
        double defaultSlopeValue)
    {
        double slopeValue;
        if (joinsToHor.TypeOfStud == StudType.BottomStud)
        {
            if (!bottomRotateBySlope)
            {
                slopeValue = frameHostSlope;
            }
            else
            {
                slopeValue = 0;
            }
        }
        else if (joinsToHor.TypeOfStud == StudType.TopStud)
        {
            if (!topRotateBySlope)
            {
                slopeValue = frameHostSlope;
            }
            else
            {
                slopeValue = 0;
            }
        }
        else
        {
            //SLOPE SYNC WITH OPENING

            var openingBySegmentUid = FrameOpeningUtils.SearchFrameOpeningBySegmentUid(_totalWallFrame, joinsToHor.SegmentUID);

            if (openingBySegmentUid != null)
            {
                // Sill-like and header-like studs each follow their own shaft-and-move-vertically
                // check, and any other stud in an opening follows whether the opening as a whole
                // is shaft-like.
                if (joinsToHor.TypeOfStud.IsSillLikeStud())
                {
                    if (openingBySegmentUid.IsSillShaftLikeAndMoveVertically())
                    {
                        slopeValue = frameHostSlope;
                    }
                    else
                    {
                        slopeValue = 0;
                    }
                }
                else if (joinsToHor.TypeOfStud.IsHeaderLikeStud())
                {
                    if (openingBySegmentUid.IsHeaderShaftLikeAndMoveVertically())
                    {
                        slopeValue = frameHostSlope;
                    }
                    else
                    {
                        slopeValue = 0;
                    }
                }
                else
                {
                    var isShaftLikeOpening = openingBySegmentUid.OpeningInfo.IsShaftLikeOpening;
                    if (isShaftLikeOpening)
                    {
                        slopeValue = frameHostSlope;
                    }
                    else
                    {
                        slopeValue = 0;
                    }
                }
            }
            else
            {
                slopeValue = defaultSlopeValue;
            }
        }

        return slopeValue;
    }

    /// <summary>
    /// Returns null when the segment belongs to neither an opening nor a nogging manager, so the
    /// caller leaves that angle unchanged. The opening rules run first and the nogging rule second,
    /// so a nogging result overrides them. For example, a sill in an opening that isn't shaft-like
    /// and moving vertically gives 0, but if that segment also sits in a nogging manager without
    /// RotateBySlope the result becomes the host slope.
    /// </summary>
    private double? GetSlopevalueFromJoiningElementV2(LineBeamAndSegmentUID joinsToHor, double frameHostSlope)
    {
        double? slopeValue = default;
        var openingBySegmentUid = FrameOpeningUtils.SearchFrameOpeningBySegmentUid(_totalWallFrame, joinsToHor.SegmentUID);

        if (openingBySegmentUid != null)
        {
            if (joinsToHor.TypeOfStud.IsSillLikeStud())
            {
                if (openingBySegmentUid.IsSillShaftLikeAndMoveVertically())
                {
                    slopeValue = frameHostSlope;
                }
                else
                {
                    slopeValue = 0;
                }
            }
            else if (joinsToHor.TypeOfStud.IsHeaderLikeStud())
            {
                if (openingBySegmentUid.IsHeaderShaftLikeAndMoveVertically())
                {
                    slopeValue = frameHostSlope;
                }
                else
                {
                    slopeValue = 0;
                }
            }
            else
            {
                var isShaftLikeOpening = openingBySegmentUid.OpeningInfo.IsShaftLikeOpening;
                if (isShaftLikeOpening)
                {
                    slopeValue = frameHostSlope;
                }
                else
                {
                    slopeValue = 0;
                }
            }
        }

        // A segment found in a nogging manager gets 0 when its noggings rotate by slope and the
        // host slope otherwise.
        var noggingsManager = _totalWallFrame.NoggingManagers.FindNoggingManagerContainingSegment(joinsToHor.SegmentUID);
        if (noggingsManager != null)
        {
            if (noggingsManager.Settings.Settings.RotateBySlope)
            {
                slopeValue = 0;
            }
            else
            {
                slopeValue = frameHostSlope;
            }
        }
        return slopeValue;
    }

}
