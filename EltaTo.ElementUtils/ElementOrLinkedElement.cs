using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// An element of the current document, or of a document linked into it; for a linked one the
    /// link instance that shows it in the current document.
    /// </summary>
    public class ElementOrLinkedElement
    {
        public ElementOrLinkedElement(Element element, Document currentDocument)
        {
            Instance = element;
            if (element?.Document != null && currentDocument != null && element.Document != currentDocument)
            {
                LinkedInstance = new FilteredElementCollector(currentDocument)
                    .OfClass(typeof(RevitLinkInstance))
                    .Cast<RevitLinkInstance>()
                    .FirstOrDefault(link => link.GetLinkDocument() == element.Document);
            }
        }

        public Element Instance { get; }

        public RevitLinkInstance LinkedInstance { get; }

        public bool IsLinked()
        {
            return LinkedInstance != null;
        }
    }
}
