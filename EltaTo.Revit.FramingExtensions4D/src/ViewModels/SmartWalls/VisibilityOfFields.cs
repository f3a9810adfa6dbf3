using EltaTo.Common;

namespace EltaTo.Revit.FramingExtensions4D.ViewModels.SmartWalls;

public class VisibilityOfFields
{
    public bool HidePartTypeCombobox { get; set; } = true;

    private bool _hideCreateWall = true;


    /// <summary>
    /// The default hides the framing layer and framing configuration fields and shows the
    /// create-wall field. The part type combobox is shown only when GLOBAL_STATE.IsRalvolixTool is
    /// true.
    /// </summary>
    public VisibilityOfFields()
    {
        HideFramingLayer = true;

        HideFramingConfiguration = true;

        ShowLinkToWallType = true;
        HideCreateWall = false;
        HidePartTypeCombobox = !GLOBAL_STATE.IsRalvolixTool;
    }

    /// <summary>
    /// The initializer runs after the default constructor, so ShowLinkToWallType stays true and
    /// HideCreateWall stays false. Only the two framing fields are unhidden.
    /// </summary>
    public static VisibilityOfFields GetForFraming()
    {
        return new VisibilityOfFields
        {
            HidePartTypeCombobox = !GLOBAL_STATE.IsRalvolixTool,
            HideFramingLayer = false,
            HideFramingConfiguration = false
        };
    }

    public bool HideFramingLayer { get; set; }

    public bool HideFramingConfiguration { get; set; }

    public bool ShowLinkToWallType { get; set; }

    public bool HideCreateWall
    {
        get => _hideCreateWall;
        set => _hideCreateWall = value;
    }
}
