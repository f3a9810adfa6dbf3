/*
 * Finds the start and end of a stud across a profile. A point is projected onto the profile plane,
 * an unbound line through it along the frame's bottom-to-top direction is intersected with the
 * profile by the inherited Intersect, and the two extreme hits are projected back onto the plane.
 * ProfilePlane keeps its own field, so reassigning it changes where points are projected but not
 * the base DatumnPlane.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Intersect;

public class ProfileIntersectionProvider : IntersectManager, IProfileIntersectionProvider
{
    private FrameDatumPlane _plane;

    /// <inheritdoc />
    public FrameDatumPlane ProfilePlane
    {
        get
        {
            return _plane;
        }

        set
        {
            _plane = value;
        }
    }

    public ProfileIntersectionProvider(CurveArray profile, FrameDatumPlane plane) : base(profile, plane)
    {
        _plane = plane;
    }

    public void ProvideIntersection(Document doc, XYZ lineStartPoint, XYZ frameBottomToTopDirection, out XYZ startPoint, out XYZ endPoint)
    {
        // Both outputs stay null if nothing is hit or any step throws.
        startPoint = null;
        endPoint = null;
        try
        {
            var horizontalStudLine = LineUtils.NewLineUnbound(_plane.PushPointsOnPlane(lineStartPoint), frameBottomToTopDirection);
            var pts = Intersect(horizontalStudLine);
            if (pts != null && pts.Count > 0)
            {
                var dirOrderComparer = new XYZ_ByDirectionComparer(frameBottomToTopDirection);
                // Sorting along the direction puts the extreme hits first and last, so inner hits
                // are ignored; with a single hit, start and end are the same point.
                pts.Sort(dirOrderComparer);
                startPoint = pts.First();
                endPoint = pts.Last();
                startPoint = _plane.PushPointsOnPlane(startPoint);
                endPoint = _plane.PushPointsOnPlane(endPoint);
            }
        }
        catch
        {
        }
    }
}
