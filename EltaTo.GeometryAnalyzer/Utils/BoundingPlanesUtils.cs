using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.Utils
{
    /// <summary>
    /// The planes that bound a line-based member and the box solid they enclose.
    /// </summary>
    public static class BoundingPlanesUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The six planes around the member, along its line (Left at the start, Right at the end),
        /// across its facing (Front, Back) and across both (Top, Bottom), fitted to its geometry
        /// (or its bounding box when it has none); placed by partPositionTransform when one is
        /// given. With checkIfOrthogonallyAligned, null for a member whose axes do not run along
        /// the placement's (or the model's) axes. Null for a member without a line.
        /// </summary>
        public static BoundingPlanes CreateBoundingPlanes(Element element, Transform partPositionTransform, bool checkIfOrthogonallyAligned)
        {
            if (!((element?.Location as LocationCurve)?.Curve is Line line))
            {
                return null;
            }

            XYZ x = line.Direction.Normalize();
            XYZ facing = (element as FamilyInstance)?.FacingOrientation;
            XYZ y = facing == null ? null : facing - x * facing.DotProduct(x);
            if (y == null || y.IsZeroLength())
            {
                y = Math.Abs(x.Z) > 1 - Tolerance ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(x);
            }

            y = y.Normalize();
            XYZ z = x.CrossProduct(y).Normalize();
            List<XYZ> points = GetPoints(element);
            if (points.Count == 0)
            {
                return null;
            }

            XYZ origin = line.GetEndPoint(0);
            double Min(XYZ axis) => points.Min(p => (p - origin).DotProduct(axis));
            double Max(XYZ axis) => points.Max(p => (p - origin).DotProduct(axis));
            Transform placement = partPositionTransform ?? Transform.Identity;
            if (checkIfOrthogonallyAligned && !new[] { x, y, z }.All(a => IsAlongAxis(placement.OfVector(a), placement)))
            {
                return null;
            }

            Plane Bound(XYZ axis, bool outward) =>
                Plane.CreateByNormalAndOrigin(placement.OfVector(outward ? axis : axis.Negate()),
                    placement.OfPoint(origin + axis * (outward ? Max(axis) : Min(axis))));

            return new BoundingPlanes
            {
                Left = Bound(x, false),
                Right = Bound(x, true),
                Back = Bound(y, false),
                Front = Bound(y, true),
                Bottom = Bound(z, false),
                Top = Bound(z, true)
            };
        }

        /// <summary>
        /// The box that the six planes enclose; null when a plane is missing or two of them do not
        /// cross.
        /// </summary>
        public static Solid GetSolid(this BoundingPlanes planes)
        {
            if (planes == null || new[] { planes.Left, planes.Right, planes.Front, planes.Back, planes.Top, planes.Bottom }.Any(p => p == null))
            {
                return null;
            }

            var bottom = new List<XYZ>
            {
                Intersect(planes.Left, planes.Back, planes.Bottom),
                Intersect(planes.Right, planes.Back, planes.Bottom),
                Intersect(planes.Right, planes.Front, planes.Bottom),
                Intersect(planes.Left, planes.Front, planes.Bottom)
            };
            XYZ top = Intersect(planes.Left, planes.Back, planes.Top);
            return bottom.Any(p => p == null) || top == null ? null : CreatePrism(bottom, top - bottom[0]);
        }

        /// <summary>
        /// The prism swept by the flat polygon along the vector: its two ends and a side a
        /// polygon edge, with the volume of the sweep.
        /// </summary>
        public static Solid CreatePrism(List<XYZ> polygon, XYZ extrusion)
        {
            XYZ areaVector = XYZ.Zero;
            for (int i = 0; i < polygon.Count; i++)
            {
                areaVector += polygon[i].CrossProduct(polygon[(i + 1) % polygon.Count]);
            }

            areaVector *= 0.5;
            if (areaVector.IsZeroLength() || extrusion.IsZeroLength())
            {
                return new Solid(null, null, 0);
            }

            var faces = new List<Face>
            {
                Face(polygon.AsEnumerable().Reverse().ToList()),
                Face(polygon.Select(p => p + extrusion).ToList())
            };
            for (int i = 0; i < polygon.Count; i++)
            {
                XYZ a = polygon[i];
                XYZ b = polygon[(i + 1) % polygon.Count];
                faces.Add(Face(new List<XYZ> { a, b, b + extrusion, a + extrusion }));
            }

            return new Solid(faces, null, Math.Abs(areaVector.DotProduct(extrusion)));
        }

        private static PlanarFace Face(List<XYZ> corners)
        {
            XYZ normal = (corners[1] - corners[0]).CrossProduct(corners[2] - corners[0]);
            normal = normal.IsZeroLength() ? XYZ.BasisZ : normal.Normalize();
            var edges = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Count])).ToList();
            return new PlanarFace(Plane.CreateByNormalAndOrigin(normal, corners[0]), new List<CurveLoop> { CurveLoop.Create(edges) });
        }

        private static XYZ Intersect(Plane a, Plane b, Plane c)
        {
            double det = a.Normal.DotProduct(b.Normal.CrossProduct(c.Normal));
            if (Math.Abs(det) < Tolerance)
            {
                return null;
            }

            return (b.Normal.CrossProduct(c.Normal) * a.Normal.DotProduct(a.Origin)
                    + c.Normal.CrossProduct(a.Normal) * b.Normal.DotProduct(b.Origin)
                    + a.Normal.CrossProduct(b.Normal) * c.Normal.DotProduct(c.Origin)) / det;
        }

        private static List<XYZ> GetPoints(Element element)
        {
            var points = element.get_Geometry(new Options())?.OfType<Solid>()
                .SelectMany(s => s.Edges.Cast<Edge>().SelectMany(e => e.Tessellate()))
                .ToList() ?? new List<XYZ>();
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (points.Count == 0 && box != null)
            {
                foreach (double px in new[] { box.Min.X, box.Max.X })
                foreach (double py in new[] { box.Min.Y, box.Max.Y })
                foreach (double pz in new[] { box.Min.Z, box.Max.Z })
                {
                    points.Add(new XYZ(px, py, pz));
                }
            }

            return points;
        }

        private static bool IsAlongAxis(XYZ vector, Transform placement)
        {
            return new[] { placement.BasisX, placement.BasisY, placement.BasisZ }
                .Any(axis => Math.Abs(Math.Abs(vector.Normalize().DotProduct(axis.Normalize())) - 1) < 1e-6);
        }
    }
}
