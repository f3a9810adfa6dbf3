// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BuiltInCategory, the host's categories (negative ids).
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Dimensions = -2000260,
        OST_TextNotes = -2000300,
        OST_StructuralFraming = -2001320,
        OST_AnalyticalMember = -2009657,
    }
}
