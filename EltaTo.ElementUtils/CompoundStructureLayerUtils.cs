using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// A host type's layer structure read for the framing checks.
    /// </summary>
    public static class CompoundStructureLayerUtils
    {
        /// <summary>
        /// The type of the host; null when it has none.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(Element host)
        {
            return HostObjectUtilities.GetHostObjectType(host);
        }

        /// <summary>
        /// The type's layer structure; null for a type without one (a curtain wall).
        /// </summary>
        public static CompoundStructure GetCompoundStructure(HostObjAttributes hostType)
        {
            return hostType?.GetCompoundStructure();
        }

        /// <summary>
        /// Every layer of the type's structure has a material; false for a type without a
        /// structure or without layers.
        /// </summary>
        public static bool AllLayersHasMaterialAssigned(HostObjAttributes hostType)
        {
            var layers = GetCompoundStructure(hostType)?.GetLayers();
            return layers != null && layers.Count > 0
                   && layers.All(layer => layer.MaterialId != null && layer.MaterialId != ElementId.InvalidElementId);
        }
    }
}
