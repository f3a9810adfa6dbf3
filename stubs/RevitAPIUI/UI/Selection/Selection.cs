// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Selection.Selection, the elements selected in a document.
// The selection belongs to the document, so every UIDocument made on it sees the same one.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private static readonly ConditionalWeakTable<Document, List<ElementId>> SelectedIds = new ConditionalWeakTable<Document, List<ElementId>>();

        private readonly Document _document;

        internal Selection(Document document)
        {
            _document = document;
        }

        /// <summary>The selected ids of elements the document still holds.</summary>
        public ICollection<ElementId> GetElementIds() =>
            SelectedIds.GetOrCreateValue(_document).Where(id => _document.GetElement(id) != null).ToList();

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            List<ElementId> selected = SelectedIds.GetOrCreateValue(_document);
            selected.Clear();
            selected.AddRange(elementIds.Distinct());
        }
    }
}
