// Stand-in for the host API (RevitAPI): Autodesk.Revit.ApplicationServices.ProductType, the edition of the host.
namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType
    {
        Unknown = 0,
        Revit = 1,
        MEP = 2,
        Architecture = 3,
        Structure = 4,
        LT = 5,
    }
}
