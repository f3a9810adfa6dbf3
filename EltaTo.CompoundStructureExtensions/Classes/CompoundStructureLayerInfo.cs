using Autodesk.Revit.DB;

namespace EltaTo.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// One layer of a host type's compound structure with its place in it: its index, whether it
    /// lies on the exterior side of the core or inside the core boundary. Layers read from a host
    /// element also know where they lie across the host, so parts can be bound to them. Virtual
    /// layers (a curtain wall's single layer, the additional layers outside the structure) carry
    /// a dummy material id instead of a material.
    /// </summary>
    public class CompoundStructureLayerInfo
    {
        internal static readonly ElementId DummyCurtainWallLayerMaterialId = new ElementId(-10);
        internal static readonly ElementId DummyExternalLayerMaterialId = new ElementId(-11);
        internal static readonly ElementId DummyInternalLayerMaterialId = new ElementId(-12);

        internal CompoundStructureLayerInfo(CompoundStructureLayer layer, int layerIndex, bool isExteriorFromCore, bool isInCoreBoundary)
        {
            Layer = layer;
            LayerIndex = layerIndex;
            IsExteriorFromCore = isExteriorFromCore;
            IsInCoreBoundary = isInCoreBoundary;
        }

        public CompoundStructureLayer Layer { get; }

        /// <summary>
        /// Index of the layer in the compound structure, from the exterior; -1 for the additional
        /// external layer and the layer count for the additional internal one.
        /// </summary>
        public int LayerIndex { get; }

        public bool IsExteriorFromCore { get; }

        public bool IsInCoreBoundary { get; }

        /// <summary>
        /// Description of the framing layer type that a configuration row linked to this layer.
        /// </summary>
        public string FrameLayerType { get; set; }

        /// <summary>
        /// The host element the layer was read from; null for layers read from a type.
        /// </summary>
        internal HostObject Host { get; set; }

        /// <summary>
        /// Distance from the host's exterior face to the exterior side of the layer.
        /// </summary>
        internal double DepthFromExterior { get; set; }

        /// <summary>
        /// Number of the layer as the type's structure lists it, from 1 at the exterior.
        /// </summary>
        public int LayerIndexByLayer => LayerIndex + 1;

        /// <summary>
        /// The wall's location line moved to the middle of this layer; null for a layer read from
        /// a type or from a host that is no wall with a location curve.
        /// </summary>
        public Curve CenterCurve
        {
            get
            {
                if (!(Host is Wall wall) || !(wall.Location is LocationCurve locationCurve) || locationCurve.Curve == null || Layer == null)
                {
                    return null;
                }

                double offset = wall.Width / 2.0 - (DepthFromExterior + Layer.Width / 2.0);
                return locationCurve.Curve.CreateTransformed(Transform.CreateTranslation(wall.Orientation * offset));
            }
        }

        /// <summary>
        /// True when the other layer is the same layer of the structure: the same place, material,
        /// width and function.
        /// </summary>
        public bool EqualsTo(CompoundStructureLayerInfo other)
        {
            if (other == null || Layer == null || other.Layer == null)
            {
                return false;
            }

            return LayerIndex == other.LayerIndex && Layer.MaterialId == other.Layer.MaterialId
                && System.Math.Abs(Layer.Width - other.Layer.Width) < 1e-6 && Layer.Function == other.Layer.Function;
        }

        public static bool IsDummyCurtainWallLayerMaterialId(ElementId materialId)
        {
            return materialId != null && materialId == DummyCurtainWallLayerMaterialId;
        }

        /// <summary>
        /// True for the dummy material of both additional layers, the external and the internal.
        /// </summary>
        public static bool IsDummyExternalLayersMaterialId(ElementId materialId)
        {
            return materialId != null && (materialId == DummyExternalLayerMaterialId || materialId == DummyInternalLayerMaterialId);
        }

        public bool IsVirtualLayer()
        {
            return Layer != null && (IsDummyCurtainWallLayerMaterialId(Layer.MaterialId) || IsDummyExternalLayersMaterialId(Layer.MaterialId));
        }

        public bool IsAdditionalExternalVirtualLayer()
        {
            return Layer != null && Layer.MaterialId == DummyExternalLayerMaterialId;
        }

        public bool IsAdditionalInternalVirtualLayer()
        {
            return Layer != null && Layer.MaterialId == DummyInternalLayerMaterialId;
        }

        /// <summary>
        /// Name of the layer's material; empty when the layer has none (virtual layers included).
        /// </summary>
        public string GetMaterialName(Document doc)
        {
            if (doc == null || Layer == null || Layer.MaterialId == null)
            {
                return string.Empty;
            }
            return (doc.GetElement(Layer.MaterialId) as Material)?.Name ?? string.Empty;
        }
    }
}
