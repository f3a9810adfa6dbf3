using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The nodes of a frame's top profile, and the ridges standing at them, brought to the needed
    /// top profile.
    /// </summary>
    public class TopRidgeUpdater : ProfileNodesUpdater<TopProfileNode>
    {
        public TopRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes) : base(frameManager, openingBoxes)
        {
        }
    }
}
