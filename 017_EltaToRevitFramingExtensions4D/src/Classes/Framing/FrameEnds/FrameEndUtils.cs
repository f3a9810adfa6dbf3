using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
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
    }
}
