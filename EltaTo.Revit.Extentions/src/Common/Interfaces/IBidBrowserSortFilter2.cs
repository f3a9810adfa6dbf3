/*
 * Contract exposing a settable SortFilterController2 for Modify2 controls.
 */
using EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IBidBrowserSortFilter2
    {
        SortFilterController2 SortFilterController { get; set; }
    }
}
