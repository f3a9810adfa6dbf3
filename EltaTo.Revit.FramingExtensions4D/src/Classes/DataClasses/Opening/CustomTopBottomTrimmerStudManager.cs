using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmers above a header (or below a sill) of an opening laid by its custom trimmer
    /// blocks, one block a side.
    /// </summary>
    public class CustomTopBottomTrimmerStudManager
    {
        private readonly CustomTopBottomTrimmerType _trimmerType;
        private readonly Document _doc;
        private readonly TotalFrame _frame;

        /// <summary>
        /// The trimmer manager holds the studs the blocks lay; the sizes come from the blocks.
        /// </summary>
        public CustomTopBottomTrimmerStudManager(TrimmerStudManager trimmerStudManager, CustomTopBottomTrimmerType trimmerType,
            Document doc, TotalFrame frame)
        {
            _trimmerType = trimmerType;
            _doc = doc;
            _frame = frame;
        }

        /// <summary>
        /// The spacing before the first member of the side's trimmer block.
        /// </summary>
        public double GetFirstItemSpacing(FrameSide side)
        {
            return GetBlock(side)?.GetFirstItemSpacing() ?? 0;
        }

        /// <summary>
        /// The size along the frame of the first member of the side's trimmer block; 0 for a block
        /// without members.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            var block = GetBlock(side);
            var first = block?.Definition?.Items?.FirstOrDefault();
            if (first == null)
            {
                return 0;
            }

            var analyzer = new CustomJoinAnalyzer(block, _frame.GetCurrentLayerWidth(), _doc);
            return analyzer.GetDimensionInXAxis(first, analyzer.GetItemSymbol(first));
        }

        private CustomConnectionBase GetBlock(FrameSide side)
        {
            return side == FrameSide.Left ? _trimmerType?.Left : _trimmerType?.Right;
        }
    }
}
