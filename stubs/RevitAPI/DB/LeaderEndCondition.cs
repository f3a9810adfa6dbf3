// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LeaderEndCondition, how the end of a tag leader is held.
namespace Autodesk.Revit.DB
{
    public enum LeaderEndCondition
    {
        Attached = 0,
        Free = 1,
    }
}
