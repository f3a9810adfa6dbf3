// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ConnectorProfileType, the profile of a connector.
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
        Rectangular = 1,
        Oval = 2,
    }
}
