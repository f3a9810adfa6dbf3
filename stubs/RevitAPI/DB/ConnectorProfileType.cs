// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ConnectorProfileType.
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Rectangular = 0,
        Round = 1,
        Oval = 2,
        Invalid = 3,
    }
}
