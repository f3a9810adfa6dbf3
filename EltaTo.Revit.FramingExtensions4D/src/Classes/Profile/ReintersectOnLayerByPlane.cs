using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Reads a host again at the plane of the layer framed: the face of the host that stands at
    /// the plane, and the sloped faces of the host (a top or bottom cut by a sloped roof or floor)
    /// at the top and bottom edges of the profile.
    /// </summary>
    public class ReintersectOnLayerByPlane
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The top and bottom edges of a profile, each with the sloped face of the host it lies
        /// on, when it lies on one.
        /// </summary>
        public class ProfileEdgeCurvesWithSlopedFaceInfo
        {
            public List<KeyValuePair<Curve, PlanarFace>> TopEdges { get; set; } = new List<KeyValuePair<Curve, PlanarFace>>();

            public List<KeyValuePair<Curve, PlanarFace>> BottomEdges { get; set; } = new List<KeyValuePair<Curve, PlanarFace>>();
        }

        /// <summary>
        /// The face of the host that runs along the plane nearest to it; null when the host has
        /// none.
        /// </summary>
        public Face CutWithPlaneGetTopFace(Element host, Plane plane)
        {
            return GetPlanarFaces(host)
                .Where(x => x.FaceNormal.CrossProduct(plane.Normal).IsZeroLength())
                .OrderBy(x => System.Math.Abs((x.Origin - plane.Origin).DotProduct(plane.Normal)))
                .FirstOrDefault();
        }

        /// <summary>
        /// For each top and bottom edge of the profile, the face of the host across the plane that
        /// the edge lies on and that is sloped to the plane (neither along nor square to it).
        /// </summary>
        public ProfileEdgeCurvesWithSlopedFaceInfo SetProfileModelEdgeSlopes(Element host, Plane plane, ProfileCurveModel profile)
        {
            List<PlanarFace> sloped = GetPlanarFaces(host)
                .Where(x => !x.FaceNormal.CrossProduct(plane.Normal).IsZeroLength() && System.Math.Abs(x.FaceNormal.DotProduct(plane.Normal)) > Tolerance)
                .ToList();
            return new ProfileEdgeCurvesWithSlopedFaceInfo
            {
                TopEdges = Match(profile?.TopCurves, sloped),
                BottomEdges = Match(profile?.BottomCurves, sloped)
            };
        }

        private static List<KeyValuePair<Curve, PlanarFace>> Match(List<Curve> edges, List<PlanarFace> faces)
        {
            var result = new List<KeyValuePair<Curve, PlanarFace>>();
            foreach (Curve edge in edges ?? new List<Curve>())
            {
                XYZ middle = edge.Evaluate(0.5, true);
                PlanarFace face = faces
                    .Where(x => x.Project(middle) != null)
                    .OrderBy(x => System.Math.Abs((middle - x.Origin).DotProduct(x.FaceNormal)))
                    .FirstOrDefault();
                if (face != null)
                {
                    result.Add(new KeyValuePair<Curve, PlanarFace>(edge, face));
                }
            }

            return result;
        }

        private static List<PlanarFace> GetPlanarFaces(Element host)
        {
            return (host?.get_Geometry(new Options()) ?? Enumerable.Empty<GeometryObject>())
                .OfType<Solid>()
                .SelectMany(x => x.Faces.Cast<Face>())
                .OfType<PlanarFace>()
                .ToList();
        }
    }
}
