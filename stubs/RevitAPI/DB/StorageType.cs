// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.StorageType, how a parameter keeps its value.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }
}
