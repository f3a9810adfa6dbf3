using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts framing members: family instances of an allowed framing category that carry stud
    /// info, so they belong to a frame. References are never picked.
    /// </summary>
    public class StudSelectionFilter : ISelectionFilter
    {
        public virtual bool AllowElement(Element element)
        {
            if (element?.Category == null)
                return false;

            // The category is checked before the stored stud info is read.
            if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong()))
                return false;

            try
            {
                return element is FamilyInstance && StudInfo.HasStudInfo(element);
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
