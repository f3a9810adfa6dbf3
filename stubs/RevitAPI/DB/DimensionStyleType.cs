// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DimensionStyleType.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType
    {
        Linear,
        Angular,
        Radial,
        ArcLength,
        Diameter
    }
}
