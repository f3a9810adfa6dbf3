/*
 * Sets up the inner start-end sheathing connection tab. The constructor uses the shared
 * PartConnectionSettingsTab tag, a caption from Localization.GetString with a key only, and the
 * EndConnectionTree_Tab1 image in the Start-End-Connection-Inner folder, then calls
 * SetDefaultImages.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using Ac.Mui;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Geometry.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndInner: MouseMoveChangeImageTabBase
    {
        public FreeStartEndInner()
        {
            // This tag is shared with the other connection tabs; the caption and image folder are
            // what set this one apart.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionStartEndConnectionInnerSheathing");
            BaseImagePath =
                @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Start-End-Connection-Inner\";
            BaseImageName = "EndConnectionTree_Tab1";

            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
