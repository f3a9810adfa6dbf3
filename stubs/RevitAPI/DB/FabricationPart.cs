// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationPart, a fabrication part.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        public FabricationPart(Document document)
            : base(document)
        {
        }

        public int ServiceId { get; set; }

        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();

        public FabricationRodInfo RodInfo { get; } = new FabricationRodInfo();

        public FabricationHostedInfo HostedInfo { get; } = new FabricationHostedInfo();

        public List<FabricationAncillaryUsage> AncillaryUsages { get; } = new List<FabricationAncillaryUsage>();

        /// <summary>
        /// attachToStructure is ignored here and no rods are made; Revit attaches the hanger to
        /// structure when it is true.
        /// </summary>
        public static FabricationPart CreateHanger(Document document, FabricationServiceButton button, ElementId hostId, Connector connector, double distance, bool attachToStructure)
        {
            var hanger = new FabricationPart(document) { ServiceId = button.ServiceId, Category = Category.GetCategory(document, BuiltInCategory.OST_FabricationHangers) };
            hanger.HostedInfo.HostId = hostId;
            // The hanger stands on the host's line, the distance from the connector's end toward the other end.
            if (connector != null && document.GetElement(hostId)?.Location is LocationCurve { Curve: Line line })
            {
                XYZ along = line.GetEndPoint(0).DistanceTo(connector.Origin) <= line.GetEndPoint(1).DistanceTo(connector.Origin) ? line.Direction : line.Direction.Negate();
                hanger.Location = new LocationPoint(connector.Origin + along * distance);
            }

            return hanger;
        }

        public FabricationRodInfo GetRodInfo() => RodInfo;

        public FabricationHostedInfo GetHostedInfo() => HostedInfo;

        public IList<FabricationAncillaryUsage> GetPartAncillaryUsage() => AncillaryUsages.ToList();
    }
}
