/*
 * A selectable list entry wrapping a DisplayModel and shown by its Name; the sort-mark slot lists
 * hold these, and their Name is kept in step with Id elsewhere.
 */
using EltaTo.Common.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class PersistableConfigurationSelectItemModel : MultiSelectItemModel<DisplayModel>
    {
        public PersistableConfigurationSelectItemModel() : base()
        { }

        public override string DisplayName => Item.Name;

        public PersistableConfigurationSelectItemModel(DisplayModel item, bool isSelected) : base(isSelected, string.Empty, item) { }
    }
}
