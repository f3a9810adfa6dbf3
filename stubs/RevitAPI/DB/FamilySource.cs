// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilySource.
namespace Autodesk.Revit.DB
{
    public enum FamilySource
    {
        Project = 0,
        Family = 1,
    }
}
