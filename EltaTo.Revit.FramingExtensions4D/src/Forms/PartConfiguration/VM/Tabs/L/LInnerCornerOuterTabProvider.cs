/*
 * Tab provider for outer sheathing at an inner L corner. It shares its tag with the other
 * connection tab providers, and SetDefaultImages builds its images from base name
 * LConnectionTree_Tab4 in the Inner-Corner-Outer-Sheating folder.
 */
using Ac.Mui;
using EltaTo.Common.UI;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerOuterTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Localization.GetString("globalCaptionInnerOuterSheating");            
            BaseImagePath = $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Inner-Corner-Outer-Sheating\";
            BaseImageName = "LConnectionTree_Tab4";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
