/*
 * Sets up the L connection tab for outer corner, outer sheathing. The constructor uses the shared
 * PartConnectionSettingsTab tag, a caption from Localization.GetString with a key only, and the
 * LConnectionTree_Tab3 image in the Outer-Corner-Outer-Sheating folder, then calls
 * SetDefaultImages.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using Ac.Mui;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Geometry.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LOuterCornerOuterTabProvider: MouseMoveChangeImageTabBase
    {
        public LOuterCornerOuterTabProvider()
        {
            // The free-end connection tabs use this same tag, so TAG alone does not identify this
            // tab.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionOuterOutterSheating");
            BaseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Outer-Corner-Outer-Sheating\";
            BaseImageName = "LConnectionTree_Tab3";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
