/*
 * Groups the main frame settings. Pads, plates and pads nailing start from their InitNew defaults,
 * while the rotated plate and the top and bottom plate-to-stud nailing sections start from
 * parameterless constructors. Filters holds the plate and stud filters for rotated plate nailing.
 * Only the three nailing setters raise a change notification.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class MainFrameConfiguration: UiGroupCaption
{
    private PadsConfiguration _padsSettings = PadsConfiguration.InitNew();

    private PlatesConfiguration _platesSettings = PlatesConfiguration.InitNew();

    private PadsNailingConfiguration _padsNailingSettings = PadsNailingConfiguration.InitNew();

    private RotatedPlatesNailingConfiguration _rotatedPlatesNailingSettings = new();

    private PlatesToStudsNailingConfiguration _bottomPlatesNailingSettings = new();

    private PlatesToStudsNailingConfiguration _topPlatesNailingSettings = new();
        
    /// <summary>
    /// Filter rules for rotated plate nailing; created with the object and replaced only by
    /// assignment.
    /// </summary>
    public MainFrameFilteringRules Filters { get; set; } = new();

    public PadsConfiguration PadsSettings
    {
        get => _padsSettings;
        set => _padsSettings = value;
    }

    public PlatesConfiguration PlatesSettings
    {
        get => _platesSettings;
        set => _platesSettings = value;
    }

    public PadsNailingConfiguration PadsNailingSettings
    {
        get => _padsNailingSettings;
        set => _padsNailingSettings = value;
    }

    /// <summary>
    /// Raises OnPropertyChanged so listeners see the new section object, not only changes inside
    /// it.
    /// </summary>
    public RotatedPlatesNailingConfiguration RotatedPlatesNailingSettings
    {
        get => _rotatedPlatesNailingSettings;
        set
        {
            _rotatedPlatesNailingSettings = value;
            OnPropertyChanged(nameof(RotatedPlatesNailingSettings));
        }
    }

    public PlatesToStudsNailingConfiguration BottomPlatesNailingSettings
    {
        get => _bottomPlatesNailingSettings;
        set
        {
            _bottomPlatesNailingSettings = value;
            OnPropertyChanged(nameof(BottomPlatesNailingSettings));
        }
    }

    public PlatesToStudsNailingConfiguration TopPlatesNailingSettings
    {
        get => _topPlatesNailingSettings;
        set
        {
            _topPlatesNailingSettings = value;
            OnPropertyChanged(nameof(TopPlatesNailingSettings));
        }
    }

    /// <summary>
    /// Same as the parameterless constructor; every section gets its field default.
    /// </summary>
    public static MainFrameConfiguration InitNew()
    {
        return new MainFrameConfiguration();
    }

    /// <summary>
    /// Both return false when the matching section is null, otherwise its Perform flag.
    /// </summary>
    public bool PerformBottomPlatesToStudsNailing() => BottomPlatesNailingSettings?.Perform ?? false;
    public bool PerformTopPlatesToStudsNailing() => TopPlatesNailingSettings?.Perform ?? false;
}
