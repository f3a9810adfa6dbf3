/*
 * Holds the ordered list of sort-and-numbering steps as selectable items. FixItemsSort enforces
 * one ordering rule: the step that sorts connections by mark must come last.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortAndNumberingConfiguration
    {
        public List<MultiSelectSortNumberItemModel> Items { get; set; } = new List<MultiSelectSortNumberItemModel>();//inherits from property changed

        /// <summary>
        /// Moves the first SortStrConnectionsByMark entry to the end and keeps the others in order;
        /// for example, [A, Conn, B] becomes [A, B, Conn]. A null list, a missing entry or a null
        /// item is left untouched.
        /// </summary>
        public void FixItemsSort()
        {
            if(Items != null)
            {
                var index = Items.FindIndex(x => x?.Item == SortAndNumberingType.SortStrConnectionsByMark);

                if(index != -1)
                {
                    if(index != Items.Count - 1)//element jehst juz na samym koncu, nie ma sensu przesuwac
                    {
                        var item = Items[index];
                        Items.RemoveAt(index);
                        Items.Add(item);
                    }
                }
            }
        }
    }

}
