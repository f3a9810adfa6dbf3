using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public static class FrameEndUtils
    {
        /// <summary>
        /// How far the members of the frame's end on the given side are set in from the end, as
        /// its connection configures it; defaultOffset when the frame has no end on that side.
        /// </summary>
        public static double GetSideFamilySymbolOffset(FrameSide side, TotalFrame frame, Document doc, double defaultOffset)
        {
            EndFrameSegment sideSegment = frame?.SideSegments?.FirstOrDefault(x => x?.Side == side);
            if (sideSegment == null)
            {
                return defaultOffset;
            }

            sideSegment.GetWallEndFramingSymbol(doc, frame, out double sideOffset);
            return sideOffset;
        }

        /// <summary>
        /// Turns round, at each end of the frame that has a connection, how an element reaching
        /// into the end's box is dealt with (its members deleted or moved); the frame is written
        /// back on its host.
        /// </summary>
        public static void ReverseIntersectionResolveTypes(FramingHost frameHost, TotalFrame frame)
        {
            foreach (var settings in (frame.SideSegments ?? new List<EndFrameSegment>()).Select(x => x?.ConnectionConfig?.MiscFrameEndSettings).Where(x => x != null))
            {
                settings.IntersectionResolveType = settings.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.Delete
                    ? ElementIntersectsBoundingBoxResolveType.Move
                    : ElementIntersectsBoundingBoxResolveType.Delete;
            }

            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
        }
    }
}
