/*
 * Sets up the free end-to-end sheathing connection tab. The constructor uses the
 * PartConnectionSettingsTab tag, a caption from Localization.GetString with a key only, and the
 * EndConnectionTree_Tab4 image in the Free-End-End-Outer-Inner folder, then calls
 * SetDefaultImages.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using Ac.Mui;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Geometry.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeEndEndTabProvider: MouseMoveChangeImageTabBase
    {
        public FreeEndEndTabProvider()
        {
            // The start-end and L corner tabs carry this same tag, so TAG alone does not identify
            // this tab.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionFreeEndEndConnectionSheathing");
            BaseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Free-End-End-Outer-Inner\";
             BaseImageName = "EndConnectionTree_Tab4";

             SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
