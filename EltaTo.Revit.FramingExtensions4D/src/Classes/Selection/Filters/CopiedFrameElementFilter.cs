/*
 * Accepts only copied frame elements: ones with stud info that pass the stud filter and whose
 * StudUid differs from their own UniqueId.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CopiedFrameElementFilter : StudSelectionFilter
    {
        public override bool AllowElement(Element element)
        {
            var studInfo = StudInfo.GetStudInfoFromElement(element);
            return studInfo != null && base.AllowElement(element) && studInfo.StudUid != element.UniqueId;
        }
    }
}
