// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSection.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public ViewSection(Document document)
            : base(document)
        {
        }
    }
}
