using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// Container for two sheathing opening layers (first and second layers).
/// Used to define layer-specific settings for different opening types.
/// </summary>
public class SheathingOpeningLayers
{
    private SheathingOpeningLayerSettings _firstLayer = new SheathingOpeningLayerSettings();
    private SheathingOpeningLayerSettings _secondLayer = new SheathingOpeningLayerSettings();

    /// <summary>
    /// Indicates if this opening type's settings are visible in the UI
    /// </summary>
    [XmlIgnore]
    public bool IsVisible { get; set; } = true;
    public SheathingOpeningLayers() { }

    /// <summary>
    /// Settings for the first sheathing layer
    /// </summary>
    public SheathingOpeningLayerSettings FirstLayer
    {
        get => _firstLayer;
        set => _firstLayer = value;
    }
    /// <summary>
    /// Settings for the second sheathing layer
    /// </summary>
    public SheathingOpeningLayerSettings SecondLayer
    {
        get => _secondLayer;
        set => _secondLayer = value;
    }
    /// <summary>
    /// Indicates if this opening type is currently selected in the UI
    /// </summary>
    [XmlIgnore]
    public bool IsSelected { get; set; }
}
