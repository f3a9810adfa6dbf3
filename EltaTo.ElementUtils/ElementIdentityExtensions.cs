using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.ElementUtils
{
    public static class ElementIdentityExtensions
    {
        /// <summary>
        /// A key shared by the elements of one family in one category: the category id and the
        /// family name (of the family instance's family, else of the element's type).
        /// </summary>
        public static string GetElementUniqueSpecificIdByFamilyNameAndCategory(this Element element)
        {
            string familyName;
            if (element is FamilyInstance familyInstance && familyInstance.Symbol?.Family != null)
                familyName = familyInstance.Symbol.Family.Name;
            else
                familyName = (element.GetObjectTypeAsElement() as ElementType)?.FamilyName ?? string.Empty;

            var categoryId = element.Category?.Id.ToString() ?? string.Empty;
            return categoryId + ":" + familyName;
        }

        /// <summary>
        /// The shape the rebar is bent to; null when it has none.
        /// </summary>
        public static RebarShape GetRebarShape(this Rebar rebar)
        {
            return rebar.Document?.GetElement(rebar.GetShapeId()) as RebarShape;
        }
    }
}
