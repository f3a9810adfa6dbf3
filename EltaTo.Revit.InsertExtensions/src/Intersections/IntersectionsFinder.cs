using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.InsertExtensions.Intersections
{
    public static class IntersectionsFinder
    {
        /// <summary>
        /// The elements found around a host, each once, kept to the class of model elements the
        /// settings search: host elements (walls, floors, roofs), structural elements (framing and
        /// columns) or all of them.
        /// </summary>
        public static IEnumerable<Element> GetAroundElements(IEnumerable<Element> elements, Document document, ConnTypeSettings settings)
        {
            return elements
                .Where(e => e != null)
                .GroupBy(e => e.Id)
                .Select(g => g.First())
                .Where(e => IsOfSearchedClass(e, settings.SearchingRuleClass))
                .ToList();
        }

        private static bool IsOfSearchedClass(Element element, SearchProjectModelClass searched)
        {
            switch (searched)
            {
                case SearchProjectModelClass.HostElements:
                    return element is HostObject;
                case SearchProjectModelClass.StructuralElements:
                    var category = (BuiltInCategory?)element.Category?.Id.IntegerValue;
                    return category == BuiltInCategory.OST_StructuralFraming || category == BuiltInCategory.OST_StructuralColumns;
                default:
                    return true;
            }
        }
    }
}
