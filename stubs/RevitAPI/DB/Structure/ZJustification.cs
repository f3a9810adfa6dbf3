// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.ZJustification.
namespace Autodesk.Revit.DB.Structure
{
    public enum ZJustification
    {
        Origin = 0,
    }
}
