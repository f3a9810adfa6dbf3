/*
 * The list of sort-mark slots for one element category, kept in order.
 */
using EltaTo.Common.Model;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortElementsBySortMarkConfiguration
    {
        public List<PersistableConfigurationSelectItemModel> Items { get; set; } = new List<PersistableConfigurationSelectItemModel>();
    }
}
