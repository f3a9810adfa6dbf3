// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationAncillaryType, the kind of a fabrication ancillary.
namespace Autodesk.Revit.DB
{
    public enum FabricationAncillaryType
    {
        Undefined = 0,
        RodLength = 1,
        StrutLength = 2,
        Other = 3,
    }
}
