/*
 * Writes slope parameters onto framing members. For each member, Slope_Angle is the angle between
 * the member's direction and its horizontal projection, signed by whether it runs downward.
 * Slope_Angle_Flat is a slab host's own slope, used only when that slab is shape-edited and framed
 * horizontally, and 0 otherwise. Optionally the #-prefixed host-slope and start/end angles are
 * written from the frame's shared info. Writing is skipped entirely when the global host type is
 * FloorsThatSlope. The Document overload then always sets Z deltas and recalculates start and end
 * slopes, even when writing failed.
 */
using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

public static class SlopeAngleCalculator
{

    public static void SetSlopeWithGround(WallFramingManager frameManager, Document doc)
    {
        try
        {
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.FloorsThatSlope)
            {
                List<FamilyInstance> beams = frameManager.Frame.GetAllFrameBeams(doc, true, false);
                SetSlopeWithGround(frameManager, beams);
            }
        }
        catch
        {
            // ignored
        }

        // Runs outside the try, so the Z deltas and start/end slopes are updated even after a
        // failure above or when the host type skipped the writes.
        DeltaZFromProjectPersistedPoint.GetDeltaZSetter(frameManager, doc).SetZDeltas();
        new StartEndAngleIntersectionCalculator(frameManager.Frame,frameManager.FrameHost.Document).ReacalculateStartEndSlopesForRoofsFloors();
    }

    public static void SetSlopeWithGround(WallFramingManager frameManager, List<FamilyInstance> beams)
    {
        try
        {
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.FloorsThatSlope)
            {
                TotalFrame frame = frameManager.Frame;
                foreach (var beam in beams)
                {
                    // Members whose location curve gives no direction vector are left without
                    // slope parameters.
                    var elemVec = beam.GetVectorOfElementLocationCurve();
                    if (elemVec != null)
                    {
                        WriteSlopeWithGroundAndTAngles(beam, frame, frameManager.FrameHost, elemVec, true);
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    
    public static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, bool writeTAngles)
    {
        var elemVec = beam.GetVectorOfElementLocationCurve();

        WriteSlopeWithGroundAndTAngles(beam, frame, frameHost, elemVec, writeTAngles);
    }

    private static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, XYZ elemVec, bool writeTAngles)
    {
        // For a direction (1,0,1) the projection with Z set to 0 is (1,0,0), giving 45° in
        // whatever unit GetMinAngle uses; (1,0,-1) gives the same size, which the next step
        // negates.
        double slopeWithGroundAngle = AngleUtils.GetMinAngle(elemVec, elemVec.GetXYZWithZ(0));
        if (elemVec.Z < 0)
        {
            slopeWithGroundAngle = -slopeWithGroundAngle;
        }

        beam.SetParameterValue("Slope_Angle", slopeWithGroundAngle);
        beam.SetParameterValue("Slope_Angle_Flat", GetRealFrameHostSlopeWhenFramingFlatHorizontal(frameHost));

        if (writeTAngles)
        {
            // #Slope_Angle receives the host slope from the frame's shared info, not the member's
            // own angle computed above.
            var tAngle = frame.CommonWallFrameInfo.FrameHostSlope;
            var sAngle = BeamCreator.GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, elemVec);
            beam.SetParameterValue("#Slope_Angle", tAngle);
            beam.SetParameterValue("#Slope_T_Angle", sAngle);

            var bottomRotateBySlope = frame.IsBottomRotateBySlope();
            var topRotateBySlope = frame.IsTopRotateBySlope();
            var tSlopeEnd = frame.CommonWallFrameInfo.FrameHostSlope;
            // Start and end both begin at the host slope, and a plate rotated by slope sets its
            // end to 0; with a host slope of 0.3 and only the top rotated, start stays 0.3 and end
            // becomes 0.
            var tSlopeStart = tSlopeEnd;
            if (topRotateBySlope)
            {
                tSlopeEnd = 0;
            }

            if (bottomRotateBySlope)
            {
                tSlopeStart = 0;
            }

            beam.SetParameterValue("#Slope Angle Start", tSlopeStart);
            beam.SetParameterValue("#Slope Angle End", tSlopeEnd);
        }
        else
        {
            // Without T angles the two # slope values are reset to 0, while the start and end
            // values are left as they were.
            beam.SetParameterValue("#Slope_Angle", 0);
            beam.SetParameterValue("#Slope_T_Angle", 0);
        }
    }

    public static double GetRealFrameHostSlopeWhenFramingFlatHorizontal(FramingHost frameHost)
    {
        double realFrameHostSlope;
        // A null host or a host that isn't both slab-shape-edited and framed horizontally falls to
        // the else branch and yields 0.
        if (frameHost?.IsSlabShapeEditedAndFrameHorizontally() == true)
        {
            try
            {
                // The static flag shared with HostObjectUtilities is turned off only for this
                // vector calculation, and the finally block restores it even if the calculation
                // throws, so later callers see it on again.
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = false;

                var realFrameHostLocationCurve = HostObjectUtilities.GetHostObjectBottomToTopVector(frameHost.ParentHost);

                realFrameHostSlope = AngleUtils.GetRealAngle(realFrameHostLocationCurve.GetXYZWithZ(0),
                    realFrameHostLocationCurve);
            }
            finally
            {
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = true;
            }
        }
        else
        {
            return 0;
        }

        return realFrameHostSlope;
    }
    
}
