/*
 * Measures a point's distance to a plane as the length from the point to its projection from
 * ProjectionUtils, so the result is never negative.
 */
using EltaTo.Geometry;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class PlaneExtensions
    {
        public static double DistanceTo(this Plane plane, XYZ point)
        {
            return point.DistanceTo(ProjectionUtils.PointProjectionOnPlane(plane, point));
        }
    }
}
