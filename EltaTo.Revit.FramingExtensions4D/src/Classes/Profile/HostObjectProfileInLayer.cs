using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The outline of a frame host in the layer being framed: the host, the layer, the profile
    /// curves on the layer's plane (with and without the openings cut in) and that plane.
    /// </summary>
    public class HostObjectProfileInLayer
    {
        private const double Tolerance = 1e-6;

        public HostObjectProfileInLayer(FramingHost host, CompoundStructureLayerInfo neededLayer, CurveArray profile,
            CurveArray profileWithOpenings, FrameDatumPlane profilePlane)
        {
            Host = host;
            NeededLayer = neededLayer;
            Profile = profile;
            ProfileWithOpenings = profileWithOpenings;
            ProfilePlane = profilePlane;
        }

        public FramingHost Host { get; set; }

        public CompoundStructureLayerInfo NeededLayer { get; set; }

        public CurveArray Profile { get; set; }

        public CurveArray ProfileWithOpenings { get; set; }

        public FrameDatumPlane ProfilePlane { get; set; }

        /// <summary>
        /// The host's layers as the host has them now; the virtual layers outside the structure
        /// only when asked for.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetAllLayers(bool includeVirtualLayers)
        {
            HostObject host = Host?.ParentHost;
            if (host == null)
            {
                return new List<CompoundStructureLayerInfo>();
            }

            return HostObjectProfileUtilities.GetAllLayers(host)
                .Where(x => includeVirtualLayers || !x.IsVirtualLayer())
                .ToList();
        }

        /// <summary>
        /// The host's layer at the place of the needed layer; the needed layer when the host no
        /// longer has it.
        /// </summary>
        public CompoundStructureLayerInfo GetCurrentLayer()
        {
            if (NeededLayer == null)
            {
                return null;
            }

            return GetAllLayers(true).FirstOrDefault(x => x.LayerIndex == NeededLayer.LayerIndex) ?? NeededLayer;
        }

        public double GetCurrentLayerWidth()
        {
            return GetCurrentLayer()?.Layer?.Width ?? 0;
        }

        /// <summary>
        /// The centre curve of the other wall's layer at the place of this frame's layer, with
        /// that layer's width; null and zero when the wall has no such layer.
        /// </summary>
        public Curve GetCurrentLayerCurve(Wall wall, out double layerWidth)
        {
            layerWidth = 0;
            CompoundStructureLayerInfo current = GetCurrentLayer();
            if (wall == null || current == null)
            {
                return null;
            }

            CompoundStructureLayerInfo layer = HostObjectProfileUtilities.GetAllLayers(wall)
                .FirstOrDefault(x => x.LayerIndex == current.LayerIndex);
            if (layer == null)
            {
                return null;
            }

            layerWidth = layer.Layer.Width;
            return layer.CenterCurve;
        }

        /// <summary>
        /// True when each end of the profile (its first and last extent along the frame) is closed
        /// by at most one curve, so the frame has one end segment a side.
        /// </summary>
        public bool ValidateSingleSides()
        {
            List<Curve> curves = Profile?.Cast<Curve>().ToList() ?? new List<Curve>();
            XYZ leftToRight = ProfilePlane?.LeftToRight;
            if (curves.Count == 0 || leftToRight == null)
            {
                return false;
            }

            List<double> positions = curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .Select(x => x.DotProduct(leftToRight)).ToList();
            double left = positions.Min();
            double right = positions.Max();

            return CountCurvesAt(curves, leftToRight, left) <= 1 && CountCurvesAt(curves, leftToRight, right) <= 1;
        }

        private static int CountCurvesAt(List<Curve> curves, XYZ leftToRight, double position)
        {
            return curves.Count(x => System.Math.Abs(x.GetEndPoint(0).DotProduct(leftToRight) - position) < Tolerance &&
                                     System.Math.Abs(x.GetEndPoint(1).DotProduct(leftToRight) - position) < Tolerance);
        }
    }
}
