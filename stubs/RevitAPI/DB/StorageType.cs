// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.StorageType.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        String = 0,
        ElementId = 1,
        Double = 2,
        Integer = 3,
        None = 4,
    }
}
