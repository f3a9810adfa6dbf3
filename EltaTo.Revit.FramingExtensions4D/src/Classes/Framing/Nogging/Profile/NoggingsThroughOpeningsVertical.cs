/*
 * Merges vertical nogging bounds of openings the same way as the opening-based variant, but works
 * on bound pairs already held as frame segments. GetBounds keeps only bounds whose left and right
 * both give a curve and sorts them by the left curve's start along LeftToRight. When joining is
 * on, it sweeps the list once, collecting neighbours whose height ranges overlap. Low and High
 * take the lowest and highest endpoint of both curves along BottomToTop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
    /// <summary>
    /// Where the nogging limits join openings, the vertical bounds of openings standing side by
    /// side (their heights overlap) are kept only at the outside of the row: the left bound of the
    /// leftmost and the right bound of the rightmost; the bounds between them are let go.
    /// </summary>
    public class NoggingsThroughOpeningsVertical
    {
        private readonly NoggingInfo _noggingInfo;

        public NoggingsThroughOpeningsVertical(NoggingInfo noggingInfo)
        {
            _noggingInfo = noggingInfo;
        }

        public List<FrameAsCurveModel.VerticalOpeningNoggingBounds> GetBounds(List<FrameAsCurveModel.VerticalOpeningNoggingBounds> bounds, FrameVectorBase fv)
        {
            var ordered = (bounds ?? new List<FrameAsCurveModel.VerticalOpeningNoggingBounds>())
                .Where(x => Curve(x?.Left) != null && Curve(x.Right) != null)
                .OrderBy(x => Curve(x.Left).GetEndPoint(0).DotProduct(fv.LeftToRight))
                .ToList();
            // With joining off, the filtered and sorted list is returned as is, one entry per kept
            // bound.
            if (_noggingInfo?.Limits?.JoinOpenings != true)
            {
                return ordered;
            }

            var result = new List<FrameAsCurveModel.VerticalOpeningNoggingBounds>();
            int i = 0;
            while (i < ordered.Count)
            {
                var first = ordered[i];
                var last = first;
                double low = Low(first, fv);
                double high = High(first, fv);
                int j = i + 1;
                // Overlap is tested against the run's accumulated range. Example: bounds with
                // heights 0–2, 1.5–4 and 3–5 all fall in one run. The third overlaps the widened
                // 0–4, even though it does not overlap the first.
                while (j < ordered.Count && Low(ordered[j], fv) < high && High(ordered[j], fv) > low)
                {
                    last = ordered[j];
                    low = Math.Min(low, Low(last, fv));
                    high = Math.Max(high, High(last, fv));
                    j++;
                }

                // The merged entry takes only Left from the first bound and Right from the last
                // bound of the run. A run of one gives back its own two sides.
                result.Add(new FrameAsCurveModel.VerticalOpeningNoggingBounds
                {
                    Left = first.Left,
                    Right = last.Right
                });
                i = j;
            }

            return result;
        }

        /// <summary>
        /// A null at any step of the chain (no bound, no segment, no profile curve) gives null. The
        /// filter in GetBounds uses that null to drop the bound.
        /// </summary>
        private static Curve Curve(Tuple<VerticalFrameSegment, string, string> bound) => bound?.Item1?.ProfileCurve?.GetCurve();

        /// <summary>
        /// Called only on bounds that passed the filter in GetBounds, so both curves are present
        /// here.
        /// </summary>
        private static double Low(FrameAsCurveModel.VerticalOpeningNoggingBounds bound, FrameVectorBase fv) =>
            new[] { Curve(bound.Left), Curve(bound.Right) }.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Min(x => x.DotProduct(fv.BottomToTop));

        private static double High(FrameAsCurveModel.VerticalOpeningNoggingBounds bound, FrameVectorBase fv) =>
            new[] { Curve(bound.Left), Curve(bound.Right) }.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Max(x => x.DotProduct(fv.BottomToTop));
    }
}
