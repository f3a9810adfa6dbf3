/*
 * Defines three tab descriptors for the numbering setup window: general, frame host and parts.
 * Each constructor sets a fixed TAG string and a localized caption.
 */
using System.Text;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupConfigurationTab()
        {
            TAG = "NumberingSetupConfigurationTab";
            // Unlike the other two tabs, this caption comes from Ac.Mui.Localization rather than
            // FramingLocalizationUtils, so the key must exist in that resource set.
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionNumberingSetup");

        }
    }

    public class NumberingSetupFrameHostConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupFrameHostConfigurationTab()
        {
            TAG = "NumberingSetupFrameHostConfigurationTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostNumberingSetup");

        }
    }

    public class NumberingSetupPartsConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupPartsConfigurationTab()
        {
            TAG = "NumberingSetupPartsConfigurationTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionPartsNumberingSetup");

        }
    }
}
