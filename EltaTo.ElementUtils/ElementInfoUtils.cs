using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// What elements hold: the types of a family.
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
    }
}
