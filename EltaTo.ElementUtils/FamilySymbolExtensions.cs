using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class FamilySymbolExtensions
    {
        /// <summary>
        /// Activates the type unless it is active already, so that instances of it can be placed.
        /// </summary>
        public static void ActivateSymbolIfNeeded(this FamilySymbol symbol)
        {
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
        }
    }
}
