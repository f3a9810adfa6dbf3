using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Service
{
    /// <summary>
    /// Elements of the document that the user selected or picks, as far as the filter (when given)
    /// allows them. A pick the user cancels gives nothing.
    /// </summary>
    public class ElementPicker : IProvider<IEnumerable<Element>>
    {
        private readonly UIDocument _uiDocument;
        private readonly ISelectionFilter _filter;

        public ElementPicker(UIDocument uiDocument, ISelectionFilter filter = null)
        {
            _uiDocument = uiDocument;
            _filter = filter;
        }

        /// <summary>
        /// The selected elements that the filter allows.
        /// </summary>
        public IEnumerable<Element> GetSelected()
        {
            return _uiDocument.Selection.GetElementIds()
                .Select(id => _uiDocument.Document.GetElement(id))
                .Where(e => e != null && (_filter == null || _filter.AllowElement(e)))
                .ToList();
        }

        /// <summary>
        /// The selected elements; with none selected, the elements the user picks.
        /// </summary>
        public IEnumerable<Element> Provide()
        {
            var selected = GetSelected().ToList();
            if (selected.Any())
                return selected;

            try
            {
                return _uiDocument.Selection.PickObjects(ObjectType.Element, _filter)
                    .Select(r => _uiDocument.Document.GetElement(r))
                    .ToList();
            }
            catch (OperationCanceledException)
            {
                return new List<Element>();
            }
        }

        /// <summary>
        /// One element the user picks; null when the pick is cancelled.
        /// </summary>
        public Element PickElement()
        {
            return PickElementWithStatusPromptMessage(string.Empty);
        }

        public Element PickElementWithStatusPromptMessage(string statusPrompt)
        {
            try
            {
                var reference = _uiDocument.Selection.PickObject(ObjectType.Element, _filter, statusPrompt);
                return _uiDocument.Document.GetElement(reference);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }
    }
}
