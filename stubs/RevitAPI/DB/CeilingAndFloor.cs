// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CeilingAndFloor.
namespace Autodesk.Revit.DB
{
    public class CeilingAndFloor : HostObject
    {
        public CeilingAndFloor(Document document)
            : base(document)
        {
        }
    }
}
