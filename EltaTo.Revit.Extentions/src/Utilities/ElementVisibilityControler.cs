using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Shows grid rows' elements in the model: selects them, or isolates them by hiding every
    /// other element of the active view. The hidden elements are kept so that they can be shown
    /// again when the form closes.
    /// </summary>
    public class ElementVisibilityControler
    {
        private readonly UIDocument _uiDocument;
        private readonly List<ElementId> _hiddenElementIds = new List<ElementId>();
        private View _hiddenInView;

        public ElementVisibilityControler(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
        }

        /// <summary>Number of elements this controller has hidden and not shown again.</summary>
        public int HiddenElementCount => _hiddenElementIds.Count;

        /// <summary>Makes the elements the model selection.</summary>
        public void SelectElementInModel(IEnumerable<Element> elements)
        {
            _uiDocument.Selection.SetElementIds(elements.Where(el => el != null).Select(el => el.Id).ToList());
        }

        /// <summary>
        /// Hides in the active view every element that is not one of the given ones. Elements
        /// hidden by an earlier call are shown first.
        /// </summary>
        public void IsolateElements(IEnumerable<Element> elements)
        {
            UnhideHiddenElements();
            View view = _uiDocument.ActiveView;
            if (view == null)
                return;

            var keep = new HashSet<ElementId>(elements.Where(el => el != null).Select(el => el.Id));
            List<ElementId> toHide = new FilteredElementCollector(_uiDocument.Document, view.Id)
                .WhereElementIsNotElementType()
                .Where(el => !keep.Contains(el.Id) && el.CanBeHidden(view))
                .Select(el => el.Id)
                .ToList();
            if (toHide.Count == 0)
                return;

            using (var transaction = new Transaction(_uiDocument.Document, "Isolate elements"))
            {
                transaction.Start();
                view.HideElements(toHide);
                transaction.Commit();
            }

            _hiddenElementIds.AddRange(toHide);
            _hiddenInView = view;
        }

        /// <summary>Shows again the elements this controller has hidden.</summary>
        public void UnhideHiddenElements()
        {
            if (_hiddenElementIds.Count == 0)
                return;

            using (var transaction = new Transaction(_uiDocument.Document, "Unhide elements"))
            {
                transaction.Start();
                _hiddenInView.UnhideElements(_hiddenElementIds);
                transaction.Commit();
            }

            _hiddenElementIds.Clear();
            _hiddenInView = null;
        }
    }
}
