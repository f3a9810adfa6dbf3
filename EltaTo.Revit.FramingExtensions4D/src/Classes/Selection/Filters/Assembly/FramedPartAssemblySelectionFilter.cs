/*
 * Selection filter that admits only Generic Model elements whose persisted frame assembly info
 * marks them as a FramedPart; an element without info, or any exception while reading it, is
 * rejected.
 */
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
    public class FramedPartAssemblySelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            try
            {
                if (CategoryUtils.IsElementOfCategory(elem, BuiltInCategory.OST_GenericModel))
                {

                    Classes.Assembly.FrameAssemblyInfo info = Classes.Assembly.Persistance.FrameAssemblyInfoPersistance.Get(elem);
                    if (info?.FrameAssemblyType == Classes.Assembly.FrameAssemblyType.FramedPart) return true;

                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// References are never accepted, so picking works on whole elements only.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position) { return false; }
    }
}
