using Autodesk.Revit.DB;

namespace EltaTo.CompoundStructureExtensions.Utilities
{
    /// <summary>
    /// A wall's core line asked of the wall itself.
    /// </summary>
    public static class WallCoreLayerExtensions
    {
        /// <summary>
        /// The wall's location curve moved to the middle of its core; null for a wall without a
        /// location curve.
        /// </summary>
        public static Curve GetCoreLayerCurve(this Wall wall)
        {
            return HostObjectProfileUtilities.GetCoreLayerCurve(wall, out _);
        }
    }
}
