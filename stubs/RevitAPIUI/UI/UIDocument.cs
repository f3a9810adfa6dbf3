// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIDocument, a document as the user sees it, with its selection.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public UIApplication Application => new UIApplication(Document.Application);

        public Selection.Selection Selection => new Selection.Selection(Document);

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }
    }
}
