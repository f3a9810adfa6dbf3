// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ChangePriority.
namespace Autodesk.Revit.DB
{
    public enum ChangePriority
    {
        GridsLevelsReferencePlanes = 0,
        FreeStandingComponents = 3,
    }
}
