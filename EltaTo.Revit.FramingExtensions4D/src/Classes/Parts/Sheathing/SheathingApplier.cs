using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.GeometryUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
    /// <summary>
    /// Lays the sheets of a framed host's layer: each part the layer was made as is taken back to
    /// one piece, its top and bottom split-off offsets are cut off, and it is divided into sheets of
    /// its configuration's size. Sheets laid parallel to the studs (the frame's members running from
    /// bottom to top) take the vertical sheet size, those laid across them the horizontal one, a
    /// sheet's length running the way it is laid. Aligned with the studs, each sheet edge along the
    /// studs falls on the farthest stud centre that one sheet from the edge before reaches. Beside
    /// each opening of the host, the width range of its kind's opening settings splits the part at
    /// the opening's sides (or at the nearest stud beyond them) and, when it asks, at its bottom and
    /// top, each the range's offset away from the opening.
    /// </summary>
    public class SheathingApplier
    {
        private const double Tolerance = 1e-6;
        private readonly WallAndFrames _host;
        private readonly FrameVectors _fv;

        public SheathingApplier(WallAndFrames host)
        {
            _host = host;
            _fv = host.FrameHost.Fv;
        }

        /// <summary>
        /// The sheathing layers of the hosts that are linked to a stored sheathing configuration,
        /// each laid as that configuration says; Cancelled without a host.
        /// </summary>
        public static Result ApplySheathing(List<WallAndFrames> hosts)
        {
            if (hosts == null || !hosts.Any())
            {
                return Result.Cancelled;
            }

            var configurations = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository().GetConfigBaseInfo(false);
            foreach (var host in hosts)
            {
                foreach (var layer in host.FrameHost.GetAllPartsWithLinkInfo())
                {
                    var link = layer.LayerWithLinkInfo.LayerWithLinkInfo;
                    var configuration = configurations.Find(x => x.GUID == link.SheathingConfigurationGUID);
                    if (link.FramingLayerType.IsSheathing() && configuration != null)
                    {
                        new SheathingApplier(host).Lay(layer, new PartOrSheathingConfiguration(configuration, null, link.FramingLayerType));
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// The parts of the layer laid anew as the configuration says for the layer's side (the
        /// exterior of the core or not) and sheathing layer (the second for Sheeting2, else the
        /// first).
        /// </summary>
        public void Lay(LayerWithLayerLinkInfoAndParts layer, PartOrSheathingConfiguration configuration)
        {
            var joinInfo = new PartJoinInfo
            {
                IsExterior = layer.Layer.IsExteriorFromCore,
                IsFirst = layer.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType != FrameLayerType.Sheeting2,
            };
            var layout = configuration.GetSheathingLayout(joinInfo);
            var dimensions = configuration.GetSheathingDimensions();
            var sheet = layout.ParallelToStudJoist ? dimensions?.Vertical : dimensions?.Horizontal;
            var openings = configuration.GetSheathingOpeningOffsetAdditional(joinInfo);
            var originals = layer.Parts.Select(x => x.GetPartsMostParentPart()).GroupBy(x => x.Id).Select(x => x.First()).ToList();
            foreach (var original in originals)
            {
                original.ResetPartsToOriginal();
                var part = new OffsetAsSplitOfParts(_host.FrameHost).ApplyOffsetAsCutOff(original, layout);
                new SinglePartSplitter(_host.FrameHost).Split(part, GetSheetEdges(part, layout, sheet, openings));
            }
        }

        private List<SplittingCurve> GetSheetEdges(Part part, SheathingLayout layout, SheetDimensions sheet,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> openings)
        {
            var points = part.GetAllPointsInGeometry();
            var across = Extent(points, _fv.LeftToRight);
            var up = Extent(points, _fv.BottomToTop);
            double length = sheet?.GetLength(0d) ?? 0d;
            double width = sheet?.GetWidth(0d) ?? 0d;
            var studs = GetStudPositions();
            var sides = Steps(across, layout.ParallelToStudJoist ? width : length, layout.AllignWithStuds ? studs : new List<double>());
            var rows = Steps(up, layout.ParallelToStudJoist ? length : width, new List<double>());
            AddOpeningEdges(openings, studs, sides, rows);
            var origin = points.First();
            return sides.Where(x => x > across.Min + Tolerance && x < across.Max - Tolerance).Distinct()
                .Select(x => new SplittingCurve(Line.CreateBound(At(origin, x, up.Min), At(origin, x, up.Max)), string.Empty, true, false, null))
                .Concat(rows.Where(x => x > up.Min + Tolerance && x < up.Max - Tolerance).Distinct()
                    .Select(x => new SplittingCurve(Line.CreateBound(At(origin, across.Min, x), At(origin, across.Max, x)), string.Empty, false, false, null)))
                .ToList();
        }

        /// <summary>
        /// The sides (and, when asked, the bottoms and tops) of the host's openings, each moved
        /// away from the opening by the offset of the width range it falls in.
        /// </summary>
        private void AddOpeningEdges(Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> openings, List<double> studs,
            List<double> sides, List<double> rows)
        {
            Document doc = _host.FrameHost.Document;
            foreach (var opening in BaseProfileManager.GetHostObjectInserts(_host.FrameHost.ParentHost as HostObject, false).Select(doc.GetElement))
            {
                var points = opening.GetAllPointsInGeometry();
                var across = Extent(points, _fv.LeftToRight);
                var up = Extent(points, _fv.BottomToTop);
                var kind = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType((BuiltInCategory)(opening.Category?.Id.IntegerValue ?? 0));
                double width = across.Max - across.Min;
                var range = openings != null && openings.TryGetValue(kind, out var settings)
                    ? settings?.OpeningLayerSettings?.FirstOrDefault(x => width > x.FromWidth - Tolerance && width < x.ToWidth)
                    : null;
                if (range == null)
                {
                    continue;
                }

                if (range.VerticalSplitType.IsSplitRequired())
                {
                    double left = across.Min - range.LeftOffset;
                    double right = across.Max + range.RightOffset;
                    if (range.VerticalSplitType.IsNearestElementRequired())
                    {
                        left = studs.Where(x => x < left + Tolerance).DefaultIfEmpty(left).Max();
                        right = studs.Where(x => x > right - Tolerance).DefaultIfEmpty(right).Min();
                    }

                    sides.Add(left);
                    sides.Add(right);
                }

                if (range.IsApplyHorizontalSplit)
                {
                    rows.Add(up.Min - range.BottomOffset);
                    rows.Add(up.Max + range.TopOffset);
                }
            }
        }

        /// <summary>
        /// Where the frame's members that run from bottom to top stand across the frame, in order.
        /// </summary>
        private List<double> GetStudPositions()
        {
            return _host.GetAllFrameBeams(_host.FrameHost.Document)
                .Select(x => (x.Location as LocationCurve)?.Curve as Line)
                .Where(x => x != null && Math.Abs(x.Direction.DotProduct(_fv.BottomToTop)) > 1 - Tolerance)
                .Select(x => x.Origin.DotProduct(_fv.LeftToRight))
                .OrderBy(x => x)
                .ToList();
        }

        /// <summary>
        /// The sheet edges from the start of the extent on, one step apart; with studs given, each
        /// edge moved back to the farthest stud within a step of the edge before.
        /// </summary>
        private static List<double> Steps((double Min, double Max) extent, double step, List<double> studs)
        {
            var result = new List<double>();
            if (step < Tolerance)
            {
                return result;
            }

            for (double at = extent.Min; ;)
            {
                double reach = at + step;
                double next = studs.Where(x => x > at + Tolerance && x < reach + Tolerance).DefaultIfEmpty(reach).Max();
                if (next > extent.Max - Tolerance)
                {
                    return result;
                }

                result.Add(next);
                at = next;
            }
        }

        private static (double Min, double Max) Extent(List<XYZ> points, XYZ direction)
        {
            var along = points.Select(x => x.DotProduct(direction)).ToList();
            return (along.Min(), along.Max());
        }

        /// <summary>
        /// The point in the plane through the origin across the frame's normal, at the distances
        /// given along the frame's left-to-right and bottom-to-top directions.
        /// </summary>
        private XYZ At(XYZ origin, double across, double up)
        {
            return origin + _fv.LeftToRight * (across - origin.DotProduct(_fv.LeftToRight)) + _fv.BottomToTop * (up - origin.DotProduct(_fv.BottomToTop));
        }
    }
}
