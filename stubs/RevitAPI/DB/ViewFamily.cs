// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewFamily, the kind of view a view family type makes.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid,
        Section
    }
}
