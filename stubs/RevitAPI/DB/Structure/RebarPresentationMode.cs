// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.RebarPresentationMode.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarPresentationMode
    {
        All = 0,
        FirstLast = 1,
        Middle = 2,
    }
}
