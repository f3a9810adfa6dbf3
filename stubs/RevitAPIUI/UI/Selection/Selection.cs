// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Selection.Selection, the selected element ids. Picks take
// the selected elements (that the filter allows) in place of the user's clicks; with none, the user has cancelled.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private readonly Document _document;
        private List<ElementId> _ids = new List<ElementId>();

        public Selection(Document document)
        {
            _document = document;
        }

        public ICollection<ElementId> GetElementIds() => _ids.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => _ids = elementIds.Distinct().ToList();

        public IList<Reference> GetReferences() => _ids.Select(id => new Reference(_document.GetElement(id))).ToList();

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, string.Empty);

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, string.Empty);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            Picks(selectionFilter).FirstOrDefault() ?? throw new Exceptions.OperationCanceledException("The user cancelled the pick.");

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, string.Empty);

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, string.Empty);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            List<Reference> picks = Picks(selectionFilter).ToList();
            return picks.Count > 0 ? picks : throw new Exceptions.OperationCanceledException("The user cancelled the pick.");
        }

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt) =>
            Picks(selectionFilter).Select(r => _document.GetElement(r)).ToList();

        private IEnumerable<Reference> Picks(ISelectionFilter filter)
        {
            foreach (ElementId id in _ids)
            {
                Element element = _document.GetElement(id);
                if (element == null || (filter != null && !filter.AllowElement(element)))
                    continue;
                var reference = new Reference(element);
                if (filter == null || filter.AllowReference(reference, reference.GlobalPoint))
                    yield return reference;
            }
        }
    }
}
