using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Reads a host's profile (a closed loop of curves in the frame's plane) as its bottom, its
    /// left and right sides and its top.
    /// </summary>
    public static class ProfileCurveModelAnalyzer
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The profile's loop split at its leftmost and its rightmost points into a lower and an
        /// upper chain, each running left to right: the lower chain is the bottom, the upper one
        /// the top; an upright curve at the start or end of a chain is a side, running bottom to
        /// top. The curves are first moved by the transform, when one is given (a floor's profile
        /// turned up like a wall's). With outerLoopOnly a profile that holds the loops of its
        /// openings too is read by its outer loop alone.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, Transform transform, XYZ leftToRight, XYZ bottomToTop, bool outerLoopOnly = false)
        {
            var curves = (profile?.Cast<Curve>() ?? Enumerable.Empty<Curve>())
                .Select(x => transform == null ? x : x.CreateTransformed(transform)).ToList();
            List<Curve> loop = outerLoopOnly ? GetOuterLoop(curves, leftToRight, bottomToTop) : Chain(curves);
            var bottom = new List<Curve>();
            var left = new List<Curve>();
            var right = new List<Curve>();
            var top = new List<Curve>();
            if (loop.Count == 0)
            {
                return new ProfileCurveModel(bottom, left, right, top);
            }

            double U(XYZ p) => p.DotProduct(leftToRight);
            double V(XYZ p) => p.DotProduct(bottomToTop);
            int start = IndexOfLowest(loop, x => U(x.GetEndPoint(0)) * 1e6 + V(x.GetEndPoint(0)));
            int end = IndexOfLowest(loop, x => -U(x.GetEndPoint(0)) * 1e6 + V(x.GetEndPoint(0)));
            var first = new List<Curve>();
            var second = new List<Curve>();
            for (int i = start; i != end; i = (i + 1) % loop.Count)
            {
                first.Add(loop[i]);
            }

            for (int i = end; i != start; i = (i + 1) % loop.Count)
            {
                second.Add(loop[i]);
            }

            // Both chains run left to right; the one lying lower is the bottom.
            second = second.Select(x => x.CreateReversed()).Reverse().ToList();
            double Height(List<Curve> chain) => chain.Count == 0 ? 0 : chain.Average(x => V(x.Evaluate(0.5, true)));
            List<Curve> lower = Height(first) <= Height(second) ? first : second;
            List<Curve> upper = lower == first ? second : first;
            foreach (List<Curve> chain in new[] { lower, upper })
            {
                bool isBottom = chain == lower;
                while (chain.Count > 0 && IsUpright(chain[0], leftToRight))
                {
                    left.Add(chain[0]);
                    chain.RemoveAt(0);
                }

                while (chain.Count > 0 && IsUpright(chain[chain.Count - 1], leftToRight))
                {
                    right.Add(chain[chain.Count - 1]);
                    chain.RemoveAt(chain.Count - 1);
                }

                (isBottom ? bottom : top).AddRange(chain);
            }

            left = left.OrderBy(x => V(x.GetEndPoint(0))).Select(x => V(x.GetEndPoint(1)) < V(x.GetEndPoint(0)) ? x.CreateReversed() : x).ToList();
            right = right.OrderBy(x => V(x.GetEndPoint(0))).Select(x => V(x.GetEndPoint(1)) < V(x.GetEndPoint(0)) ? x.CreateReversed() : x).ToList();
            return new ProfileCurveModel(bottom, left, right, top);
        }

        private static bool IsUpright(Curve curve, XYZ leftToRight)
        {
            return curve is Line line && System.Math.Abs(line.Direction.Normalize().DotProduct(leftToRight)) < Tolerance;
        }

        private static int IndexOfLowest(List<Curve> loop, System.Func<Curve, double> score)
        {
            int index = 0;
            for (int i = 1; i < loop.Count; i++)
            {
                if (score(loop[i]) < score(loop[index]))
                {
                    index = i;
                }
            }

            return index;
        }

        /// <summary>
        /// The curves ordered end to start from the first, each turned to run on from the one
        /// before, as far as they join.
        /// </summary>
        private static List<Curve> Chain(List<Curve> curves)
        {
            var rest = curves.ToList();
            var chain = new List<Curve>();
            if (rest.Count == 0)
            {
                return chain;
            }

            chain.Add(rest[0]);
            rest.RemoveAt(0);
            while (rest.Count > 0)
            {
                XYZ end = chain[chain.Count - 1].GetEndPoint(1);
                Curve next = rest.FirstOrDefault(x => x.GetEndPoint(0).IsAlmostEqualTo(end) || x.GetEndPoint(1).IsAlmostEqualTo(end));
                if (next == null)
                {
                    break;
                }

                rest.Remove(next);
                chain.Add(next.GetEndPoint(0).IsAlmostEqualTo(end) ? next : next.CreateReversed());
            }

            return chain;
        }

        /// <summary>
        /// Of the closed loops the curves make, the one reaching farthest across the frame.
        /// </summary>
        private static List<Curve> GetOuterLoop(List<Curve> curves, XYZ leftToRight, XYZ bottomToTop)
        {
            var rest = curves.ToList();
            List<Curve> outer = new List<Curve>();
            double widest = double.MinValue;
            while (rest.Count > 0)
            {
                List<Curve> loop = Chain(rest);
                rest = rest.Where(x => !loop.Any(y => y.GetEndPoint(0).IsAlmostEqualTo(x.GetEndPoint(0)) && y.GetEndPoint(1).IsAlmostEqualTo(x.GetEndPoint(1))
                    || y.GetEndPoint(0).IsAlmostEqualTo(x.GetEndPoint(1)) && y.GetEndPoint(1).IsAlmostEqualTo(x.GetEndPoint(0)))).ToList();
                var points = loop.Select(x => x.GetEndPoint(0)).ToList();
                double width = points.Max(p => p.DotProduct(leftToRight)) - points.Min(p => p.DotProduct(leftToRight))
                    + points.Max(p => p.DotProduct(bottomToTop)) - points.Min(p => p.DotProduct(bottomToTop));
                if (width > widest)
                {
                    widest = width;
                    outer = loop;
                }
            }

            return outer;
        }
    }
}
