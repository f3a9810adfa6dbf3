// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleHorizontalAlignment, the alignment of a schedule column.
namespace Autodesk.Revit.DB
{
    public enum ScheduleHorizontalAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
