// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Grid.
namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        public Grid(Document document)
            : base(document)
        {
        }
    }
}
