using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public static class WallFramingManagerExtensions
    {
        /// <summary>
        /// The boxes of the frame's openings as the openings stand, without the real height and
        /// width their members give them.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(this WallFramingManager frameManager)
        {
            return OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document, false, false);
        }
    }
}
