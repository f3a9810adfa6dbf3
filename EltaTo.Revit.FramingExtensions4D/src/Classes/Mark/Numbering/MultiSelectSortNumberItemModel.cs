/*
 * A selectable list entry wrapping one SortAndNumberingType value. Its displayed text is the
 * enum's description from EnumHellper.GetDescription plus GetPostfix.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class MultiSelectSortNumberItemModel : MultiSelectItemModel<SortAndNumberingType>
    {
        public MultiSelectSortNumberItemModel() : base()
        { }

        public override string DisplayName => EnumHellper.GetDescription(Item) + GetPostfix(Item);

        /// <summary>
        /// Returns an empty string for every value, so DisplayName is the description alone.
        /// </summary>
        private string GetPostfix(SortAndNumberingType item)
        {
            return string.Empty;
        }

        public MultiSelectSortNumberItemModel(SortAndNumberingType item, bool isSelected) : base(isSelected, string.Empty, item) { }
    }
}
