/*
 * Reusable tab provider that takes its tag, caption, image folder and image base name as arguments
 * and builds its default images once they are assigned.
 */
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class GenericMouseMoveChangeImageTabProviderBase : MouseMoveChangeImageTabBase
    {
        public GenericMouseMoveChangeImageTabProviderBase(string tag, string displayName, string baseImagePath, string baseImageName)
        {
            TAG = tag;

            DisplayName = displayName;
            BaseImagePath = baseImagePath;
            BaseImageName = baseImageName;

            SetDefaultImages();
        }
    }
}
