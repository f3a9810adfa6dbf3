/*
 * Builds a line-intersection function for the opening validators from the parts of the parent
 * host's last non-virtual compound-structure layer. When the framing manager reports openings, the
 * parts bound to that layer are turned into pairs of bounding planes along the host's
 * left-to-right direction. The returned closure intersects any test line with all of those planes.
 * The planes are computed once per GetIntersector call and captured, so every later call of the
 * same closure reuses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
    public class GetInnerCompoundStructureParts
    {
        private readonly WallFramingManager _frameManager;

        public GetInnerCompoundStructureParts(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Returns null when FrameHostOpenings is null or empty, because the null-conditional
        /// comparison is then false rather than true.
        /// </summary>
        public Func<Line, List<XYZ>> GetIntersector()
        {
            if (_frameManager.FrameHostOpenings?.Any() == true)
            {
                var planes = GetMostInnerPartsLengthBound(_frameManager.FrameHost);
                return l => GetIntersections(l, planes);
            }

            return null;
        }

        /// <summary>
        /// Flattens the hits of every plane pair into one list, in plane order and then in each
        /// pair's own order.
        /// </summary>
        private List<XYZ> GetIntersections(Line line, List<TwoBoundingPlanes> planes)
        {
            return planes.SelectMany(p => p.GetIntersections(line)).ToList();
        }

        /// <summary>
        /// Any exception during part lookup or layer binding is swallowed and yields null, as does
        /// an empty binding result. When the binding has entries, only the parts of the first entry
        /// are used.
        /// </summary>
        private static List<TwoBoundingPlanes> GetMostInnerPartsLengthBound(FramingHost frameHost)
        {
            try
            {
                var allParts = PartUtilities.GetAllParts(frameHost.ParentHost);
                var finalLayerWithParts = GetInternalLayerWithPartsBinding(frameHost, allParts);
                if (finalLayerWithParts.Any())
                {
                    return GetBoundingPlanesByDirection(finalLayerWithParts.First().Item2, frameHost.Fv.LeftToRight);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Only one layer is passed to the binding, so the result describes that layer alone. If no
        /// layer is non-virtual, LastOrDefault gives null and the list holds a single null entry.
        /// </summary>
        private static List<Tuple<EltaTo.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo, List<Part>>> GetInternalLayerWithPartsBinding(
            FramingHost frameHost, List<Part> allParts)
        {
            var lastLayer = HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost).LastOrDefault(x => !x.IsVirtualLayer());
            return HostObjectProfileUtilities.BindLayersWithParts(new List<CompoundStructureExtensions.Classes.CompoundStructureLayerInfo>
            {
                lastLayer,
            }, allParts, frameHost.Fv.BottomToTop);
        }

        /// <summary>
        /// Delegates plane building to the parts extension, using the given direction to orient
        /// each pair of planes.
        /// </summary>
        private static List<TwoBoundingPlanes> GetBoundingPlanesByDirection(List<Part> parts, XYZ direction)
        {
            return parts.GetManyFromElementsByDirection(direction);
        }
    }
}
