// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TextNoteType, the type of a text note.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
        public TextNoteType(Document document)
            : base(document)
        {
        }
    }
}
