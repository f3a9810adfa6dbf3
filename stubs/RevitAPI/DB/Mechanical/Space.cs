// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Mechanical.Space, an MEP space.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        public Space(Document document)
            : base(document)
        {
        }

        public Architecture.Room Room { get; set; }
    }
}
