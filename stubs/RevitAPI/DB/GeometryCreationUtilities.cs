// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GeometryCreationUtilities, solids swept from planar profiles.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// The solid the planar loops sweep out along the direction over the distance: the profile face, the same face
        /// at the far end and one side face for each profile edge; its volume is the profile's area times the depth.
        /// </summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            XYZ offset = extrusionDir.Normalize() * extrusionDist;
            Plane plane = profileLoops[0].GetPlane();
            var start = new PlanarFace(plane, profileLoops);
            var end = new PlanarFace(Plane.CreateByNormalAndOrigin(plane.Normal, plane.Origin + offset),
                profileLoops.Select(l => CurveLoop.CreateViaTransform(l, Transform.CreateTranslation(offset))).ToList());
            var faces = new List<Face> { start, end };
            foreach (Curve edge in profileLoops.SelectMany(l => l))
            {
                XYZ p0 = edge.GetEndPoint(0), p1 = edge.GetEndPoint(1);
                var side = new List<Curve>
                {
                    Line.CreateBound(p0, p1), Line.CreateBound(p1, p1 + offset), Line.CreateBound(p1 + offset, p0 + offset), Line.CreateBound(p0 + offset, p0),
                };
                faces.Add(new PlanarFace(Plane.CreateByNormalAndOrigin((p1 - p0).CrossProduct(offset).Normalize(), p0), new List<CurveLoop> { CurveLoop.Create(side) }));
            }

            return new Solid(faces, null, start.Area * System.Math.Abs(offset.DotProduct(plane.Normal)));
        }
    }
}
