using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Holds the open document (and the application it belongs to) that a tool works on.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer()
        {
        }

        /// <summary>
        /// The application's active document.
        /// </summary>
        public DocumentContainer(UIApplication uiApp, bool includeLinkedDocuments = false, bool activeDocumentOnly = false)
        {
            UiDoc = uiApp?.ActiveUIDocument;
            Doc = UiDoc?.Document;
        }

        public Document Doc { get; set; }

        /// <summary>
        /// The unit system the document shows its values in.
        /// </summary>
        public DisplayUnit DisplayUnitSystem => Doc.DisplayUnitSystem;

        public UIDocument UiDoc { get; set; }

        public UIApplication UiApp { get; set; }

        /// <summary>
        /// The document as the user interface shows it (the same as UiDoc).
        /// </summary>
        public UIDocument ActiveUiDocument => UiDoc;
    }
}
