using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Puts hosts in the order they are framed: from the lowest level up, and on a level by
    /// element id, so that the hosts placed first come first.
    /// </summary>
    public static class SortUtilities
    {
        public static List<FramingHost> SortByLevelAndId(List<FramingHost> hosts)
        {
            return hosts.OrderBy(x => GetLevelElevation(x.GetParentHostOrMainElement()))
                .ThenBy(x => x.GetParentHostOrMainElement().Id.Value)
                .ToList();
        }

        public static List<WallAndFrames> SortByLevelAndId(List<WallAndFrames> hosts)
        {
            return hosts.OrderBy(x => GetLevelElevation(x.FrameHost.GetParentHostOrMainElement()))
                .ThenBy(x => x.FrameHost.GetParentHostOrMainElement().Id.Value)
                .ToList();
        }

        /// <summary>
        /// The elevation of the element's level; an element without a level comes last.
        /// </summary>
        private static double GetLevelElevation(Element element)
        {
            return element.GetLevel()?.Elevation ?? double.MaxValue;
        }
    }
}
