using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class FamilySymbolExtensions
    {
        /// <summary>
        /// How instances of the type are hosted: a family placed on a work plane is face-based.
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(this FamilySymbol symbol)
        {
            return symbol?.Family?.FamilyPlacementType == FamilyPlacementType.WorkPlaneBased
                ? FamilyHostingBehavior.Face
                : FamilyHostingBehavior.None;
        }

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
