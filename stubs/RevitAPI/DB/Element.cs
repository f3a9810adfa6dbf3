// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Element, the base of everything a document holds.
namespace Autodesk.Revit.DB
{
    public class Element : System.IDisposable
    {
        public Element(Document document)
        {
            Document = document;
            Id = document != null ? document.AddElement(this) : ElementId.InvalidElementId;
        }

        public ElementId Id { get; internal set; }

        public Document Document { get; }

        public virtual string Name { get; set; } = string.Empty;

        public bool IsValidObject { get; internal set; } = true;

        public void Dispose()
        {
        }
    }
}
