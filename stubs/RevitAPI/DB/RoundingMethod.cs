// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.RoundingMethod, how a shown value is rounded to its accuracy.
namespace Autodesk.Revit.DB
{
    public enum RoundingMethod
    {
        Nearest = 0,
        Up = 1,
        Down = 2,
    }
}
