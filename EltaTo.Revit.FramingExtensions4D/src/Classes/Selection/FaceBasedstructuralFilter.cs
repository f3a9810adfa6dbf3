using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts face-based members: family instances of an allowed framing category whose family
    /// is placed on a face (work plane based). References are never picked.
    /// </summary>
    public class FaceBasedstructuralFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element?.Category == null)
                return false;

            if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong()))
                return false;

            return element is FamilyInstance instance &&
                   instance.Symbol?.Family?.FamilyPlacementType == FamilyPlacementType.WorkPlaneBased;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
