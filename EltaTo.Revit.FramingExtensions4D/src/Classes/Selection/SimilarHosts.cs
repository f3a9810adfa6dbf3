using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Hosts like one another (similar, identical): hosts of one type whose boxes have the same
    /// size and which face the same way, so that a frame carried from one to another by the offset
    /// between their origins fits the other.
    /// </summary>
    public static class SimilarHosts
    {
        /// <summary>The hosts in the model like the given one, the host among them.</summary>
        public static List<FramingHost> Get(FramingHost host)
        {
            Element element = host.GetParentHostOrMainElement();
            var filter = new ValidFrameHostFramedOrUnframedFilter();
            return new FilteredElementCollector(host.Document).WhereElementIsNotElementType()
                .Where(x => filter.AllowElement(x) && x.GetTypeId() == element.GetTypeId())
                .Select(x => new FramingHost(x)).Where(x => IsLike(host, x)).ToList();
        }

        /// <summary>
        /// The selected hosts (or the hosts of the selected members) and the hosts like them, each
        /// once, with their frames; the unframed hosts only when asked.
        /// </summary>
        public static List<WallAndFrames> GetSelectedAndSimilar(UIDocument uiDoc, bool includeUnframedHosts)
        {
            return FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, includeUnframedHosts: includeUnframedHosts)
                .SelectMany(x => Get(x.FrameHost)).GroupBy(x => x.UniqueId).Select(x => WallAndFrames.Get(x.First()))
                .Where(x => includeUnframedHosts || x.Frames.Any()).ToList();
        }

        private static bool IsLike(FramingHost host, FramingHost other)
        {
            BoundingBoxXYZ box = host.GetParentHostOrMainElement().get_BoundingBox(null);
            BoundingBoxXYZ otherBox = other.GetParentHostOrMainElement().get_BoundingBox(null);
            return box != null && otherBox != null && (box.Max - box.Min).IsAlmostEqualTo(otherBox.Max - otherBox.Min)
                   && host.Fv.LeftToRight.IsAlmostEqualTo(other.Fv.LeftToRight) && host.Fv.Normal.IsAlmostEqualTo(other.Fv.Normal);
        }
    }
}
