using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.Utils
{
    /// <summary>
    /// Solids made from a profile's contour.
    /// </summary>
    public static class ProfileByVectorsUtils
    {
        /// <summary>
        /// The contour swept along the direction by depth to either side of it: the room around
        /// the profile in which members under it are searched. Null for a profile without a
        /// contour.
        /// </summary>
        public static Solid GetInflatedSolid(this ProfileByVectors profile, XYZ direction, double depth)
        {
            List<XYZ> polygon = profile?.ContourLoop?.Where(x => x != null)
                .SelectMany(x => x.Tessellate().Take(x.Tessellate().Count - 1))
                .ToList();
            if (polygon == null || polygon.Count < 3 || direction == null || direction.IsZeroLength())
            {
                return null;
            }

            XYZ offset = direction.Normalize() * depth;
            return BoundingPlanesUtils.CreatePrism(polygon.Select(p => p - offset).ToList(), offset * 2);
        }
    }
}
