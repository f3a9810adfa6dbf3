/*
 * Groups the layout settings for the inner and outer wall sides, each with two layers, and fills
 * in their user interface captions and images. InitDisplayAttributes only writes display data, so
 * it can run again after the objects are replaced or loaded. It works through the object graph, so
 * replacing a side or a layer afterwards drops the captions until it is called again.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SheatingLayoutSet
{
    private SheathingLayoutSideSettings _innerSheathing = new SheathingLayoutSideSettings();
    private SheathingLayoutSideSettings _outerSheathing = new SheathingLayoutSideSettings();

    public SheathingLayoutSideSettings InnerSheathing
    {
        get => _innerSheathing;
        set => _innerSheathing = value;
    }

    public SheathingLayoutSideSettings OuterSheathing
    {
        get => _outerSheathing;
        set => _outerSheathing = value;
    }

    /// <summary>
    /// For each of the four layers it sets a localized layer caption, a localized profile caption,
    /// an image key (I1, I2, O1, O2), and then copies that image key into both attach sub-groups.
    /// </summary>
    public void InitDisplayAttributes()
    {
        InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer", "");
        InnerSheathing.SecondLayer.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer", "");

        InnerSheathing.FirstLayer.ProfileDisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFirstInnerProfile", "");
        InnerSheathing.SecondLayer.ProfileDisplayName =
            FramingLocalizationUtils.GetString("globalCaptionSecondInnerProfile", "");


        InnerSheathing.FirstLayer.DisplayImage = "I1";
        InnerSheathing.SecondLayer.DisplayImage = "I2";

        // The chained assignment runs right to left: the attach-to-studs group takes the layer's
        // image, then the attach-freely group takes the same value. It must come after the layer's
        // DisplayImage is set, or both groups get the old key.
        InnerSheathing.FirstLayer.AttachFreelyUiGroup.DisplayImage = InnerSheathing.FirstLayer.AttachToStudsUiGroup
            .DisplayImage = InnerSheathing.FirstLayer.DisplayImage;
        InnerSheathing.SecondLayer.AttachFreelyUiGroup.DisplayImage = InnerSheathing.SecondLayer.AttachToStudsUiGroup
            .DisplayImage = InnerSheathing.SecondLayer.DisplayImage;

        OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer", "");
        OuterSheathing.SecondLayer.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer", "");


        OuterSheathing.FirstLayer.ProfileDisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFirstOuterProfile", "");
        OuterSheathing.SecondLayer.ProfileDisplayName =
            FramingLocalizationUtils.GetString("globalCaptionSecondOuterProfile", "");


        OuterSheathing.FirstLayer.DisplayImage = "O1";
        OuterSheathing.SecondLayer.DisplayImage = "O2";

        OuterSheathing.FirstLayer.AttachFreelyUiGroup.DisplayImage = OuterSheathing.FirstLayer.AttachToStudsUiGroup
            .DisplayImage = OuterSheathing.FirstLayer.DisplayImage;
        OuterSheathing.SecondLayer.AttachFreelyUiGroup.DisplayImage = OuterSheathing.SecondLayer.AttachToStudsUiGroup
            .DisplayImage = OuterSheathing.SecondLayer.DisplayImage;
    }
}
