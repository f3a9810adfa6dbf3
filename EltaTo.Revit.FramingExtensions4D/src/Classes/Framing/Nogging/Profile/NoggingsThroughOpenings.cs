/*
 * Groups a frame's openings into runs whose vertical spans overlap, and turns each run into one
 * pair of upright bounding lines. GetBounds drops openings that lack info or either side line,
 * sorts the rest by the left-to-right position of their left line's start, and then sweeps the
 * sorted list once. A run grows while the next opening's height range overlaps the range gathered
 * so far. Low and High read a side line's height range along BottomToTop. Upright rebuilds a side
 * line at its own place across the wall, over the run's full height range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
    /// <summary>
    /// Where the nogging limits join openings, the openings that stand side by side (their heights
    /// overlap) count as one: the bounds run from the left side of the leftmost to the right side
    /// of the rightmost, over the heights of all of them.
    /// </summary>
    public class NoggingsThroughOpenings
    {
        private readonly NoggingInfo _noggingInfo;

        public NoggingsThroughOpenings(NoggingInfo noggingInfo)
        {
            _noggingInfo = noggingInfo;
        }

        public List<JoinedOpeningsBounds> GetBounds(List<FrameOpening> openings, FrameVectorBase fv)
        {
            var result = new List<JoinedOpeningsBounds>();
            // Null or empty input gives an empty result. Sorting by the left line's start point
            // lets the sweep treat neighbours in the list as neighbours on the wall.
            var sides = (openings ?? new List<FrameOpening>())
                .Where(x => x?.OpeningInfo != null)
                .Select(x => new { Opening = x, Left = x.OpeningInfo.GetLeftLine(fv), Right = x.OpeningInfo.GetRightLine(fv) })
                .Where(x => x.Left != null && x.Right != null)
                .OrderBy(x => x.Left.GetEndPoint(0).DotProduct(fv.LeftToRight))
                .ToList();
            // i marks the first opening of the next run. Each pass of the outer loop adds one
            // bounds entry, then moves i past every opening the run took in.
            int i = 0;
            while (i < sides.Count)
            {
                var first = sides[i];
                var last = first;
                double low = Math.Min(Low(first.Left, fv), Low(first.Right, fv));
                double high = Math.Max(High(first.Left, fv), High(first.Right, fv));
                int j = i + 1;
                // When JoinOpenings is off or unset, the inner loop never runs, so each opening
                // gets its own bounds. The test compares against the run's range so far, not just
                // the previous opening. Example: A spans 0–2, B spans 1–3 and C spans 4–5, in that
                // order. B overlaps 0–2 and widens the run to 0–3. C starts at 4, which is not
                // below 3, so the result is [A..B] over 0–3 and [C] over 4–5. Only openings next
                // to each other in the sort order are joined.
                while (j < sides.Count && _noggingInfo?.Limits?.JoinOpenings == true &&
                       Math.Min(Low(sides[j].Left, fv), Low(sides[j].Right, fv)) < high &&
                       Math.Max(High(sides[j].Left, fv), High(sides[j].Right, fv)) > low)
                {
                    last = sides[j];
                    low = Math.Min(low, Math.Min(Low(last.Left, fv), Low(last.Right, fv)));
                    high = Math.Max(high, Math.Max(High(last.Left, fv), High(last.Right, fv)));
                    j++;
                }

                // Left comes from the first opening's left line and Right from the last opening's
                // right line, both stretched to low..high. The id is the first opening's.
                result.Add(new JoinedOpeningsBounds
                {
                    Left = Upright(first.Left.GetEndPoint(0), fv, low, high),
                    Right = Upright(last.Right.GetEndPoint(0), fv, low, high),
                    OpeningUid = first.Opening.OpeningInfo.OpeningUID
                });
                i = j;
            }

            return result;
        }

        private static double Low(Line line, FrameVectorBase fv) =>
            Math.Min(line.GetEndPoint(0).DotProduct(fv.BottomToTop), line.GetEndPoint(1).DotProduct(fv.BottomToTop));

        private static double High(Line line, FrameVectorBase fv) =>
            Math.Max(line.GetEndPoint(0).DotProduct(fv.BottomToTop), line.GetEndPoint(1).DotProduct(fv.BottomToTop));

        private static Line Upright(XYZ point, FrameVectorBase fv, double low, double high)
        {
            // Removes the point's component along BottomToTop, then adds BottomToTop scaled by low
            // and by high. The line keeps the point's place across the wall and spans the run's
            // height range.
            XYZ atZero = point - fv.BottomToTop * point.DotProduct(fv.BottomToTop);
            return Line.CreateBound(atZero + fv.BottomToTop * low, atZero + fv.BottomToTop * high);
        }

        /// <summary>
        /// The left and right bounds of openings joined into one, with the first opening's id.
        /// </summary>
        public class JoinedOpeningsBounds
        {
            public Line Left { get; set; }

            public Line Right { get; set; }

            public string OpeningUid { get; set; }
        }
    }
}
