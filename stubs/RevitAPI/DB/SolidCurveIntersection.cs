// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SolidCurveIntersection (no solid modelling: no segments).
namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersection : APIObject
    {
        public int SegmentCount => 0;

        public Curve GetCurveSegment(int index) => throw new System.ArgumentOutOfRangeException(nameof(index));
    }
}
