// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.StructuralInstanceUsage.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralInstanceUsage
    {
        Undefined = 0,
        Wall = 1,
        Column = 2,
        Girder = 3,
        Joist = 4,
        Purlin = 5,
        Brace = 6,
        HorizontalBracing = 7,
        KickerBracing = 8,
        TrussChord = 9,
        TrussWeb = 10,
        Other = 11,
        Automatic = 12,
    }
}
