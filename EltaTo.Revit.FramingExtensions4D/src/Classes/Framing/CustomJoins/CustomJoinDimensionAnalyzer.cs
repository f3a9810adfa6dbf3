using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Sizes of a custom join (a block of members) laid out along one axis from the join end:
    /// its total size, how far its first member's centre lies from either side, and where the
    /// last member that others connect to sits.
    /// </summary>
    public class CustomJoinDimensionAnalyzer
    {
        private readonly CustomJoinAnalyzer _analyzer;

        public CustomJoinDimensionAnalyzer(CustomConnectionBase customConnection, double currentLayerWidth, Document doc,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            _analyzer = customConnection == null
                ? null
                : new CustomJoinAnalyzer(customConnection, currentLayerWidth, doc, null, null, familySymbolAndDimensionProvider);
        }

        /// <summary>
        /// The block's size along xAxis: from the join end (or, without the first spacing, from
        /// the start of the nearest member) to the end of the farthest member. 0 for no block.
        /// </summary>
        public double GetCustomDimension(XYZ xAxis, XYZ yAxis, bool withFirstSpacing = true)
        {
            var items = Analyze(xAxis, yAxis);
            if (items.Count == 0)
            {
                return 0;
            }

            var end = items.Max(x => Distance(x.EndPoint, xAxis));
            var start = withFirstSpacing ? 0 : items.Min(x => Distance(x.StartPoint, xAxis));
            return end - start;
        }

        /// <summary>
        /// Distances along xAxis from the centre of the block's first member to the far end of
        /// the block (toEnd) and to its start (toStart).
        /// </summary>
        public void GetDistanceFromCenter(XYZ xAxis, XYZ yAxis, out double toEnd, out double toStart)
        {
            toEnd = 0;
            toStart = 0;
            var items = Analyze(xAxis, yAxis);
            if (items.Count == 0)
            {
                return;
            }

            var center = Distance(items[0].MidPoint, xAxis);
            toEnd = items.Max(x => Distance(x.EndPoint, xAxis)) - center;
            toStart = center - items.Min(x => Distance(x.StartPoint, xAxis));
        }

        /// <summary>
        /// Distance from the join end to the centre of the member that stops members passing
        /// through the block: the farthest member of a row (members joined to the previous one
        /// share its row, diagonal braces take no room). Gives its size along xAxis and its index
        /// among the block's members; -1 and 0 when the block has no such member.
        /// </summary>
        public double GetPassThroughFromJoinEnd(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough, out int flangeElementIndex)
        {
            flangeOfElementThatStopsPassThrough = 0;
            flangeElementIndex = -1;
            var stopping = Analyze(xAxis, yAxis)
                .Where(x => !x.Item.JoinItemDefinition.IsDiagonalBraceGroup
                            && x.Item.JoinItemDefinition.AllignType != JoinItemAllignType.JoinWithPrevious)
                .OrderBy(x => Distance(x.EndPoint, xAxis))
                .ThenBy(x => x.Index)
                .LastOrDefault();
            if (stopping == null)
            {
                return 0;
            }

            flangeOfElementThatStopsPassThrough = Distance(stopping.EndPoint, xAxis) - Distance(stopping.StartPoint, xAxis);
            flangeElementIndex = stopping.Index;
            return Distance(stopping.MidPoint, xAxis);
        }

        private List<CustomJoinItemAnalyzedData> Analyze(XYZ xAxis, XYZ yAxis)
        {
            if (_analyzer == null)
            {
                return new List<CustomJoinItemAnalyzedData>();
            }

            _analyzer.InitAxis(xAxis, yAxis);
            _analyzer.ExternalToConnectionAxis = yAxis;
            return _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
        }

        private static double Distance(XYZ point, XYZ xAxis)
        {
            return XYZ.Zero.GetDistanceInVerctorWithSign(point, xAxis);
        }
    }
}
