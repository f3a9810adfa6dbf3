/*
 * Intersects a line with the curves of a profile curve model after projecting both onto a frame
 * datum plane, and gathers every hit into one list. The public Intersect projects the line once,
 * then passes AllCurves and, when the instance was built to include uncut lines as the ridge
 * factory does, the bottom and top uncut curves through the list-based overload, which appends to
 * a shared result. A positive lengthenDist lengthens each curve at both ends before it is
 * projected.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Intersect;

public class ProfileCurveModelIntersectManager
{
    /// <summary>
    /// When true, BottomCurvesUnCut and TopCurvesUnCut are intersected as well; it is only set
    /// through the constructor.
    /// </summary>
    private bool _includeUncutLines;

    public ProfileCurveModel ProfileCurveModel { get; set; }

    public FrameDatumPlane DatumnPlane { get; set;}

    public ProfileCurveModelIntersectManager(ProfileCurveModel curveModel, FrameDatumPlane frameDatumnPlane, bool includeUncutLines = false)
    {

        _includeUncutLines = includeUncutLines;
        ProfileCurveModel = curveModel;
        DatumnPlane = frameDatumnPlane;
    }

    /// <summary>
    /// Builds an instance that also intersects the uncut bottom and top curves.
    /// </summary>
    public static ProfileCurveModelIntersectManager GetIntersectorForRidge(ProfileCurveModel curveModel, FrameDatumPlane frameDatumnPlane)
    {
        return new ProfileCurveModelIntersectManager(curveModel, frameDatumnPlane, true);
    }


    public List<XYZ> Intersect(Line line, double lengthenDist = 0)
    {
        var result = new List<XYZ>();
        try
        {
            // The line is projected so it lies in the same plane as the projected curves; if the
            // projection is not a Line, the cast gives null and an empty list is returned.
            line = DatumnPlane.PushCurveOnPlane(line, false) as Line;
            if (ProfileCurveModel != null && line != null)
            {
                Intersect(ProfileCurveModel.AllCurves, line, ref result, lengthenDist);
                if (_includeUncutLines)
                {
                    Intersect(ProfileCurveModel.BottomCurvesUnCut, line, ref result, lengthenDist);
                    Intersect(ProfileCurveModel.TopCurvesUnCut, line, ref result, lengthenDist);
                }
            }
        }
        catch { }

        return result;

    }

    /// <summary>
    /// Appends to the caller's list rather than replacing it, so successive calls add up their
    /// points, and hits shared by adjoining curve ends are kept twice. An exception ends the loop
    /// but keeps the points already added.
    /// </summary>
    public void Intersect(List<Curve> curves, Line line, ref List<XYZ> result, double lengthenDist = 0)
    {
        try
        {
            if (curves != null && line != null)
            {
                List<XYZ> pts;
                foreach (var crv in curves)
                {
                    if (lengthenDist > 0)
                    {
                        // Both ends are lengthened by the same distance.
                        var curveLengthened = crv.LenthenCurve(lengthenDist, lengthenDist);
                        pts = DatumnPlane.PushCurveOnPlane(curveLengthened, false).GetIntersectPointsReal(line);
                    }
                    else
                    {
                        pts = DatumnPlane.PushCurveOnPlane(crv, false).GetIntersectPointsReal(line);
                    }

                    if (pts != null)
                    {
                        result.AddRange(pts);
                    }
                }
            }
        }
        catch { }
    }
}
