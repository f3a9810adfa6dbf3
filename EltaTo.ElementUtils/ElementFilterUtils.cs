using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.ElementUtils
{
    public static class ElementFilterUtils
    {
        /// <summary>
        /// The types whose family or type name is one of the names (all types without names),
        /// less those whose family or type name is excluded, and, with a material, only those of
        /// families of that structural material. Names compare without regard to case.
        /// </summary>
        public static List<FamilySymbol> FilterOutFamilySymbols(this IEnumerable<FamilySymbol> symbols, List<string> names,
            List<string> excludedNames = null, StructuralMaterialType? materialType = null)
        {
            if (symbols == null)
            {
                return new List<FamilySymbol>();
            }

            return symbols.Where(x => x != null &&
                                      (names == null || names.Count == 0 || HasName(x, names)) &&
                                      (excludedNames == null || !HasName(x, excludedNames)) &&
                                      (materialType == null || x.Family?.StructuralMaterialType == materialType))
                .ToList();
        }

        private static bool HasName(FamilySymbol symbol, List<string> names) =>
            names.Any(n => string.Equals(n, symbol.FamilyName, StringComparison.OrdinalIgnoreCase) ||
                           string.Equals(n, symbol.Name, StringComparison.OrdinalIgnoreCase));
    }
}
