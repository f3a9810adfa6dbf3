// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DirectShape.
namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        public DirectShape(Document document)
            : base(document)
        {
        }
    }
}
