using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// Members and points measured by their distance to a plane.
    /// </summary>
    public static class DistanceToPlaneUtils
    {
        /// <summary>
        /// Lays the lowest and highest points on both planes (one line across the direction) and
        /// swaps them when the highest lies before the lowest along the direction.
        /// </summary>
        public static void FixLowestHighest(XYZ minToMaxDirection, ref XYZ lowest, ref XYZ highest, Plane plane, Plane plane2)
        {
            if (lowest == null || highest == null)
                return;
            lowest = plane2.PointProjectionOnPlane(plane.PointProjectionOnPlane(lowest));
            highest = plane2.PointProjectionOnPlane(plane.PointProjectionOnPlane(highest));
            if ((highest - lowest).DotProduct(minToMaxDirection) < 0)
            {
                XYZ temp = lowest;
                lowest = highest;
                highest = temp;
            }
        }

        /// <summary>
        /// Of the members' location curves, the end nearest the plane: its index (0 or 1), with
        /// its member; -1 and no member when none has a location curve.
        /// </summary>
        public static int GetEndPointClosestToPlane(Plane plane, List<FamilyInstance> beams, out FamilyInstance closest)
        {
            closest = null;
            int endIndex = -1;
            double minDistance = double.MaxValue;
            foreach (FamilyInstance beam in beams)
            {
                if (!(beam?.Location is LocationCurve locationCurve) || locationCurve.Curve == null)
                    continue;
                for (int i = 0; i < 2; i++)
                {
                    double distance = PlaneUtils.DistanceToPlane(plane, locationCurve.Curve.GetEndPoint(i));
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        endIndex = i;
                        closest = beam;
                    }
                }
            }
            return endIndex;
        }

        /// <summary>
        /// The member whose location curve has an end nearest the plane; null when none has one.
        /// </summary>
        public static FamilyInstance GetBeamClosestToPlane(Plane plane, List<FamilyInstance> beams)
        {
            GetEndPointClosestToPlane(plane, beams, out FamilyInstance closest);
            return closest;
        }
    }
}
