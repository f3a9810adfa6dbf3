using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// The outline of a part seen along its frame's normal, read from the part's planar face that
    /// faces that normal.
    /// </summary>
    public static class PartAnalyzer
    {
        /// <summary>
        /// The outer loop of the part's face that faces the frame's normal; empty when the part
        /// has no such face.
        /// </summary>
        public static List<Curve> GetPartProfile(Part part, FrameVectorBase fv)
        {
            return GetPartProfile(part, fv, out _);
        }

        /// <summary>
        /// The outer loop of the part's face that faces the frame's normal (the loop enclosing the
        /// largest area in the frame's plane); every loop of that face, holes included, is given
        /// out in profiles.
        /// </summary>
        public static List<Curve> GetPartProfile(Part part, FrameVectorBase fv, out List<List<Curve>> profiles)
        {
            profiles = new List<List<Curve>>();
            var face = GetFaceTowards(part, fv?.Normal);
            if (face == null)
            {
                return new List<Curve>();
            }

            profiles = face.GetEdgesAsCurveLoops().Select(loop => loop.ToList()).ToList();
            return profiles
                .OrderByDescending(loop => Math.Abs(GetAreaInPlane(loop, fv.LeftToRight, fv.BottomToTop)))
                .FirstOrDefault() ?? new List<Curve>();
        }

        private static PlanarFace GetFaceTowards(Element element, XYZ normal)
        {
            if (element == null || normal == null)
            {
                return null;
            }

            return GetSolids(element.get_Geometry(new Options()))
                .SelectMany(s => s.Faces.Cast<Face>())
                .OfType<PlanarFace>()
                .Select(f => new { Face = f, Dot = f.FaceNormal.Normalize().DotProduct(normal.Normalize()) })
                .Where(x => x.Dot > 1 - 1e-6)
                .OrderByDescending(x => x.Face.Area)
                .Select(x => x.Face)
                .FirstOrDefault();
        }

        private static IEnumerable<Solid> GetSolids(GeometryElement geometry)
        {
            if (geometry == null)
            {
                yield break;
            }

            foreach (var geometryObject in geometry)
            {
                if (geometryObject is Solid solid && solid.Faces.Size > 0)
                {
                    yield return solid;
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    foreach (var inner in GetSolids(instance.GetInstanceGeometry()))
                    {
                        yield return inner;
                    }
                }
            }
        }

        private static double GetAreaInPlane(List<Curve> loop, XYZ xAxis, XYZ yAxis)
        {
            var points = loop.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).ToList();
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                area += a.DotProduct(xAxis) * b.DotProduct(yAxis) - b.DotProduct(xAxis) * a.DotProduct(yAxis);
            }
            return area / 2;
        }
    }
}
