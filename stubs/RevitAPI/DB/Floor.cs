// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Floor.
namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
        public Floor(Document document)
            : base(document)
        {
        }
    }
}
