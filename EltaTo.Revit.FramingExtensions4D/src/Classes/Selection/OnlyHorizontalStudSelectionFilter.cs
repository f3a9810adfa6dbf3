using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts the horizontal members (plates, noggings, headers, sills, additional horizontal
    /// elements) of the given frame. References are never picked.
    /// </summary>
    public class OnlyHorizontalStudSelectionFilter : ISelectionFilter
    {
        private readonly TotalFrame _frame;

        public OnlyHorizontalStudSelectionFilter(TotalFrame frame)
        {
            _frame = frame;
        }

        public bool AllowElement(Element element)
        {
            return element is FamilyInstance && _frame?.FindAnyHorizontalStudByBeamUid(element.UniqueId, out _) != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
