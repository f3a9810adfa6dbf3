// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationAncillaryUsageType, how a fabrication ancillary is used.
namespace Autodesk.Revit.DB
{
    public enum FabricationAncillaryUsageType
    {
        Undefined = 0,
        Strut = 1,
        Rod = 2,
        Other = 3,
    }
}
