using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Writes how far the analytical lines of a frame's plates reach past their members' ends, as
/// measured on the frame's plane while the frame was built, onto the members.
/// </summary>
public class FrameElementsAnalyticalLinesOnFramePlane
{
    private const double Tolerance = 1e-6;
    private readonly TotalFrame _frame;
    private readonly FrameDatumPlane _datumPlane;
    private readonly Document _doc;

    public FrameElementsAnalyticalLinesOnFramePlane(TotalFrame frame, FrameDatumPlane datumPlane, Document doc)
    {
        _frame = frame;
        _datumPlane = datumPlane;
        _doc = doc;
    }

    /// <summary>
    /// A plate whose end stands, on the frame's plane, level with its segment's start takes the
    /// segment's start lengthening, and one level with the segment's end its end lengthening.
    /// </summary>
    public void SetAnalyticalCurvesOnFramePlane()
    {
        List<ProfileSegment> plates = _frame.GetTopPlateSegments();
        plates.AddRange(_frame.GetBottomPlateSegments(true));
        foreach (ProfileSegment segment in plates.Where(x => x?.ProfileCurve?.Curve != null))
        {
            XYZ start = _datumPlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
            XYZ end = _datumPlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
            XYZ direction = (end - start).Normalize();
            foreach (FamilyInstance beam in segment.GetAllBeams(_doc))
            {
                Curve location = (beam.Location as LocationCurve)?.Curve;
                if (location == null)
                    continue;

                XYZ beamStart = _datumPlane.PushPointsOnPlane(location.GetEndPoint(0));
                XYZ beamEnd = _datumPlane.PushPointsOnPlane(location.GetEndPoint(1));
                if (IsLevel(beamStart, start, direction) || IsLevel(beamEnd, start, direction))
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_START, segment.LengthenAnalyticalLines0);

                if (IsLevel(beamStart, end, direction) || IsLevel(beamEnd, end, direction))
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_END, segment.LengthenAnalyticalLines1);
            }
        }
    }

    private static bool IsLevel(XYZ point, XYZ segmentEnd, XYZ direction)
    {
        return Math.Abs((point - segmentEnd).DotProduct(direction)) < Tolerance;
    }
}
