// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleFieldDisplayType, how a schedule field shows totals.
namespace Autodesk.Revit.DB
{
    public enum ScheduleFieldDisplayType
    {
        Standard = 0,
        Totals = 1,
        MinMax = 2,
        Max = 3,
        Min = 4,
    }
}
