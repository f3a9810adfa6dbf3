using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Elements of a document that many tools look up: its levels and its linked documents.
    /// </summary>
    public static class DocumentElementsExtensions
    {
        public static List<Family> GetFamilies(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>().ToList();
        }

        /// <summary>
        /// The family types of the category loaded in the document.
        /// </summary>
        public static List<FamilySymbol> GetFamilySymbolsOfCategory(this Document document, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).OfCategory(category)
                .Cast<FamilySymbol>().ToList();
        }

        public static List<Level> GetAllLevels(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(Level)).Cast<Level>().ToList();
        }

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
    

        /// <summary>
        /// The instances (not the types) of the category in the document.
        /// </summary>
        public static List<Element> GetElementsOfCategory(this Document document, Category category)
        {
            return new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>
        /// The element of the id value (as stored in settings and persisted groups); null when the
        /// document holds none.
        /// </summary>
        public static Element GetElement(this Document document, long id)
        {
            return document.GetElement(new ElementId(id));
        }

        /// <summary>
        /// Deletes the element of the UniqueId when the document holds it. Needs an open
        /// transaction.
        /// </summary>
        public static void DeleteElement(this Document document, string uniqueId)
        {
            DocumentUtils.DeleteElement(document, uniqueId);
        }

        /// <summary>
        /// Deletes the elements of the ids that the document still holds. Needs an open
        /// transaction.
        /// </summary>
        public static void DeleteElement(this Document document, ICollection<ElementId> elementIds)
        {
            DocumentUtils.DeleteElements(elementIds?.ToList(), document);
        }

        /// <summary>
        /// Deletes the element when it is still in its document. Needs an open transaction.
        /// </summary>
        public static void DeleteElement(this Element element)
        {
            DocumentUtils.DeleteElement(element);
        }

        /// <summary>
        /// Deletes the element when it is still in the document. Needs an open transaction.
        /// </summary>
        public static void DeleteElement(this Document document, Element element)
        {
            DocumentUtils.DeleteElement(element);
        }

        /// <summary>
        /// The elements of the ids that the document holds, in the order of the ids.
        /// </summary>
        public static List<Element> GetElements(this Document document, IEnumerable<ElementId> ids)
        {
            return ids?.Select(id => document.GetElement(id)).Where(e => e != null).ToList() ?? new List<Element>();
        }

        /// <summary>
        /// The project name of the project information; the document's title when it has none.
        /// </summary>
        public static string GetProjectNameOrTitle(this Document document)
        {
            string name = document.ProjectInformation?.get_Parameter(BuiltInParameter.PROJECT_NAME)?.AsString();
            return string.IsNullOrWhiteSpace(name) ? document.Title : name;
        }
    }
}
