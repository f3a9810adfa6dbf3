using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The room a block of members takes in a frame: its members laid out as the block places
    /// them from a zero point, along the frame's left-to-right and bottom-to-top directions.
    /// </summary>
    public class BlockAnalyzer
    {
        private readonly CustomConnectionBase _block;
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public BlockAnalyzer(CustomConnectionBase block, TotalFrame frame, Document doc)
        {
            _block = block;
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// From the first member's outer face to the last one's, along the frame (left to right),
        /// or upward (bottom to top) when not along the frame.
        /// </summary>
        public double GetBlockWidth(bool alongFrame)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            GetExtent(alongFrame ? fv.LeftToRight : fv.BottomToTop, alongFrame, out double min, out double max);
            return max - min;
        }

        /// <summary>
        /// The box the block's members fill when laid from the origin.
        /// </summary>
        public OrientedXYZBox GetBox(XYZ blockOrigin)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            GetExtent(fv.LeftToRight, true, out double left, out double right);
            GetExtent(fv.BottomToTop, false, out double bottom, out double top);
            XYZ At(double x, double y) => blockOrigin + fv.LeftToRight * x + fv.BottomToTop * y;
            return new OrientedXYZBox(At(left, bottom), At(left, top), At(right, bottom), At(right, top), fv.Normal, fv.LeftToRight, false);
        }

        private void GetExtent(XYZ direction, bool widthAlong, out double min, out double max)
        {
            min = 0;
            max = 0;
            var items = Analyze();
            if (!items.Any())
            {
                return;
            }

            min = double.MaxValue;
            max = double.MinValue;
            foreach (var item in items)
            {
                XYZ translation = (item.TranslationFromZeroXAxis ?? XYZ.Zero) + (item.TranslationFromXAxisToYAxis ?? XYZ.Zero);
                double center = translation.DotProduct(direction);
                bool turned = item.Item?.JoinItemDefinition?.Rotate90 == true;
                double size = (widthAlong != turned ? item.Symbol?.B : item.Symbol?.H) ?? 0;
                min = System.Math.Min(min, center - size / 2);
                max = System.Math.Max(max, center + size / 2);
            }
        }

        private List<CustomJoinItemAnalyzed> Analyze()
        {
            if (_block?.Definition == null || _frame?.CommonWallFrameInfo?.FrameV == null)
            {
                return new List<CustomJoinItemAnalyzed>();
            }

            var fv = _frame.CommonWallFrameInfo.FrameV;
            var analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), _doc, null, null, null);
            return analyzer.AnalyzeT(XYZ.Zero, fv.LeftToRight, fv.Normal, fv.Normal, 0d) ?? new List<CustomJoinItemAnalyzed>();
        }
    }
}
