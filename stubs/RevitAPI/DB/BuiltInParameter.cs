// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BuiltInParameter, the host's parameters (negative ids).
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        PROJECT_NAME = -1006906,
        PROJECT_NUMBER = -1006904,
        STRUCTURAL_MATERIAL_TYPE = -1001330,
    }
}
