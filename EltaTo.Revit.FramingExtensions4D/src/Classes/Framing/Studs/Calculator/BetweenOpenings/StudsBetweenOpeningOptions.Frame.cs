using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

public partial class StudsBetweenOpeningOptions
{
    /// <summary>
    /// The options of the frame's tool settings; none when its studs are not laid from its openings.
    /// </summary>
    public static StudsBetweenOpeningOptions Get(TotalFrame frame)
    {
        return frame?.CommonWallFrameInfo?.ToolsSettings?.StudsBetweenOpenings;
    }

    /// <summary>
    /// The studs of the frame are laid from its openings instead of from its ends.
    /// </summary>
    public static bool IsAlignByOpenings(TotalFrame frame)
    {
        return Get(frame) != null;
    }
}
