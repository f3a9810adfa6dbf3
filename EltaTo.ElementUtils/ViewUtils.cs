using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Shows elements in the active view of the document they belong to.
    /// </summary>
    public static class ViewUtils
    {
        public static void ShowElements(this List<Element> elements)
        {
            UIDocument uiDocument = GetUiDocument(elements);
            uiDocument?.ShowElements(elements.Select(element => element.Id).ToList());
        }

        /// <summary>
        /// Shows the elements and makes them the selection.
        /// </summary>
        public static void ShowAndSelectElements(this List<Element> elements)
        {
            UIDocument uiDocument = GetUiDocument(elements);
            if (uiDocument == null)
            {
                return;
            }
            List<ElementId> ids = elements.Select(element => element.Id).ToList();
            uiDocument.ShowElements(ids);
            SelectionUtils.SelectElements(uiDocument, ids, false);
        }

        public static void HideElements(this View view, List<Element> elements)
        {
            view.HideElements(elements.Select(element => element.Id).ToList());
        }

        public static void UnHideElements(this View view, List<Element> elements)
        {
            view.UnhideElements(elements.Select(element => element.Id).ToList());
        }

        /// <summary>
        /// The views of the document that are view templates.
        /// </summary>
        public static List<View> GetViewTemplatesInDocument(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(view => view.IsTemplate).ToList();
        }

        private static UIDocument GetUiDocument(List<Element> elements)
        {
            Document document = elements?.FirstOrDefault(element => element != null)?.Document;
            return document == null ? null : new UIDocument(document);
        }

        public static string GetViewName(this View view)
        {
            return view.Name;
        }

        /// <summary>
        /// Renames the view; the host refuses a name that another view of its kind has already.
        /// </summary>
        public static void SetViewName(this View view, string name)
        {
            view.Name = name;
        }

        /// <summary>
        /// The assembly the view (or sheet) was made for; null for a view of no assembly.
        /// </summary>
        public static AssemblyInstance GetAssemblyInstance(this View view)
        {
            return view.Document.GetElement(view.AssociatedAssemblyInstanceId) as AssemblyInstance;
        }
    }
}
