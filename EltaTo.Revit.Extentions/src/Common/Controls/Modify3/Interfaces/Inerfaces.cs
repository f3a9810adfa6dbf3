/*
 * Declares Modify3 contracts: one exposes a SortFilterController3, one rebuilds a tree from
 * grouping fields, and one holds key-value row filters and a string sort list.
 */
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Common.Controls.Modify3.Controllers;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify3.Interfaces
{
    public interface IBidBrowserSortFilter3
    {
        SortFilterController3 SortFilterController { get; set; }
    }
    /// <summary>
    /// Unlike the parameterless BIDGUI ITreeViewController, this one takes the grouping fields.
    /// </summary>
    public interface ITreeViewController
    {
        void UpdateTree(List<string> groupFields);
    }
    public interface IBidBrowserSort
    {
        List<KeyValue> RowFilter { get; set; }
        List<KeyValue> RowFilterGrid { get; set; }
        List<string> Sort { get; set; }
    }
}
