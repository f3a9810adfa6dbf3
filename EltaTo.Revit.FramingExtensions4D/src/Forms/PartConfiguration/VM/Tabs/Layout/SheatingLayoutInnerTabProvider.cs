/*
 * Configures the inner tab of the sheathing layout node. The constructor sets a fixed tag, a
 * caption from globalCaptionInnerSheating with the key alone, and the Sheathing_LayoutTree_Tab1
 * image in the SheathingLayout folder, then calls SetDefaultImages.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingLayoutInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingLayoutInnerTabProvider()
        {
            // This tag is shared with the outer layout tab.
            TAG = "SheathingLayoutTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating");
            BaseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }
    }
}
