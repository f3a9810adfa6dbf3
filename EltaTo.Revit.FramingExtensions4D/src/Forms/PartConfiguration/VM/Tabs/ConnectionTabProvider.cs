/*
 * Tab provider for the T connection settings in the tree window: it sets its tag, a localized
 * caption, and the image folder and base name, then builds the default tab images from them.
 */
using Ac.Mui;
using EltaTo.Common.UI;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class ConnectionTabProvider : MouseMoveChangeImageTabBase
    {
        public ConnectionTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Localization.GetString("globalCaptionTConnectionInnerSheating");            
            BaseImagePath = $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\T\";
            BaseImageName = "TConnectionTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
