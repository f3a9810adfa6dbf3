/*
 * Tab provider for inner sheathing at an inner L corner. It sets tag, localized caption, image
 * folder and base name, then calls SetDefaultImages, which yields LConnectionTree_Tab2_2D.png and
 * LConnectionTree_Tab2_3D.png in that folder for wall framing without a steel tool.
 */
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Utilities.AppDomainUtils;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Localization.GetString("globalCaptionInnerInnerSheating");
            BaseImagePath = $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Inner-Corner-Inner-Sheating\";
            BaseImageName = "LConnectionTree_Tab2";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
