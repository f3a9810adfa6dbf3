// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TextNote.
namespace Autodesk.Revit.DB
{
    public class TextNote : TextElement
    {
        public TextNote(Document document)
            : base(document)
        {
        }
    }
}
