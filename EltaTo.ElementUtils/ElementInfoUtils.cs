using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// What elements hold: the types of a family, the type of an element.
    /// </summary>
    public static class ElementInfoUtils
    {
        /// <summary>
        /// The types (symbols) of the family; none for a missing family.
        /// </summary>
        public static List<FamilySymbol> Symbols(Family family)
        {
            if (family == null)
                return new List<FamilySymbol>();
            return family.GetFamilySymbolIds()
                .Select(id => family.Document.GetElement(id))
                .OfType<FamilySymbol>()
                .ToList();
        }

        /// <summary>
        /// The element's type as an element, read from typeDocument or, when that is null, from
        /// the element's own document; null for a missing element or one without a type.
        /// </summary>
        public static Element GetObjectTypeAsElement(Element element, Document typeDocument = null)
        {
            return element?.GetObjectTypeAsElement(typeDocument);
        }

        /// <summary>
        /// "Family: Type" of the element's type (the type name alone for a type without a family
        /// name); for an element without a type, its own name, or an empty text when
        /// useElementNameWithoutType is false.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool useElementNameWithoutType = true)
        {
            if (element == null)
                return "";
            var typeId = element.GetTypeId();
            var type = element as ElementType
                       ?? (typeId == null || typeId == ElementId.InvalidElementId ? null : element.Document?.GetElement(typeId) as ElementType);
            if (type == null)
                return useElementNameWithoutType ? element.Name ?? "" : "";
            return string.IsNullOrEmpty(type.FamilyName) ? type.Name : type.FamilyName + ": " + type.Name;
        }

        /// <summary>
        /// The family name, the type name and "Family: Type" of the element's type; with
        /// findSpace also the space the element stands in. Names stay as given for an element
        /// without a type.
        /// </summary>
        public static void GetFamilyAndTypeInfo(Element element, ref string familyName, ref string typeName, ref string familyAndType, ref Space space, bool findSpace)
        {
            if (element == null)
                return;
            var type = element as ElementType ?? element.GetObjectTypeAsElement(null) as ElementType;
            if (type != null)
            {
                familyName = type.FamilyName ?? "";
                typeName = type.Name ?? "";
                familyAndType = element.GetFamilyAndTypeName(false);
            }
            if (findSpace && element is FamilyInstance familyInstance)
                space = familyInstance.Space;
        }

        /// <summary>
        /// The element's Mark; an empty text when it has none.
        /// </summary>
        public static string GetMark(this Element element)
        {
            return element?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? "";
        }
    }
}
