// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyHostingBehavior.
namespace Autodesk.Revit.DB
{
    public enum FamilyHostingBehavior
    {
        Face = 0,
    }
}
