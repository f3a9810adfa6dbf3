using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    public static class FaceExtensions
    {
        /// <summary>
        /// The face's normal: a planar face's own, otherwise the normal at the middle of its
        /// parameter range.
        /// </summary>
        public static XYZ GetNormal(this Face f)
        {
            if (f is PlanarFace pf)
                return pf.FaceNormal;

            return f.ComputeNormal(new UV(0.5, 0.5));
        }

        /// <summary>
        /// The normal, mapped by t when transform is set and t is given; otherwise in the face's
        /// own space.
        /// </summary>
        public static XYZ GetNormal(this Face f, Transform t, bool transform)
        {
            var n = f.GetNormal();
            return transform && t != null ? t.OfVector(n) : n;
        }

        /// <summary>
        /// The middle of the face's edge points, mapped by t when one is given; null for a face
        /// without edges.
        /// </summary>
        public static XYZ GetFaceCenter(this Face f, Transform t)
        {
            var points = f.GetEdges().GetPoints().GetDistinctPoints();

            if (points.Count == 0)
                return null;

            var center = points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / points.Count;
            return t != null ? t.OfPoint(center) : center;
        }

        /// <summary>
        /// The origin of the face in its own space: a planar or cylindrical face's origin,
        /// otherwise its first edge point.
        /// </summary>
        public static XYZ GetNotTransformedOrigin(this Face f)
        {
            if (f is PlanarFace pf)
                return pf.Origin;
            if (f is CylindricalFace cf)
                return cf.Origin;

            return f.GetEdges().GetPoints().FirstOrDefault();
        }

        /// <summary>
        /// All edges of all the face's loops.
        /// </summary>
        public static List<Edge> GetEdges(this Face f)
        {
            var edges = new List<Edge>();

            foreach (EdgeArray loop in f.EdgeLoops)
            {
                foreach (Edge e in loop)
                    edges.Add(e);
            }

            return edges;
        }
    }
}
