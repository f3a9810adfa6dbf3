/*
 * Tab provider for sheathing dimensions that uses the same string as its tag and its image base
 * name. After the localized caption and folder are set, SetDefaultImages builds the
 * SheathingDimensionsTree_Tab1_2D.png and _3D.png paths from them.
 */
using Ac.Mui;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class SheatingDimensionsTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingDimensionsTabProvider()
        {
            TAG = "SheathingDimensionsTree_Tab1";

            DisplayName = Localization.GetString("globalCaptionSheatingDimensions");
            BaseImagePath = $@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheatingDimensions\";
            BaseImageName = "SheathingDimensionsTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
