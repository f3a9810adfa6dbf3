using System.Collections.Generic;
using EltaTo.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class FaceUtils
    {
        /// <summary>
        /// End points of all the face's edges, each once.
        /// </summary>
        public static List<XYZ> GetPointsOfFaceEadges(Face f)
        {
            return f.GetEdges().GetPoints().GetDistinctPoints();
        }

        /// <summary>
        /// The direction along line that leads from point into the face: a step of
        /// shortCurveTolerance that way still lands on the face. Null when neither way does.
        /// </summary>
        public static XYZ GetVectorToFaceInsideFromPointAndLine(XYZ point, Line line, Face f, double shortCurveTolerance)
        {
            var direction = line.Direction.Normalize();

            foreach (var d in new[] { direction, direction.Negate() })
            {
                var step = point + d * shortCurveTolerance;
                var projected = f.Project(step);

                if (projected != null && projected.XYZPoint.DistanceTo(step) < shortCurveTolerance / 2)
                    return d;
            }

            return null;
        }
    }
}
