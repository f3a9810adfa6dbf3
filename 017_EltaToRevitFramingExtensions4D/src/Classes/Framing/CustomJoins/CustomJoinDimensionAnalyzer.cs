using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Sizes of a block of members (a custom join laid from its end along an axis): its whole
    /// size, where its middle lies and where its last member stands, measured from the join end.
    /// </summary>
    public class CustomJoinDimensionAnalyzer : CustomJoinAnalyzer
    {
        public CustomJoinDimensionAnalyzer(CustomConnectionBase block, double currentLayerWidth, Document doc,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
            : base(block, currentLayerWidth, doc, null, null, familySymbolAndDimensionProvider)
        {
        }

        /// <summary>
        /// The size of the block along the axis: from the join end to the far side of its last
        /// member, or, with fromJoinEnd false, from the near side of its first member.
        /// </summary>
        public double GetCustomDimension(XYZ xAxis, XYZ yAxis, bool fromJoinEnd = true)
        {
            var ranges = GetItemRanges(xAxis, yAxis);
            if (ranges.Count == 0)
            {
                return 0;
            }
            double end = ranges.Max(x => x.End);
            return fromJoinEnd ? end : end - ranges.Min(x => x.Start);
        }

        /// <summary>
        /// Where the middle of the block's members lies: toCenter from the join end, toOuter from
        /// the middle to the far side of the last member (both 0 for an empty block).
        /// </summary>
        public void GetDistanceFromCenter(XYZ xAxis, XYZ yAxis, out double toOuter, out double toCenter)
        {
            toOuter = 0;
            toCenter = 0;
            var ranges = GetItemRanges(xAxis, yAxis);
            if (ranges.Count == 0)
            {
                return;
            }
            double start = ranges.Min(x => x.Start);
            double end = ranges.Max(x => x.End);
            toCenter = (start + end) / 2;
            toOuter = end - toCenter;
        }

        /// <summary>
        /// The member farthest from the join end, which members running through the block reach:
        /// the distance from the join end to its middle, its size along the axis (its flange) and
        /// its index in the block; 0, 0 and -1 for an empty block.
        /// </summary>
        public double GetPassThroughFromJoinEnd(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough, out int flangeElementIndex)
        {
            flangeOfElementThatStopsPassThrough = 0;
            flangeElementIndex = -1;
            var ranges = GetItemRanges(xAxis, yAxis);
            if (ranges.Count == 0)
            {
                return 0;
            }
            var last = ranges.OrderBy(x => x.Center).Last();
            flangeOfElementThatStopsPassThrough = last.End - last.Start;
            flangeElementIndex = last.Item.Index;
            return last.Center;
        }

        /// <summary>
        /// The block's members laid from a join end at the origin, with the distances of their
        /// near side, middle and far side along the axis. A diagonal brace has no size along it.
        /// </summary>
        private List<(CustomJoinItemAnalyzed Item, double Start, double Center, double End)> GetItemRanges(XYZ xAxis, XYZ yAxis)
        {
            var axis = xAxis.Normalize();
            ExternalToConnectionAxis = yAxis;
            return AnalyzeEnd(XYZ.Zero, xAxis, yAxis, -1)
                .Select(item =>
                {
                    double center = item.TranslationFromZeroXAxis.DotProduct(axis);
                    double half = item.Item.JoinItemDefinition.IsDiagonalBraceGroup
                        ? 0
                        : GetDimensionInXAxis(item.Item, item.Symbol) / 2;
                    return (item, center - half, center, center + half);
                })
                .ToList();
        }
    }
}
