namespace EltaTo.Revit.Extentions.Common.Controls.Modify3.Controllers
{
    /// <summary>
    /// Sort and filter controller of the third browser generation; a browser exposes it through
    /// IBidBrowserSortFilter3.
    /// </summary>
    public class SortFilterController3
    {
    }
}
