// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Connector, a connector of an MEP element.
namespace Autodesk.Revit.DB
{
    public class Connector : APIObject
    {
        public XYZ Origin { get; set; } = XYZ.Zero;

        /// <summary>The element the connector belongs to.</summary>
        public Element Owner { get; set; }

        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Invalid;

        public double Width { get; set; }

        public double Height { get; set; }

        public double Radius { get; set; }

        public MEPConnectorInfo ConnectorInfo { get; set; } = new MEPConnectorInfo();

        public MEPConnectorInfo GetMEPConnectorInfo() => ConnectorInfo;
    }
}
