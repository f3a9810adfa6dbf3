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

        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.METRIC;

        internal ElementId AddElement(Element element)
        {
            var id = new ElementId(_nextId++);
            _elements[id] = element;
            return id;
        }

        /// <summary>
        /// The elements the document holds, in the order they were added.
        /// </summary>
        internal IEnumerable<Element> Elements => _elements.Values;

        private ProjectInfo _projectInformation;

        public ProjectInfo ProjectInformation => _projectInformation ?? (_projectInformation = new ProjectInfo(this));

        /// <summary>
        /// Removes the elements; gives the ids of those that were there.
        /// </summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (var id in elementIds)
            {
                if (id != null && _elements.TryGetValue(id, out Element element))
                {
                    _elements.Remove(id);
                    element.IsValidObject = false;
                    deleted.Add(id);
                }
            }
            return deleted;
        }

        /// <summary>
        /// The element of the UniqueId, or null.
        /// </summary>
        public Element GetElement(string uniqueId)
        {
            foreach (var element in _elements.Values)
            {
                if (element.UniqueId == uniqueId)
                    return element;
            }
            return null;
        }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out Element element) ? element : null;

        public void Dispose()
        {
        }
    }
}
