// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Result.
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Cancelled = 1,
        Succeeded = 0,
    }
}
