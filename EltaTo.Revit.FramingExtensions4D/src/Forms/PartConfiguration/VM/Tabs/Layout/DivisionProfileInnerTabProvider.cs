/*
 * Configures the inner sheathing tab for division profiles. The constructor sets a fixed tag, a
 * caption from globalCaptionInnerSheating looked up with the key alone, and the
 * Sheathing_LayoutTree_Tab1 image from the SheathingLayout folder, then calls SetDefaultImages.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class DivisionProfileInnerTabProvider: MouseMoveChangeImageTabBase
    {
        public DivisionProfileInnerTabProvider()
        {
            // This tag is shared with DivisionProfileOuterTabProvider.
            TAG = "DivisionProfileTab";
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
