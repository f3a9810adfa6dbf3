/*
 * Gives the elements of the current selection as ElementOrLinkedElement values, optionally adding
 * the contents of selected links.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingDimensioning.Common.Selectors
{
    /// <summary>
    /// The model elements selected in the document; on request a selected linked model stands
    /// for its elements (otherwise it is passed over).
    /// </summary>
    public class ElementsSelectorFromSelection : IValueProvider<bool, IEnumerable<ElementOrLinkedElement>>
    {
        private readonly UIDocument _uiDocument;

        public ElementsSelectorFromSelection(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
        }

        public IEnumerable<ElementOrLinkedElement> Provide(bool includeFromLinked)
        {
            var document = _uiDocument.Document;
            // Ids that no longer give an element, and elements without a category, are dropped.
            var selected = _uiDocument.Selection.GetElementIds()
                .Select(document.GetElement)
                .Where(e => e?.Category != null)
                .ToList();
            // Link instances themselves never enter the result; every other selected element is
            // wrapped with the host document.
            var result = selected.Where(e => !(e is RevitLinkInstance)).Select(e => new ElementOrLinkedElement(e, document)).ToList();

            if (includeFromLinked)
            {
                // A link whose document is not loaded gives null and is skipped. The whole linked
                // model is taken, and two selected instances of the same link add its elements
                // twice.
                foreach (var linked in selected.OfType<RevitLinkInstance>().Select(l => l.GetLinkDocument()).Where(d => d != null))
                {
                    // Only instances with a category are taken, and each is wrapped with the host
                    // document, not the link's own.
                    result.AddRange(new FilteredElementCollector(linked)
                        .WhereElementIsNotElementType()
                        .Where(e => e.Category != null)
                        .Select(e => new ElementOrLinkedElement(e, document)));
                }
            }

            return result;
        }
    }
}
