/*
 * Builds an element identification tab with the same tag, caption, image path and image name as
 * ElementIdNameConfigTab. It differs in that its RefreshTabImages takes AdvancedConfigVM instead
 * of SheathingConfigurationVM.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ElementNamingConfigTab : MouseMoveChangeImageTabBase
    {
        public ElementNamingConfigTab()
        {
            // This tag string is the same one ElementIdNameConfigTab uses, so TAG alone does not
            // tell the two classes apart.
            TAG = "ElementIdNameConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification", "Element Identification");

            BaseImagePath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Mark_Tab";

            SetDefaultImages();
        }
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}
