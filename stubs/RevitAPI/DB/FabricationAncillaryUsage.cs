// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationAncillaryUsage, an ancillary a fabrication part uses.
namespace Autodesk.Revit.DB
{
    public class FabricationAncillaryUsage : APIObject
    {
        public FabricationAncillaryType Type { get; set; }

        public FabricationAncillaryUsageType UsageType { get; set; }

        public double Length { get; set; }

        public double AncillaryWidthOrDiameter { get; set; }
    }
}
