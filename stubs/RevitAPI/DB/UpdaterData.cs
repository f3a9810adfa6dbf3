// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UpdaterData, what changed, handed to an updater.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class UpdaterData : APIObject
    {
        private readonly Document _document;
        private readonly List<ElementId> _added;
        private readonly List<ElementId> _deleted;
        private readonly List<ElementId> _modified;

        public UpdaterData(Document document, IEnumerable<ElementId> added, IEnumerable<ElementId> deleted, IEnumerable<ElementId> modified)
        {
            _document = document;
            _added = added?.ToList() ?? new List<ElementId>();
            _deleted = deleted?.ToList() ?? new List<ElementId>();
            _modified = modified?.ToList() ?? new List<ElementId>();
        }

        public Document GetDocument() => _document;

        public ICollection<ElementId> GetAddedElementIds() => _added.ToList();

        public ICollection<ElementId> GetDeletedElementIds() => _deleted.ToList();

        public ICollection<ElementId> GetModifiedElementIds() => _modified.ToList();
    }
}
