/*
 * Groups the sheathing layer settings for windows, doors and generic openings under one UI group
 * caption. The offset constructor seeds all three kinds from a single OpeningOffsets. The
 * parameterless constructor leaves each kind's Offset unset (null). IsOnlyOpeningsModification is
 * excluded from XML.
 */
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class PanelingAdditionalOpeningOffset : UiGroupCaption
{
    private SheathingOpeningLayerSettings _window = new SheathingOpeningLayerSettings();
    private SheathingOpeningLayerSettings _door = new SheathingOpeningLayerSettings();
    private SheathingOpeningLayerSettings _opening = new SheathingOpeningLayerSettings();

    public PanelingAdditionalOpeningOffset() { }
    /// <summary>
    /// Each kind gets its own new OpeningOffsets built from offset, so replacing values on one
    /// kind's Offset object does not change the other two.
    /// </summary>
    public PanelingAdditionalOpeningOffset(OpeningOffsets offset)
    {
        _window.Offset = new OpeningOffsets(offset);
        _door.Offset = new OpeningOffsets(offset);
        _opening.Offset = new OpeningOffsets(offset);
    }
    public SheathingOpeningLayerSettings Window
    {
        get => _window;
        set => _window = value;
    }

    public SheathingOpeningLayerSettings Door
    {
        get => _door;
        set => _door = value;
    }

    public SheathingOpeningLayerSettings Opening
    {
        get => _opening;
        set => _opening = value;
    }

    /// <summary>
    /// Indicates if only the Openings should be modified 
    /// </summary>
    [XmlIgnore]
    public bool IsOnlyOpeningsModification { get; set; }
}
