using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.MaterialUtils
{
    public static class MaterialExtensions
    {
        /// <summary>
        /// The same material: the same element, or materials of the same name; two missing
        /// materials are equal, one missing material is not.
        /// </summary>
        public static bool IsMaterialsEqual(this Material material, Material other)
        {
            if (material == null || other == null)
            {
                return material == other;
            }
            return material.Id == other.Id || material.Name == other.Name;
        }
    }
}
