// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MEPConnectorInfo, what an MEP connector is for.
namespace Autodesk.Revit.DB
{
    public class MEPConnectorInfo : APIObject
    {
        public bool IsPrimary { get; set; }

        public bool IsSecondary { get; set; }
    }
}
