// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BuiltInParameter, the host's parameters (negative ids).
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        STRUCTURAL_MATERIAL_TYPE = -1001330,
    }
}
