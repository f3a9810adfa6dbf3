// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BooleanOperationsType, the kind of a boolean operation on solids.
namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union = 0,
        Difference = 1,
        Intersect = 2,
    }
}
