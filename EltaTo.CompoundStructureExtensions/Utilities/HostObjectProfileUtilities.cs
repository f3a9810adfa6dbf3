using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;

namespace EltaTo.CompoundStructureExtensions.Utilities
{
    /// <summary>
    /// The layers of a host type's compound structure, the host's core, and the parts bound to
    /// each layer.
    /// </summary>
    public static class HostObjectProfileUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Set while the framing tool runs: only then do the layer lists carry the two additional
        /// virtual layers outside the structure.
        /// </summary>
        public static bool IsFramingTool { get; set; }

        /// <summary>
        /// The type's layers from the exterior to the interior. A type without a compound
        /// structure (a curtain wall) gives one virtual layer as wide as the type; in the framing
        /// tool the list starts and ends with the additional external and internal virtual layers.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this HostObjAttributes hostType)
        {
            var result = new List<CompoundStructureLayerInfo>();
            if (hostType == null)
            {
                return result;
            }
            var structure = hostType.GetCompoundStructure();
            if (structure == null || structure.LayerCount == 0)
            {
                double width = hostType is WallType wallType ? wallType.Width : 0.0;
                result.Add(new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(width, MaterialFunctionAssignment.Structure, CompoundStructureLayerInfo.DummyCurtainWallLayerMaterialId), 0, false, true));
                return result;
            }
            var layers = structure.GetLayers();
            int firstCore = structure.GetFirstCoreLayerIndex();
            int lastCore = structure.GetLastCoreLayerIndex();
            double depth = 0.0;
            if (IsFramingTool)
            {
                result.Add(new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(0.0, MaterialFunctionAssignment.None, CompoundStructureLayerInfo.DummyExternalLayerMaterialId), -1, true, false));
            }
            for (int i = 0; i < layers.Count; i++)
            {
                result.Add(new CompoundStructureLayerInfo(layers[i], i, i < firstCore, i >= firstCore && i <= lastCore) { DepthFromExterior = depth });
                depth += layers[i].Width;
            }
            if (IsFramingTool)
            {
                result.Add(new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(0.0, MaterialFunctionAssignment.None, CompoundStructureLayerInfo.DummyInternalLayerMaterialId), layers.Count, false, false) { DepthFromExterior = depth });
            }
            return result;
        }

        /// <summary>
        /// The layers of the host's type, each knowing the host, so that parts can be bound to them.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(HostObject host)
        {
            var result = GetAllLayers(GetHostType(host));
            result.ForEach(l => l.Host = host);
            return result;
        }

        /// <summary>
        /// A layer of the host's core: the first one inside the core boundary, or only among the
        /// structure layers, or the widest of them. Null when the host has no core layer.
        /// </summary>
        public static CompoundStructureLayerInfo GetCoreLayer(this HostObject host, bool onlyStructure = false, bool widest = false)
        {
            var core = GetAllLayers(host).Where(l => l.IsInCoreBoundary && l.Layer != null);
            if (onlyStructure)
            {
                core = core.Where(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
            }
            var coreLayers = core.ToList();
            if (widest)
            {
                return coreLayers.OrderByDescending(l => l.Layer.Width).FirstOrDefault();
            }
            return coreLayers.FirstOrDefault();
        }

        /// <summary>
        /// The wall's location curve moved to the middle of its core; coreWidth is the width of
        /// the core boundary. Null for a wall without a location curve.
        /// </summary>
        public static Curve GetCoreLayerCurve(Wall wall, out double coreWidth)
        {
            double thickness = 0.0;
            bool isCloseLoop = false;
            var curve = GetCoreLayerCurve(wall, ref thickness, ref isCloseLoop, false);
            coreWidth = thickness;
            return curve;
        }

        /// <summary>
        /// The wall's location curve moved to the middle of its core. coreThickness gets the width
        /// of the core (of its structure layers only, when asked), and isCloseLoop whether the core
        /// outlines a closed loop in plan: a bound curve and a core of some width.
        /// </summary>
        public static Curve GetCoreLayerCurve(Wall wall, ref double coreThickness, ref bool isCloseLoop, bool onlyStructure)
        {
            isCloseLoop = false;
            var curve = (wall?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return null;
            }
            var layers = GetAllLayers(GetHostType(wall)).Where(l => !l.IsVirtualLayer() || IsDummyCurtainWallLayer(l)).ToList();
            double total = layers.Sum(l => l.Layer.Width);
            var coreLayers = layers.Where(l => l.IsInCoreBoundary).ToList();
            double exterior = layers.Where(l => l.IsExteriorFromCore).Sum(l => l.Layer.Width);
            double core = coreLayers.Sum(l => l.Layer.Width);
            coreThickness = onlyStructure
                ? coreLayers.Where(l => l.Layer.Function == MaterialFunctionAssignment.Structure).Sum(l => l.Layer.Width)
                : core;
            isCloseLoop = curve.IsBound && coreThickness > Tolerance;
            double offset = total / 2.0 - (exterior + core / 2.0);
            if (Math.Abs(offset) < Tolerance)
            {
                return curve.Clone();
            }
            return curve.CreateTransformed(Transform.CreateTranslation(wall.Orientation * offset));
        }

        public static bool IsAdditionalVirtualLayersNeeded(HostObjAttributes hostType)
        {
            return IsAdditionalVirtualExternalLayerNeeded(hostType) || IsAdditionalVirtualInternalLayerNeeded(hostType);
        }

        /// <summary>
        /// In the framing tool, a layered type with no layer on the exterior side of its core
        /// needs the additional external layer to carry what is framed there.
        /// </summary>
        public static bool IsAdditionalVirtualExternalLayerNeeded(HostObjAttributes hostType)
        {
            return IsFramingTool && HasLayers(hostType) && !GetAllLayers(hostType).Any(l => !l.IsVirtualLayer() && l.IsExteriorFromCore);
        }

        /// <summary>
        /// In the framing tool, a layered type with no layer on the interior side of its core needs
        /// the additional internal layer.
        /// </summary>
        public static bool IsAdditionalVirtualInternalLayerNeeded(HostObjAttributes hostType)
        {
            return IsFramingTool && HasLayers(hostType) && !GetAllLayers(hostType).Any(l => !l.IsVirtualLayer() && !l.IsExteriorFromCore && !l.IsInCoreBoundary);
        }

        /// <summary>
        /// Binds each layer to the parts that lie in it across the host: the middle of a part's
        /// box falls between the layer's two faces. A part goes to one layer only; each layer's
        /// parts are listed from bottom to top along bottomToTop. Layers read from a type, virtual
        /// and zero-width layers get no parts.
        /// </summary>
        public static List<Tuple<CompoundStructureLayerInfo, List<Part>>> BindLayersWithParts(List<CompoundStructureLayerInfo> layers, List<Part> parts, XYZ bottomToTop)
        {
            var result = new List<Tuple<CompoundStructureLayerInfo, List<Part>>>();
            if (layers == null)
            {
                return result;
            }
            var free = (parts ?? new List<Part>()).Where(p => p != null).ToList();
            foreach (var layer in layers.Where(l => l != null))
            {
                var bound = new List<Part>();
                if (layer.Host != null && !layer.IsVirtualLayer() && layer.Layer.Width > Tolerance)
                {
                    foreach (var part in free)
                    {
                        var center = GetCenter(part);
                        if (center == null)
                        {
                            continue;
                        }
                        double depth = GetDepth(layer.Host, center);
                        if (depth >= layer.DepthFromExterior - Tolerance && depth <= layer.DepthFromExterior + layer.Layer.Width + Tolerance)
                        {
                            bound.Add(part);
                        }
                    }
                    free.RemoveAll(bound.Contains);
                    if (bottomToTop != null)
                    {
                        bound = bound.OrderBy(p => GetCenter(p).DotProduct(bottomToTop)).ToList();
                    }
                }
                result.Add(Tuple.Create(layer, bound));
            }
            return result;
        }

        private static bool HasLayers(HostObjAttributes hostType)
        {
            return hostType?.GetCompoundStructure() != null && hostType.GetCompoundStructure().LayerCount > 0;
        }

        private static bool IsDummyCurtainWallLayer(CompoundStructureLayerInfo layer)
        {
            return CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(layer.Layer.MaterialId);
        }

        private static HostObjAttributes GetHostType(HostObject host)
        {
            return host?.Document?.GetElement(host.GetTypeId()) as HostObjAttributes;
        }

        private static XYZ GetCenter(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box == null ? null : (box.Min + box.Max) / 2.0;
        }

        /// <summary>
        /// Distance of the point from the host's exterior face, measured inwards. A wall's
        /// exterior face lies half its width from the location line towards its orientation; a
        /// floor's or roof's is its top face (the largest face looking up), measured square to it,
        /// or the top of its box when it shows no such face.
        /// </summary>
        private static double GetDepth(HostObject host, XYZ point)
        {
            if (host is Wall wall && wall.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                var normal = wall.Orientation;
                var exteriorPoint = locationCurve.Curve.GetEndPoint(0) + normal * (wall.Width / 2.0);
                return (exteriorPoint - point).DotProduct(normal);
            }
            var top = host.get_Geometry(new Options())?.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).OfType<PlanarFace>()
                .Where(f => f.FaceNormal.Z > Tolerance).OrderByDescending(f => f.Area).FirstOrDefault();
            if (top != null)
            {
                return (top.Origin - point).DotProduct(top.FaceNormal);
            }
            var box = host.get_BoundingBox(null);
            return box == null ? double.NaN : box.Max.Z - point.Z;
        }
    }
}
