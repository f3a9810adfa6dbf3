using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The nodes of a frame's bottom profile, and the ridges standing at them, brought to the needed
    /// bottom profile.
    /// </summary>
    public class BottomRidgeUpdater : ProfileNodesUpdater<BottomProfileNode>
    {
        public BottomRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes) : base(frameManager, openingBoxes)
        {
        }
    }
}
