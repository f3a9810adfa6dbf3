// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleFieldType, the kind of a schedule field.
namespace Autodesk.Revit.DB
{
    public enum ScheduleFieldType
    {
        Instance = 0,
        ElementType = 1,
        Count = 2,
        ViewBased = 3,
        Formula = 4,
        Percentage = 5,
        Room = 6,
        FromRoom = 7,
        ToRoom = 8,
        ProjectInfo = 9,
        Material = 10,
        MaterialQuantity = 11,
        RevitLinkInstance = 12,
        RevitLinkType = 13,
        StructuralMaterial = 14,
        Space = 15,
        Analytical = 16,
        CombinedParameter = 17,
        PhysicalInstance = 18,
        Area = 19,
    }
}
