using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The outline of a face as a profile: its edges sorted into bottom, left side, right side and
    /// top, seen with left to right and bottom to top as given.
    /// </summary>
    public static class ProfileCurveUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// An edge running up the face (along bottom to top) is a side, left or right by the side
        /// of the outline it bounds; every other edge is top or bottom by whether the outline lies
        /// below or above it. Bottom and top edges run and are ordered left to right, sides run and
        /// are ordered bottom to top. With outerLoopOnly the edges of holes are left out (the outer
        /// loop being the longest). Null without a face or edges.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(Face face, XYZ leftToRight, XYZ bottomToTop, bool outerLoopOnly)
        {
            var loops = face?.GetEdgesAsCurveLoops()?.Where(x => x.Any()).ToList();
            if (loops == null || loops.Count == 0 || leftToRight == null || bottomToTop == null)
            {
                return null;
            }

            var outer = loops.OrderByDescending(x => x.Sum(c => c.Length)).First();
            var curves = outerLoopOnly ? outer.ToList() : loops.SelectMany(x => x).ToList();

            // The outline's turning sense decides on which side of an edge the outline lies.
            double area = outer.Sum(c =>
            {
                var s = c.GetEndPoint(0);
                var e = c.GetEndPoint(1);
                return s.DotProduct(leftToRight) * e.DotProduct(bottomToTop) - e.DotProduct(leftToRight) * s.DotProduct(bottomToTop);
            });
            double sense = area < 0 ? -1 : 1;

            var bottom = new List<Curve>();
            var left = new List<Curve>();
            var right = new List<Curve>();
            var top = new List<Curve>();
            foreach (var curve in curves)
            {
                var d = curve.GetEndPoint(1) - curve.GetEndPoint(0);
                double dx = d.DotProduct(leftToRight);
                double dy = d.DotProduct(bottomToTop);
                double outwardX = dy * sense;
                double outwardY = -dx * sense;
                if (Math.Abs(dx) <= Tolerance * Math.Max(1, d.GetLength()))
                {
                    (outwardX < 0 ? left : right).Add(dy < 0 ? curve.CreateReversed() : curve);
                }
                else
                {
                    (outwardY > 0 ? top : bottom).Add(dx < 0 ? curve.CreateReversed() : curve);
                }
            }

            Func<Curve, double> along = c => c.Evaluate(0.5, true).DotProduct(leftToRight);
            Func<Curve, double> up = c => c.Evaluate(0.5, true).DotProduct(bottomToTop);
            return new ProfileCurveModel(bottom.OrderBy(along).ToList(), left.OrderBy(up).ToList(),
                right.OrderBy(up).ToList(), top.OrderBy(along).ToList());
        }
    }
}
