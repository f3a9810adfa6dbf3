using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Brings the model and the active view up to date with the changes made.
    /// </summary>
    public static class DocumentRefreshUtils
    {
        public static void RegenerateWithRefreshActiveView(UIDocument uiDoc)
        {
            uiDoc.Document.Regenerate();
            uiDoc.RefreshActiveView();
        }

        public static void RefreshActiveView(UIDocument uiDoc)
        {
            uiDoc.RefreshActiveView();
        }

        /// <summary>
        /// Redraws the active view of the document, which the user sees.
        /// </summary>
        public static void RefreshActiveView(Document document)
        {
            RefreshActiveView(new UIDocument(document));
        }

        public static void RegenerateDocument(this Document document)
        {
            document.Regenerate();
        }

    }
}
