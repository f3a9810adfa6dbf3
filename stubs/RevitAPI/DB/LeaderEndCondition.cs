// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LeaderEndCondition.
namespace Autodesk.Revit.DB
{
    public enum LeaderEndCondition
    {
        Attached = 0,
    }
}
