/*
 * Tab for one truss member mark group. The fixed TAG identifies this tab type, and the caller
 * supplies the caption.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View;

public class TrussMemberMarkConfigurationTab : MouseMoveChangeImageTabBase
{
    public TrussMemberMarkConfigurationTab(string displayName)
    {
        TAG = "TrussMemberMarkConfigurationTab";
        DisplayName = displayName;
    }
}
