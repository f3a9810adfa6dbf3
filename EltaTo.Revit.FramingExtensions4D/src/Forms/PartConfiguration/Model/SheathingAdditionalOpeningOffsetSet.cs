/*
 * Holds the inner and outer sheathing opening-offset settings and prepares them for display.
 * InitDisplayAttributes decides which opening kinds are shown: windows for walls or roofs, doors
 * only for walls, generic openings always. It also gives every first and second layer a localized
 * caption and an image key. It writes into whatever objects InnerSheathing and OuterSheathing
 * currently hold, so it has to run after those objects, and their nested layers, are finally
 * assigned (for example after reading XML). Otherwise a later replacement comes back without
 * captions or visibility.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// Container for the two sheathing layers (inner and outer)
/// </summary>
public class SheathingAdditionalOpeningOffsetSet
{
    /// <summary>
    /// Both sides start as non-null objects, which InitDisplayAttributes relies on because it
    /// dereferences them without checks. Assigning null through a setter makes that method throw.
    /// </summary>
    private SheathingAdditionalOpeningOffset _innerSheathing = new SheathingAdditionalOpeningOffset();
    private SheathingAdditionalOpeningOffset _outerSheathing = new SheathingAdditionalOpeningOffset();
    public SheathingAdditionalOpeningOffsetSet() { }
    /// <summary>
    /// Settings for the inner sheathing layer
    /// </summary>
    public SheathingAdditionalOpeningOffset InnerSheathing
    {
        get => _innerSheathing;
        set => _innerSheathing = value;
    }

    /// <summary>
    /// Settings for the outer sheathing layer
    /// </summary>
    public SheathingAdditionalOpeningOffset OuterSheathing
    {
        get => _outerSheathing;
        set => _outerSheathing = value;
    }

    /// <summary>
    /// Initializes UI display attributes for all sheathing opening types and layers
    /// </summary>
    public void InitDisplayAttributes()
    {
        // Visibility is read from GLOBAL_STATE at the time of the call, so the result reflects the
        // current host type and is not updated if that changes later.
        InnerSheathing.Window.IsVisible = GLOBAL_STATE.IsWallOrRoof();
        // The first and second layers of a side share one caption pair across all three opening
        // kinds; only the inner and outer keys differ.
        InnerSheathing.Window.FirstLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer");
        InnerSheathing.Window.SecondLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer");
        InnerSheathing.Door.IsVisible = GLOBAL_STATE.IsWall();
        InnerSheathing.Door.FirstLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer");
        InnerSheathing.Door.SecondLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer");
        InnerSheathing.Opening.IsVisible = true;
        InnerSheathing.Opening.FirstLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer");
        InnerSheathing.Opening.SecondLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer");

        // Image keys depend only on side and layer number, not on opening kind, so a window, door
        // and opening layer at the same position show the same image.
        InnerSheathing.Window.FirstLayer.DisplayImage = "I1";
        InnerSheathing.Window.SecondLayer.DisplayImage = "I2";
        InnerSheathing.Door.FirstLayer.DisplayImage = "I1";
        InnerSheathing.Door.SecondLayer.DisplayImage = "I2";
        InnerSheathing.Opening.FirstLayer.DisplayImage = "I1";
        InnerSheathing.Opening.SecondLayer.DisplayImage = "I2";

        // The outer side mirrors the inner block step for step, using the outer caption keys and
        // its own image keys. A new opening kind or layer must be added to both blocks.
        OuterSheathing.Window.IsVisible = GLOBAL_STATE.IsWallOrRoof();
        OuterSheathing.Window.FirstLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer");
        OuterSheathing.Window.SecondLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer");
        OuterSheathing.Door.IsVisible = GLOBAL_STATE.IsWall();
        OuterSheathing.Door.FirstLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer");
        OuterSheathing.Door.SecondLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer");
        OuterSheathing.Opening.IsVisible = true;
        OuterSheathing.Opening.FirstLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer");
        OuterSheathing.Opening.SecondLayer.DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer");

        OuterSheathing.Window.FirstLayer.DisplayImage = "O1";
        OuterSheathing.Window.SecondLayer.DisplayImage = "O2";
        OuterSheathing.Door.FirstLayer.DisplayImage = "O1";
        OuterSheathing.Door.SecondLayer.DisplayImage = "O2";
        OuterSheathing.Opening.FirstLayer.DisplayImage = "O1";
        OuterSheathing.Opening.SecondLayer.DisplayImage = "O2";
    }
}
