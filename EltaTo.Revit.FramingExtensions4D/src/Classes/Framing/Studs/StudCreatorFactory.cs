/*
 * Builds a StudCreator for the given frame manager and frame boxes, with nothing else set.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudCreatorFactory
    {
        public static StudCreator Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudCreator(frameManager, frameBoxes);
        }
    }
}
