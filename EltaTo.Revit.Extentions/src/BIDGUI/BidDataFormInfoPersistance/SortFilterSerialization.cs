/*
 * Holds the saved sort columns and two row filter lists of a bid data control, and tests elements
 * against the row filter.
 */
using EltaTo.ElementExtentions.StorageClasses;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    public class SortFilterSerialization
    {
        public System.Collections.Generic.List<string> Sort;

        public System.Collections.Generic.List<KeyValue> RowFilter;

        public System.Collections.Generic.List<KeyValue> RowFilterGrid;

        public SortFilterSerialization()
        {

        }

        /// <summary>
        /// Returns true only when every RowFilter key's value string exactly equals the element's.
        /// An empty filter passes every element, while a null filter or any error returns false.
        /// </summary>
        public bool CheckElement(ElementExtentions.ElementInfoCS elementInfoA)
        {
            try
            {
                foreach (KeyValue kv in RowFilter)
                {
                    var elementValue = ElementExtentions.ElementInfoCS.GetValueString(elementInfoA, kv.Key);
                    if (elementValue != kv.Value) return false;
                }
                return true;
            }
            catch { }

            return false;
        }

    }
}
