/*
 * Groups the mark settings for the inner and outer wall sides, two layers each, and assigns their
 * captions and image keys.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SheatingMarkSet
{
    private SheathingMarkSideSettings _innerSheathing = new SheathingMarkSideSettings();
    private SheathingMarkSideSettings _outerSheathing = new SheathingMarkSideSettings();

    public SheathingMarkSideSettings InnerSheathing
    {
        get => _innerSheathing;
        set => _innerSheathing = value;
    }

    public SheathingMarkSideSettings OuterSheathing
    {
        get => _outerSheathing;
        set => _outerSheathing = value;
    }

    /// <summary>
    /// Sets only the layer caption and image key (I1, I2, O1, O2) on each of the four mark groups.
    /// It uses the same caption keys as the layout set, so marks and layouts show matching layer
    /// names.
    /// </summary>
    public void InitDisplayAttributes()
    {
        InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer", "");
        InnerSheathing.SecondLayer.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer", "");
        InnerSheathing.FirstLayer.DisplayImage = "I1";
        InnerSheathing.SecondLayer.DisplayImage = "I2";

        OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer", "");
        OuterSheathing.SecondLayer.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer", "");
        OuterSheathing.FirstLayer.DisplayImage = "O1";
        OuterSheathing.SecondLayer.DisplayImage = "O2";
    }
}
