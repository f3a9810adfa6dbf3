// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleSortOrder, the order of a schedule sorting.
namespace Autodesk.Revit.DB
{
    public enum ScheduleSortOrder
    {
        Ascending = 0,
        Descending = 1,
    }
}
