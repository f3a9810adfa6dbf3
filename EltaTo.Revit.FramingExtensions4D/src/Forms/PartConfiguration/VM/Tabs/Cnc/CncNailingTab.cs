/*
 * Defines the CNC nailing tab: the constructor fixes the tag, fetches one localized caption for
 * both the tab and its group box, and sets the CNC image folder and CNC_Nailing_Tab1 name before
 * calling SetDefaultImages.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
 using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class CncNailingTab : MouseMoveChangeImageTabBase
    {
        public CncNailingTab()
        {
            TAG = "CncNailingTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing", "");
            GroupBoxDisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing", "");

            BaseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Nailing_Tab1";

            SetDefaultImages();
        }
    }
}
