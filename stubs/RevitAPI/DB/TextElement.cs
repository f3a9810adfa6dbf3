// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TextElement.
namespace Autodesk.Revit.DB
{
    public class TextElement : Element
    {
        public TextElement(Document document)
            : base(document)
        {
        }
    }
}
