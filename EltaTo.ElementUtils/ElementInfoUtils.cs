using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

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
        public static Element GetObjectTypeAsElement(Element element, Document typeDocument)
        {
            return element?.GetObjectTypeAsElement(typeDocument);
        }
    }
}
