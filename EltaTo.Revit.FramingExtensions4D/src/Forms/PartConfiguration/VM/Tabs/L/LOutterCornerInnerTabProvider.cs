/*
 * Tab provider for inner sheathing at an outer L corner. Tag, localized caption, image folder and
 * base name LConnectionTree_Tab1 are set first, because SetDefaultImages composes the primary and
 * secondary image paths from them.
 */
using Ac.Mui;
using EltaTo.Common.UI;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LOutterCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LOutterCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Localization.GetString("globalCaptionOuterInnerSheating");            
            BaseImagePath = $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Outer-Corner-Inner-Sheating\";
            BaseImageName = "LConnectionTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
