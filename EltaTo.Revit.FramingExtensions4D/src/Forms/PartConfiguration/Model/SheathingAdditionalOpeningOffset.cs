using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// Represents opening layer configurations for different opening types (doors, windows, manual openings).
/// </summary>
public class SheathingAdditionalOpeningOffset
{
    private SheathingOpeningLayers _window = new SheathingOpeningLayers();
    private SheathingOpeningLayers _door = new SheathingOpeningLayers();
    private SheathingOpeningLayers _opening = new SheathingOpeningLayers();
    public SheathingAdditionalOpeningOffset() { }
    /// <summary>
    /// Used as obsolete just for reading xml
    /// </summary>
    [XmlElement("FirstLayer")]
    public SheathingOpeningLayerSettings ObsoleteFirstLayer
    {
        // Returns null so the serializer never writes the old element back. The XML it saves holds
        // only the per-type layout.
        get => null;
        set
        {
            if (value != null)
            {
                // Each opening type gets its own deep copy, so editing the window settings later
                // does not change the door or opening settings.
                _window.FirstLayer = new SheathingOpeningLayerSettings(value);
                _door.FirstLayer = new SheathingOpeningLayerSettings(value);
                _opening.FirstLayer = new SheathingOpeningLayerSettings(value);
            }
        }
    }

    /// <summary>
    /// Used as obsolete just for reading xml
    /// </summary>
    [XmlElement("SecondLayer")]
    public SheathingOpeningLayerSettings ObsoleteSecondLayer
    {
        get => null;
        set
        {
            if (value != null)
            {
                _window.SecondLayer = new SheathingOpeningLayerSettings(value);
                _door.SecondLayer = new SheathingOpeningLayerSettings(value);
                _opening.SecondLayer = new SheathingOpeningLayerSettings(value);
            }
        }
    }

    public SheathingOpeningLayers Window
    {
        get => _window;
        set => _window = value;
    }

    public SheathingOpeningLayers Door
    {
        get => _door;
        set => _door = value;
    }

    public SheathingOpeningLayers Opening
    {
        get => _opening;
        set => _opening = value;
    }

    /// <summary>
    /// Indicates if only the Openings should be modified 
    /// </summary>
    [XmlIgnore]
    public bool IsOnlyOpeningsModification { get; set; }

    /// <summary>
    /// Returns a dictionary mapping opening types to their first layer settings
    /// </summary>
    [XmlIgnore]
    public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> FirstLayerOpenings => new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
    {
        { SheathingOpeningType.Window, Window.FirstLayer },
        { SheathingOpeningType.Door, Door.FirstLayer },
        { SheathingOpeningType.Opening, Opening.FirstLayer },
    };

    /// <summary>
    /// Returns a dictionary mapping opening types to their second layer settings
    /// </summary>
    [XmlIgnore]
    public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> SecondLayerOpenings => new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
    {
        { SheathingOpeningType.Window, Window.SecondLayer },
        { SheathingOpeningType.Door, Door.SecondLayer },
        { SheathingOpeningType.Opening, Opening.SecondLayer },
    };

    /// <summary>
    /// Anything that is not a door or a window, including any other category, is treated as a
    /// generic Opening.
    /// </summary>
    public static SheathingOpeningType MapCategoryToSheathingOpeningType(BuiltInCategory category)
    {
        var result = SheathingOpeningType.Opening;
        switch (category)
        {
            case BuiltInCategory.OST_Doors:
                result = SheathingOpeningType.Door;
                break;
            case BuiltInCategory.OST_Windows:
                result = SheathingOpeningType.Window;
                break;
        }
        return result;
    }
}
