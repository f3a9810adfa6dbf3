using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Changes to a document's elements.
    /// </summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// True when the document is the one the user works in (the application's active one).
        /// </summary>
        public static bool IsActiveUIDocument(UIApplication uiApp, Document document)
        {
            return uiApp?.ActiveUIDocument?.Document != null && uiApp.ActiveUIDocument.Document == document;
        }

        /// <summary>
        /// Deletes the elements of the given UniqueIds that the document holds; ids it does not
        /// hold are passed over. Needs an open transaction.
        /// </summary>
        public static void DeleteElements(Document doc, List<string> uniqueIds)
        {
            var ids = uniqueIds
                .Select(doc.GetElement)
                .Where(e => e != null)
                .Select(e => e.Id)
                .ToList();
            if (ids.Any())
            {
                doc.Delete(ids);
            }
        }

        /// <summary>
        /// True when the element's document is the project document itself (not a linked model).
        /// </summary>
        public static bool IsActiveUIDocument(Document projectDocument, Document elementDocument)
        {
            return projectDocument != null && projectDocument.Equals(elementDocument);
        }
    }
}
