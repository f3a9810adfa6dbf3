using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.Common
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// The loaded documents of the links placed in the document, each once.
        /// </summary>
        public static List<Document> GetLinkedDocuments(this Document document)
        {
            return new FilteredElementCollector(document)
                .OfClass(typeof(RevitLinkInstance))
                .Cast<RevitLinkInstance>()
                .Select(link => link.GetLinkDocument())
                .Where(linked => linked != null)
                .Distinct()
                .ToList();
        }
    }
}
