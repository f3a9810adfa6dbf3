// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementRelations, the joins and cuts between elements of a document (used by the geometry utilities).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    internal class ElementRelations
    {
        private readonly HashSet<(string Kind, ElementId First, ElementId Second)> _links = new HashSet<(string, ElementId, ElementId)>();

        internal bool Add(string kind, ElementId first, ElementId second) => _links.Add((kind, first, second));

        internal bool Remove(string kind, ElementId first, ElementId second) => _links.Remove((kind, first, second));

        internal bool Contains(string kind, ElementId first, ElementId second) => _links.Contains((kind, first, second));

        internal IEnumerable<ElementId> Partners(string kind, ElementId id) =>
            _links.Where(l => l.Kind == kind && (l.First == id || l.Second == id)).Select(l => l.First == id ? l.Second : l.First);

        internal IEnumerable<ElementId> Firsts(string kind, ElementId second) => _links.Where(l => l.Kind == kind && l.Second == second).Select(l => l.First);

        internal IEnumerable<ElementId> Seconds(string kind, ElementId first) => _links.Where(l => l.Kind == kind && l.First == first).Select(l => l.Second);
    }
}
