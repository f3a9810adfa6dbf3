using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The outline of a frame's profile as a polygon in the frame's plane, measured along its
    /// left-to-right and bottom-to-top directions, to tell whether a point lies within the frame.
    /// </summary>
    public class FramePolygon
    {
        private const double Tolerance = 1e-6;

        private readonly List<UV> _vertices;

        private readonly XYZ _leftToRight;

        private readonly XYZ _bottomToTop;

        public FramePolygon(IEnumerable<Curve> outline, XYZ leftToRight, XYZ bottomToTop)
        {
            _leftToRight = leftToRight.Normalize();
            _bottomToTop = bottomToTop.Normalize();
            _vertices = new List<UV>();
            foreach (XYZ point in OrderCurves(outline.ToList()).SelectMany(c => c.Tessellate()))
            {
                UV vertex = ToPlane(point);
                if (!_vertices.Any() || !vertex.IsAlmostEqualTo(_vertices[_vertices.Count - 1]))
                {
                    _vertices.Add(vertex);
                }
            }
        }

        /// <summary>
        /// The polygon of the profile of the frame's layer that the updater frames.
        /// </summary>
        public static FramePolygon GetFramePolygon(FramingUpdater updater)
        {
            FrameVectors frameVectors = updater._frameManager?.FrameHost?.Fv ?? updater._frame?.CommonWallFrameInfo?.FrameV;
            CurveArray profile = updater.FrameHostProfile?.Profile;
            if (frameVectors == null || profile == null)
            {
                return null;
            }

            return new FramePolygon(profile.Cast<Curve>(), frameVectors.LeftToRight, frameVectors.BottomToTop);
        }

        /// <summary>
        /// The point, seen across the frame, lies inside the outline. A point on the outline counts
        /// as inside only with includeBoundary.
        /// </summary>
        public bool IsPointInFrame(XYZ point, bool includeBoundary = false)
        {
            if (_vertices.Count < 3)
            {
                return false;
            }

            UV p = ToPlane(point);
            bool inside = false;
            for (int i = 0, j = _vertices.Count - 1; i < _vertices.Count; j = i++)
            {
                UV a = _vertices[i];
                UV b = _vertices[j];
                if (IsOnSegment(p, a, b))
                {
                    return includeBoundary;
                }

                if ((a.V > p.V) != (b.V > p.V) && p.U < (b.U - a.U) * (p.V - a.V) / (b.V - a.V) + a.U)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        private UV ToPlane(XYZ point)
        {
            return new UV(point.DotProduct(_leftToRight), point.DotProduct(_bottomToTop));
        }

        private static bool IsOnSegment(UV p, UV a, UV b)
        {
            UV ab = b - a;
            UV ap = p - a;
            double length = ab.GetLength();
            if (length < Tolerance)
            {
                return ap.GetLength() < Tolerance;
            }

            double cross = ab.U * ap.V - ab.V * ap.U;
            double along = (ap.U * ab.U + ap.V * ab.V) / length;
            return Math.Abs(cross) / length < Tolerance && along >= -Tolerance && along <= length + Tolerance;
        }

        /// <summary>
        /// The curves one after the other around the outline, each turned to start where the one
        /// before ends.
        /// </summary>
        private static List<Curve> OrderCurves(List<Curve> curves)
        {
            var ordered = new List<Curve>();
            var left = new List<Curve>(curves);
            while (left.Any())
            {
                Curve next = left[0];
                if (ordered.Any())
                {
                    XYZ end = ordered[ordered.Count - 1].GetEndPoint(1);
                    next = left.OrderBy(c => Math.Min(c.GetEndPoint(0).DistanceTo(end), c.GetEndPoint(1).DistanceTo(end))).First();
                    left.Remove(next);
                    if (next.GetEndPoint(1).DistanceTo(end) < next.GetEndPoint(0).DistanceTo(end))
                    {
                        next = next.CreateReversed();
                    }
                }
                else
                {
                    left.Remove(next);
                }

                ordered.Add(next);
            }

            return ordered;
        }
    }
}
