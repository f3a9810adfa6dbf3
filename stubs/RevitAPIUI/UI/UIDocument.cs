// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIDocument, a document as the user interface shows it: it hands on the document and the selection.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }

        public UIApplication Application { get; set; }

        public Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        public IList<UIView> GetOpenUIViews() => Document.ActiveView == null ? new List<UIView>() : new List<UIView> { new UIView(Document.ActiveView.Id) };

        public void RefreshActiveView()
        {
        }

        public void ShowElements(ElementId elementId)
        {
        }

        public void ShowElements(ICollection<ElementId> elementIds)
        {
        }

        public void ShowElements(ElementSet elements)
        {
        }

        public void ShowElements(Element element)
        {
        }
    }
}
