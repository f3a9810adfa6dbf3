/*
 * Holds corner connection settings for each mix of corner side (outer or inner) and sheathing side
 * (inner or outer), four instances in all. InitDisplayAttributes passes one V-connection flag to
 * each of them. All four are created eagerly, so the setup never meets a null unless a setter
 * assigned one.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class CornerConnectionSet
{
    private CornerConnectionSettings _outerCornerInnerSheatingSettings = new CornerConnectionSettings();
    private CornerConnectionSettings _outerCornerOuterSheatingSettings = new CornerConnectionSettings();
    private CornerConnectionSettings _innerCornerInnerSheatingSettings = new CornerConnectionSettings();
    private CornerConnectionSettings _innerCornerOuterSheatingSettings = new CornerConnectionSettings();

    public CornerConnectionSettings OuterCornerInnerSheatingSettings
    {
        get => _outerCornerInnerSheatingSettings;
        set => _outerCornerInnerSheatingSettings = value;
    }

    public CornerConnectionSettings OuterCornerOuterSheatingSettings
    {
        get => _outerCornerOuterSheatingSettings;
        set => _outerCornerOuterSheatingSettings = value;
    }

    public CornerConnectionSettings InnerCornerInnerSheatingSettings
    {
        get => _innerCornerInnerSheatingSettings;
        set => _innerCornerInnerSheatingSettings = value;
    }

    public CornerConnectionSettings InnerCornerOuterSheatingSettings
    {
        get => _innerCornerOuterSheatingSettings;
        set => _innerCornerOuterSheatingSettings = value;
    }

    /// <summary>
    /// Every corner and sheathing combination gets the same flag. There is no way to make only some
    /// of them show V captions.
    /// </summary>
    public void InitDisplayAttributes(bool isVConnection)
    {
        OuterCornerInnerSheatingSettings.InitDisplayAttributes(isVConnection);
        OuterCornerOuterSheatingSettings.InitDisplayAttributes(isVConnection);
        InnerCornerInnerSheatingSettings.InitDisplayAttributes(isVConnection);
        InnerCornerOuterSheatingSettings.InitDisplayAttributes(isVConnection);
    }
}
