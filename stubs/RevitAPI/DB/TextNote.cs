// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TextNote, a text placed in a view; it keeps its text and point.
namespace Autodesk.Revit.DB
{
    public class TextNote : TextElement
    {
        public TextNote(Document document)
            : base(document)
        {
        }

        public string Text { get; set; } = string.Empty;

        public XYZ Coord => (Location as LocationPoint)?.Point;

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            new TextNote(document) { OwnerViewId = viewId, TypeId = typeId, Text = text ?? string.Empty, Location = new LocationPoint(position) };
    }
}
