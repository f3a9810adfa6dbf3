/*
 * Sets up the hip/valley marks tab with its tag and a localized "marks" caption. It uses the same
 * group caption key as the hip/valley configuration tab, clears the image path and name, then
 * applies default images.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyMarkConfigurationTab : MouseMoveChangeImageTabBase
    {
        public HipValleyMarkConfigurationTab()
        {
            TAG = "HipValleyMarkConfigurationTab";
            DisplayName = Localization.GetString("globalCaptionMarks");
            GroupBoxDisplayName = Localization.GetString("globalCaptionHipValleyConfiguration");
            BaseImagePath = string.Empty;
            BaseImageName = string.Empty;

            SetDefaultImages();
        }
    }
}
