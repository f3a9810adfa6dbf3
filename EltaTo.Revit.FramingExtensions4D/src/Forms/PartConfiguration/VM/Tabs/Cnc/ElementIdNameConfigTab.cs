/*
 * Sets up the element identification tab in the CNC group. The constructor gives it a fixed tag, a
 * caption looked up under globalCaptionElementIdentification with default text, and the
 * CNC_Mark_Tab image in the CNC folder, all assigned before SetDefaultImages runs.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
 using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ElementIdNameConfigTab : MouseMoveChangeImageTabBase
    {
        public ElementIdNameConfigTab()
        {
            TAG = "ElementIdNameConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification", "Element Identification");

            BaseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Mark_Tab";

            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
