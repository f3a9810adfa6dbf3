/*
 * Tab provider for the free-end connection of sheathing. It assigns tag, caption, image folder and
 * base name before SetDefaultImages, because the image paths are composed from those values.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class FreeEndStartTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndStartTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndConnectionSheathing");
            BaseImagePath = $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Free-End-Outer-Inner\";
            BaseImageName = "EndConnectionTree_Tab3";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
