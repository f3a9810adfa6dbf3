// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ConnectorManager, the connectors of an MEP element.
namespace Autodesk.Revit.DB
{
    public class ConnectorManager : APIObject
    {
        public ConnectorSet Connectors { get; } = new ConnectorSet();
    }
}
