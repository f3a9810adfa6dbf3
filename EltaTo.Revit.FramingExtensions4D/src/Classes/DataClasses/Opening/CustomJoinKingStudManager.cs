using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The king studs of an opening read together with the custom connections they were laid
    /// by: how many there are on a side and the widths they take, items from the opening
    /// outward, their widths read from the types in the document for the framed layer.
    /// </summary>
    public class CustomJoinKingStudManager
    {
        private readonly Document _doc;

        private readonly double _layerWidth;

        public CustomJoinKingStudManager(KingStudManager kingStudManager, CustomKingType customKingType, Document doc, TotalFrame frame)
        {
            KingStudManager = kingStudManager;
            CustomKingType = customKingType;
            _doc = doc;
            _layerWidth = frame?.GetCurrentLayerWidth() ?? 0;
        }

        public KingStudManager KingStudManager { get; }

        public CustomKingType CustomKingType { get; }

        /// <summary>
        /// True when a king is laid on either side.
        /// </summary>
        public bool HasCount()
        {
            return HasCount(FrameSide.Left) || HasCount(FrameSide.Right);
        }

        public bool HasCount(FrameSide side)
        {
            return GetPlacedItems(side).Any();
        }

        /// <summary>
        /// The width of the king next to the opening on that side.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            var first = GetPlacedItems(side).FirstOrDefault();
            return first == null ? 0 : GetItemDimension(first);
        }

        /// <summary>
        /// The width of the outermost king on that side.
        /// </summary>
        public double GetLastItemDimension(FrameSide side)
        {
            var last = GetPlacedItems(side).LastOrDefault();
            return last == null ? 0 : GetItemDimension(last);
        }

        /// <summary>
        /// The width all the kings of that side take together.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            return GetPlacedItems(side).Sum(x => GetItemDimension(x) * x.JoinItemDefinition.Count);
        }

        private IEnumerable<CustomJoinItemWithType> GetPlacedItems(FrameSide side)
        {
            var connection = side == FrameSide.Right ? CustomKingType?.CustomKingTypeRight : CustomKingType?.CustomKingTypeLeft;
            return (connection?.Definition?.Items?.ToList() ?? new List<CustomJoinItemWithType>())
                .Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0);
        }

        private double GetItemDimension(CustomJoinItemWithType item)
        {
            return item.GetItemSideWidth(_doc, _layerWidth);
        }
    }
}
