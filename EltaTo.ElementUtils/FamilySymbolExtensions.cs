using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class FamilySymbolExtensions
    {
        /// <summary>
        /// Activates the type unless it is active already, so that instances of it can be placed; no
        /// type (as for fabrication part types, which are no family symbols) needs nothing.
        /// </summary>
        public static void ActivateSymbolIfNeeded(this FamilySymbol symbol)
        {
            if (symbol != null && !symbol.IsActive)
            {
                symbol.Activate();
            }
        }
    }
}
