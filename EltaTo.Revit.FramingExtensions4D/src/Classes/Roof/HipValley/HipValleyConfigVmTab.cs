/*
 * Sets up the hip/valley configuration tab with its tag and localized tab and group captions. It
 * clears the base image path and name, then applies the default images.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    using Ac.Mui;
    using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

    public class HipValleyConfigVmTab : MouseMoveChangeImageTabBase
    {
        public HipValleyConfigVmTab()
        {
            TAG = "HipValleyConfigVmTab";
            DisplayName = Localization.GetString("globalCaptionHipValleyConfiguration");
            GroupBoxDisplayName = Localization.GetString("globalCaptionHipValleyConfiguration");
            BaseImagePath = string.Empty;
            BaseImageName = string.Empty;
            SetDefaultImages();
        }
    }
}
