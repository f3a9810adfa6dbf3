using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The types of a family and the names a new one may take.
    /// </summary>
    public static class FamilySymbolUtilities
    {
        /// <summary>
        /// Characters the host refuses in the name of a type.
        /// </summary>
        private static readonly char[] ProhibitedNameCharacters = { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };

        /// <summary>
        /// The types of the family.
        /// </summary>
        public static IEnumerable<FamilySymbol> Symbols(this Family family)
        {
            return family.GetFamilySymbolIds().Select(id => family.Document.GetElement(id)).OfType<FamilySymbol>();
        }

        /// <summary>
        /// A name a new type of the family may take: not blank, without the characters the host
        /// refuses, and not the name of one of its types already.
        /// </summary>
        public static bool IsFamilyTypeNameValid(string name, Family family)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(ProhibitedNameCharacters) < 0
                && !family.Symbols().Any(x => x.Name == name);
        }
    }
}
