using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmer studs on both sides of an opening (laid as the trimmer studs of the top and
    /// bottom trimmers are): the trimmer kinds they are made of (items from the opening outward)
    /// and the widths these take.
    /// </summary>
    public class MainTrimmerStudManager : TrimmerStudManager
    {
        public CustomTrimmerType CustomTrimmerType { get; set; }

        public bool HasTrimmers()
        {
            return CustomTrimmerType?.HasTrimmers() == true;
        }

        /// <summary>
        /// The width of the trimmer next to the opening on that side.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            var first = GetPlacedItems(side).FirstOrDefault();
            return first == null ? 0 : GetItemDimension(first);
        }

        /// <summary>
        /// The width of the outermost trimmer on that side.
        /// </summary>
        public double GetLastItemDimension(FrameSide side)
        {
            var last = GetPlacedItems(side).LastOrDefault();
            return last == null ? 0 : GetItemDimension(last);
        }

        /// <summary>
        /// The width all the trimmers of that side take together.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            return GetPlacedItems(side).Sum(x => GetItemDimension(x) * x.JoinItemDefinition.Count);
        }

        /// <summary>
        /// The width the trimmers of the left side take together.
        /// </summary>
        public double GetWidthLeft()
        {
            return GetOffsetWidth(FrameSide.Left);
        }

        private IEnumerable<CustomJoinItemWithType> GetPlacedItems(FrameSide side)
        {
            var connection = CustomTrimmerType?.GetCustomConnection(side != FrameSide.Right);
            return (connection?.Definition?.Items?.ToList() ?? new List<CustomJoinItemWithType>())
                .Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0);
        }

        /// <summary>
        /// A trimmer turned by 90 degrees takes its depth across the frame.
        /// </summary>
        private static double GetItemDimension(CustomJoinItemWithType item)
        {
            var type = item.TypeDefinition;
            if (type == null)
            {
                return 0;
            }

            return item.JoinItemDefinition.Rotate90 ? type.Depth : type.Width;
        }
    }
}
