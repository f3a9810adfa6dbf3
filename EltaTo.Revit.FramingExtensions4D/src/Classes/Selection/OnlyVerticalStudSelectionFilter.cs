using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts the vertical members (studs, end and T join studs, kings, trimmers, cripples,
    /// additional vertical elements) of the given frame in the given document. References are
    /// never picked.
    /// </summary>
    public class OnlyVerticalStudSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        private readonly TotalFrame _frame;

        public OnlyVerticalStudSelectionFilter(Document doc, TotalFrame frame)
        {
            _doc = doc;
            _frame = frame;
        }

        public bool AllowElement(Element element)
        {
            return element is FamilyInstance && (_doc == null || element.Document == _doc)
                   && _frame?.FindVerticalSegmentByBeamUid(element.UniqueId) != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
