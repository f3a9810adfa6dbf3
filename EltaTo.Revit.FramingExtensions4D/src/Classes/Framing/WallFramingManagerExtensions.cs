/*
 * Adds an extension call on WallFramingManager that passes the manager unchanged to
 * FrameBoxes.GetOpeningBoxesNoHeightWidth and returns that method's list of oriented boxes as it
 * is.
 */
using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public static class WallFramingManagerExtensions
    {
        /// <summary>
        /// FrameBoxes.GetOpeningBoxesNoHeightWidth for the frame the manager frames.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(this WallFramingManager frameManager)
        {
            return FrameBoxes.GetOpeningBoxesNoHeightWidth(frameManager);
        }
    }
}
