/*
 * Holds sheathing layout settings for one wall side as two layers, and defines the mark data for a
 * sheathing part. SheathingMarks turns its strings into the stud mark parameter object, combined
 * with the current global frame host and a layer type. Both layer fields start with fresh
 * instances, so the getters return an object unless a caller assigns null.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SheathingLayoutSideSettings
{
    private SheathingLayout _firstLayer = new SheathingLayout();
    private SheathingLayout _secondLayer = new SheathingLayout();

    public SheathingLayout FirstLayer
    {
        get => _firstLayer;
        set => _firstLayer = value;
    }

    public SheathingLayout SecondLayer
    {
        get => _secondLayer;
        set => _secondLayer = value;
    }
}

public class SheathingMarks : UiGroupCaption
{
    public string FramingMember { get; set; } = "Framing Sheathing";

    public string FramingMemberDescription { get; set; } = "Sheathing";

    public string FramingMemberType { get; set; } = "Sheathing";

    public string FramingMemberMark { get; set; } = "SH";

    public string FramingConfiguration { get; set; } = "";

    public string SmartDetailConfiguration { get; set; } = "";

    public string CncConfiguration { get; set; } = "";

    /// <summary>
    /// Maps the four framing member strings one to one. Framing is read from the global state at
    /// call time, so it reflects the current host. The description of flt fills both FramingLayer
    /// and FrameHostLinkFramingType. The configuration type is always Wood. The two configurations
    /// with no matching property go into AdditionalData under fixed keys.
    /// </summary>
    public EltaTo.Revit.FramingExtensions4D.Classes.Mark.StudMarkParameters ToStudMarkParameters(FrameLayerType flt)
    {
        return new EltaTo.Revit.FramingExtensions4D.Classes.Mark.StudMarkParameters
        {
            FramingMember = FramingMember,
            FramingMemberDescription = FramingMemberDescription,
            FramingMemberType = FramingMemberType,
            FramingMemberMark = FramingMemberMark,
            Framing = FramingExtensions4D.GLOBAL_STATE.GetToolFrameHostString(),
            FramingLayer = EltaTo.Revit.FramingExtensions4D.Classes.Utils.EnumHellper.GetDescription(flt),
            FrameHostLinkFramingType = EltaTo.Revit.FramingExtensions4D.Classes.Utils.EnumHellper.GetDescription(flt),
            CncConfiguration = CncConfiguration,
            ConfigurationType = Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood,
            AdditionalData = new System.Collections.Generic.Dictionary<string, string>
            {
                {"Part Detail Configuration", SmartDetailConfiguration},
                {"Framing Configuration", FramingConfiguration}
            }
        };
    }
}
