/*
 * Builds a StudUpdater for the given frame manager and frame boxes, with nothing else set.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudUpdaterFactory
    {
        public static StudUpdater Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudUpdater(frameManager, frameBoxes);
        }
    }
}
