/*
 * Accepts a part when its part parent passes ValidFrameHostFramedOrUnframedFilter. Reference
 * checks go to that same inner filter with no part test.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;

namespace  EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class PartInHostObjectFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _filter;

        public PartInHostObjectFilter()
        {
            _filter = new ValidFrameHostFramedOrUnframedFilter();
        }
        public bool AllowElement(Element element)
        {
            // The && ensures the cast to Part is reached only for elements in the parts category.
            return element.IsElementOfCategory(BuiltInCategory.OST_Parts) &&
                _filter.AllowElement((element as Part).GetPartParent());
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return _filter.AllowReference(refer, point);
        }
    }
}
