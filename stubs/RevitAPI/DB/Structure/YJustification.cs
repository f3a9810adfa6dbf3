// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.YJustification.
namespace Autodesk.Revit.DB.Structure
{
    public enum YJustification
    {
        Origin = 0,
    }
}
