using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.GeometryUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Host;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.SplitExtentions.Persistance.Schemas;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// The part selection commands: a part of a framed host is selected or picked, and the parts
    /// lying in its layer are selected, in its host, in the framed hosts of its host's type on its
    /// host's level, in those cut from the same split roof (the hosts whose created panel record
    /// names the roof, and the roof itself), or in those of the whole model. The identical parts
    /// are those of the same height and length along their host's frame.
    /// </summary>
    public static class PartsByLayerSelectionService
    {
        private const double Tolerance = 1e-6;

        public enum Scope
        {
            Host,
            Level,
            SplitRoof,
            Project,
        }

        /// <summary>
        /// Cancelled when no part of a framed host is selected or picked, or its layer is not found.
        /// </summary>
        public static Result SelectPartsByLayer(UIDocument uiDoc, Scope scope, bool identicalOnly)
        {
            var picked = StudSelectionManager.GetSelectedOrPickedSingle(uiDoc, new FramedPartSelectionFilter(true),
                FramingLocalizationUtils.GetString("messageSelectPart", "Select a part"), false, out _) as Part;
            var pickedHost = picked == null ? null : new FramingHost(picked.GetPartsHost());
            var layer = pickedHost == null ? null : FramingPartUtils.GetPartLayer(pickedHost, picked);
            if (layer == null)
            {
                return Result.Cancelled;
            }

            var size = GetSize(picked, pickedHost.Fv);
            var parts = GetHosts(uiDoc.Document, pickedHost, scope)
                .SelectMany(host => HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(host.ParentHost),
                        host.ParentHost.GetAllParts(), host.Fv.BottomToTop)
                    .Where(x => x.Item1.LayerIndex == layer.LayerIndex)
                    .SelectMany(x => x.Item2)
                    .Where(part => !identicalOnly || GetSize(part, host.Fv).IsAlmostEqualTo(size, Tolerance)))
                .ToList();
            uiDoc.SelectElements(parts, false);
            return Result.Succeeded;
        }

        /// <summary>
        /// The picked part's host, or the framed hosts of its type on its level, cut from its split
        /// roof or in the model.
        /// </summary>
        private static IEnumerable<FramingHost> GetHosts(Document doc, FramingHost pickedHost, Scope scope)
        {
            if (scope == Scope.Host)
            {
                return new[] { pickedHost };
            }

            return new NumberingSetupFramesCache(doc).AllFramesByHost
                .Select(x => x.FrameHost)
                .Where(x => x.ParentHost.GetTypeId() == pickedHost.ParentHost.GetTypeId())
                .Where(x => scope == Scope.Project
                            || (scope == Scope.Level && x.ParentHost.LevelId == pickedHost.ParentHost.LevelId)
                            || (scope == Scope.SplitRoof && GetSplitRoof(x.ParentHost) == GetSplitRoof(pickedHost.ParentHost)))
                .GroupBy(x => x.ParentHost.Id)
                .Select(x => x.First());
        }

        /// <summary>
        /// The unique id of the roof the host was cut from, or its own when it was cut from none.
        /// </summary>
        private static string GetSplitRoof(Element host)
        {
            return CreatedPanelPersistanceSchema.GetInfoFromElement(host)?.HostGUID ?? host.UniqueId;
        }

        /// <summary>
        /// The part's height (bottom to top) and length (left to right) along the frame, as a point.
        /// </summary>
        private static XYZ GetSize(Part part, FrameVectors fv)
        {
            var points = part.GetAllPointsInGeometry();
            return new XYZ(points.GetDimensionInVector(fv.BottomToTop), points.GetDimensionInVector(fv.LeftToRight), 0);
        }
    }
}
