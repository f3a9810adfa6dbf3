// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Document, a model that keeps its elements in memory.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Document : System.IDisposable
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1;

        public string Title { get; set; } = "Project1";

        public string PathName { get; set; } = string.Empty;

        public bool IsValidObject => true;

        internal ElementId AddElement(Element element)
        {
            var id = new ElementId(_nextId++);
            _elements[id] = element;
            return id;
        }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out Element element) ? element : null;

        public void Dispose()
        {
        }
    }
}
