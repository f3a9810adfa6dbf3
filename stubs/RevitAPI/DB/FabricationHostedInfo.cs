// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationHostedInfo, how a fabrication hanger is hosted.
namespace Autodesk.Revit.DB
{
    public class FabricationHostedInfo : APIObject
    {
        public ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public Line BearerCenterline { get; set; }

        public Line GetBearerCenterline() => BearerCenterline;
    }
}
