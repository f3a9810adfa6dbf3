// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Wall.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public Wall(Document document)
            : base(document)
        {
        }
    }
}
