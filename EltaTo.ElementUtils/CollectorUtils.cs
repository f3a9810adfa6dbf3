using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Elements looked up in a document.
    /// </summary>
    public static class CollectorUtils
    {
        /// <summary>
        /// The element of that id, or null when the document or the id is missing or no element has it.
        /// </summary>
        public static Element GetElement(Document document, ElementId id)
        {
            if (document == null || id == null)
                return null;
            return document.GetElement(id);
        }

        /// <summary>
        /// The element the reference points to, or null when the document or the reference is
        /// missing or no element has it.
        /// </summary>
        public static Element GetElement(Document document, Reference reference)
        {
            if (document == null || reference == null)
                return null;
            return document.GetElement(reference);
        }

        /// <summary>
        /// The element of that id value, or null when the document is missing or no element has it.
        /// </summary>
        public static Element GetElement(Document document, long id)
        {
            return GetElement(document, new ElementId(id));
        }

        /// <summary>
        /// The document's elements of the given class (types excluded).
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(Document document, Type elementClass)
        {
            return new FilteredElementCollector(document)
                .OfClass(elementClass)
                .WhereElementIsNotElementType()
                .ToElements()
                .ToList();
        }

        /// <summary>
        /// The document's element types of the category.
        /// </summary>
        public static IList<Element> GetElementTypesOfCategory(this Document document, BuiltInCategory category)
        {
            return new FilteredElementCollector(document).OfCategory(category).WhereElementIsElementType().ToElements();
        }

        /// <summary>
        /// The document's elements of the given class, types included.
        /// </summary>
        public static List<Element> GetElementsOfClass(this Document document, Type elementClass)
        {
            return new FilteredElementCollector(document).OfClass(elementClass).ToElements().ToList();
        }

        /// <summary>
        /// The other views seen in the view (by their markers), which the view can hide.
        /// </summary>
        public static List<Element> GetViewsBelongingToView(View view)
        {
            return new FilteredElementCollector(view.Document, view.Id).OfClass(typeof(View))
                .Where(x => x.Id != view.Id)
                .ToList();
        }

        /// <summary>
        /// The views made for the assembly.
        /// </summary>
        public static List<View> GetAllAssemblyViews(AssemblyInstance assembly)
        {
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(View)).Cast<View>()
                .Where(x => x.AssociatedAssemblyInstanceId == assembly.Id)
                .ToList();
        }

        /// <summary>
        /// The category of that id in the document, or null when there is none.
        /// </summary>
        public static Category GetCategory(Document document, long id)
        {
            if (document == null)
                return null;
            return Category.GetCategory(document, new ElementId(id));
        }

        /// <summary>
        /// The element of that unique id, or null when the document or the id is missing or no
        /// element has it.
        /// </summary>
        public static Element GetElement(Document document, string uniqueId)
        {
            if (document == null || string.IsNullOrEmpty(uniqueId))
                return null;
            return document.GetElement(uniqueId);
        }

        /// <summary>
        /// The elements of these unique ids that the document holds.
        /// </summary>
        public static List<Element> GetElements(Document document, IEnumerable<string> uniqueIds)
        {
            return uniqueIds.Select(uniqueId => GetElement(document, uniqueId)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The document's element types of the given class.
        /// </summary>
        public static List<Element> GetElementTypesOfClass(Document document, Type elementClass)
        {
            return new FilteredElementCollector(document).OfClass(elementClass).WhereElementIsElementType().ToElements().ToList();
        }

        /// <summary>
        /// Every element of the class in the document.
        /// </summary>
        public static List<T> GetElements<T>(this Document document) where T : Element
        {
            return new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().ToList();
        }

        /// <summary>
        /// Every element of the class in the document, types included (a class of types gives the
        /// types).
        /// </summary>
        public static List<T> GetElementsOfClass<T>(Document document) where T : Element
        {
            return GetElements<T>(document);
        }

        /// <summary>
        /// Every element of the class in each of the documents, in the order of the documents.
        /// </summary>
        public static List<T> GetElementsOfClass<T>(this IEnumerable<Document> documents) where T : Element
        {
            return documents.SelectMany(GetElements<T>).ToList();
        }

        /// <summary>
        /// The wall types of the document.
        /// </summary>
        public static List<WallType> GetWallTypes(Document document)
        {
            return GetElements<WallType>(document);
        }
    }
}
