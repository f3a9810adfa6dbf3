/*
 * Holds three sheathing quality strings and exposes them as parameter name and value pairs.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SheathingQualityMarks : UiGroupCaption
{
    public string VisualInternalQuality { get; set; } = string.Empty;

    public string VisualExternalQuality { get; set; } = string.Empty;

    public string GrainDirection { get; set; } = string.Empty;

    /// <summary>
    /// Builds a new dictionary on each call with three fixed parameter names. Empty qualities stay
    /// as empty strings and are not left out.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> GetParameterNameAndValues()
    {
        return new System.Collections.Generic.Dictionary<string, string>
        {
            {"FM_CLT_Visual Q_Int", VisualInternalQuality},
            {"FM_CLT_Visual Q_Ext", VisualExternalQuality},
            {"FM_CLT_Grain Dir", GrainDirection}
        };
    }
}
