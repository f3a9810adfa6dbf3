// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Selection.Selection, the selected element ids. Picks take
// the selected elements (that the filter allows) in place of the user's clicks; with none, the user has cancelled. A face
// pick takes the first face of the element's solids. A pick of whole elements asks the filter of the element only, as the
// host does; other picks ask of the reference too. The elements that the user clicks when a command asks for picks after
// it has read and cleared the selection (a second member, a target) are given beforehand (`ClickNext`), each with the
// point clicked on it where the command reads it: picks take them first, in order, each once.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private static readonly ConditionalWeakTable<Document, List<ElementId>> SelectedIds = new ConditionalWeakTable<Document, List<ElementId>>();
        private static readonly ConditionalWeakTable<Document, List<(ElementId Id, XYZ Point)>> Clicks = new ConditionalWeakTable<Document, List<(ElementId Id, XYZ Point)>>();

        private readonly Document _document;
        private List<ElementId> _ownIds = new List<ElementId>();

        public Selection(Document document)
        {
            _document = document;
        }

        /// <summary>The selection belongs to the document: every UIDocument made on it sees the same one.</summary>
        private List<ElementId> Ids
        {
            get => _document != null ? SelectedIds.GetOrCreateValue(_document) : _ownIds;
            set
            {
                if (_document == null)
                {
                    _ownIds = value;
                    return;
                }

                SelectedIds.Remove(_document);
                SelectedIds.Add(_document, value);
            }
        }

        public ICollection<ElementId> GetElementIds() => Ids.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => Ids = elementIds.Distinct().ToList();

        /// <summary>Not of the host: the elements the user will click, in order, when the command asks for picks.</summary>
        public void ClickNext(params ElementId[] elementIds) => Clicks.GetOrCreateValue(_document).AddRange(elementIds.Select(x => (x, (XYZ)null)));

        /// <summary>Not of the host: the element the user will click next, at the point clicked on it.</summary>
        public void ClickNext(ElementId elementId, XYZ point) => Clicks.GetOrCreateValue(_document).Add((elementId, point));

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, string.Empty);

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, string.Empty);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            TakeClicks(objectType, selectionFilter, true).FirstOrDefault() ?? Picks(Ids, objectType, selectionFilter).FirstOrDefault()
            ?? throw new Exceptions.OperationCanceledException("The user cancelled the pick.");

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, string.Empty);

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, string.Empty);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            List<Reference> picks = TakeClicks(objectType, selectionFilter, false);
            picks = picks.Count > 0 ? picks : Picks(Ids, objectType, selectionFilter).ToList();
            return picks.Count > 0 ? picks : throw new Exceptions.OperationCanceledException("The user cancelled the pick.");
        }

        /// <summary>The clicks given beforehand that the filter allows (the first only, for a single pick), taken off the list.</summary>
        private List<Reference> TakeClicks(ObjectType objectType, ISelectionFilter filter, bool single)
        {
            var picks = new List<Reference>();
            if (_document == null || !Clicks.TryGetValue(_document, out List<(ElementId Id, XYZ Point)> clicks))
                return picks;
            foreach (var click in clicks.ToList())
            {
                Reference reference = Picks(new[] { click.Id }, objectType, filter).FirstOrDefault();
                if (reference == null)
                    continue;
                reference.GlobalPoint = click.Point ?? reference.GlobalPoint;
                clicks.Remove(click);
                picks.Add(reference);
                if (single)
                    break;
            }

            return picks;
        }

        private IEnumerable<Reference> Picks(IEnumerable<ElementId> ids, ObjectType objectType, ISelectionFilter filter)
        {
            foreach (ElementId id in ids.ToList())
            {
                Element element = _document.GetElement(id);
                if (element == null || (filter != null && !filter.AllowElement(element)))
                    continue;
                var reference = objectType == ObjectType.Face ? FaceReference(element) : new Reference(element);
                if (filter == null || objectType == ObjectType.Element || filter.AllowReference(reference, reference.GlobalPoint))
                    yield return reference;
            }
        }

        /// <summary>The reference of the first face of the element's solids, the element's when it has none.</summary>
        private static Reference FaceReference(Element element)
        {
            Face face = element.Geometry?.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).FirstOrDefault();
            return face == null ? new Reference(element) : face.Reference ?? (face.Reference = new Reference(element));
        }
    }
}
