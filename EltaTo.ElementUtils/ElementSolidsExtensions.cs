using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The solids of an element's geometry (instances taken in place) and the points they give.
    /// </summary>
    public static class ElementSolidsExtensions
    {
        /// <summary>
        /// True when the element's solids hold some volume.
        /// </summary>
        public static bool IsNonZeroVolume(this Element element)
        {
            return element.GetElementSolids().Sum(s => s.Volume) > 0;
        }

        /// <summary>
        /// The solids of the element that have a volume.
        /// </summary>
        public static List<Solid> GetElementSolids(this Element element)
        {
            var solids = new List<Solid>();
            var geometry = element.get_Geometry(new Options());
            if (geometry != null)
            {
                CollectSolids(geometry, solids);
            }
            return solids;
        }

        private static void CollectSolids(GeometryElement geometry, List<Solid> solids)
        {
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid && solid.Volume > 0)
                {
                    solids.Add(solid);
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    CollectSolids(instance.GetInstanceGeometry(), solids);
                }
            }
        }

        /// <summary>
        /// The middle of the box around all the element's solids; null when it has none.
        /// </summary>
        public static XYZ ComputeCenterBySolids(this Element element)
        {
            var boxes = element.GetElementSolids().Select(s => s.GetBoundingBox()).Where(b => b != null).ToList();
            if (boxes.Count == 0)
            {
                return null;
            }
            var min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z));
            var max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z));
            return (min + max) / 2;
        }

        /// <summary>
        /// The mean of the centroids of the element's solids; null when it has none.
        /// </summary>
        public static XYZ ComputeMeanCentroidBySolids(this Element element)
        {
            var centroids = element.GetElementSolids().Select(s => s.ComputeCentroid()).ToList();
            if (centroids.Count == 0)
            {
                return null;
            }
            return new XYZ(centroids.Average(p => p.X), centroids.Average(p => p.Y), centroids.Average(p => p.Z));
        }

        /// <summary>
        /// The largest planar face of the element's solids whose normal points along the
        /// direction; null when none does.
        /// </summary>
        public static PlanarFace GetBiggestFaceByDirection(this Element element, XYZ direction)
        {
            XYZ normal = direction.Normalize();
            return element.GetElementSolids()
                .SelectMany(s => s.Faces.Cast<Face>())
                .OfType<PlanarFace>()
                .Where(f => f.FaceNormal.IsAlmostEqualTo(normal))
                .OrderByDescending(f => f.Area)
                .FirstOrDefault();
        }
    }
}
