// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyHostingBehavior.
namespace Autodesk.Revit.DB
{
    public enum FamilyHostingBehavior
    {
        None = 0,
        Face = 5,
    }
}
