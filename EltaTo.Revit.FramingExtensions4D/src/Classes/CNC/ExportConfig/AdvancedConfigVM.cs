/*
 * Holds every section of a CNC export configuration in one object that is written to and read from
 * an XML file. Most sections start from their InitNew defaults. The siding nailing list starts
 * null, and UserAttributesByText is created on first read. Persist serializes the whole object to
 * '<name>.xml' in a folder, and Get reads such a file back and then calls AddMissingConfigItems to
 * patch the two sheathing nailing sections. Assigning SidingTrimmingSettings rewrites obsolete
 * trimming types into their newer left and right forms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Repository.Configuration;
using EltaTo.Utilities;
using IoPath = System.IO.Path;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class AdvancedConfigVM: INotifyPropertyChanged, IXmlConfiguration
{
    private ElementIdNameConfig _elementIdNameConfig = ElementIdNameConfig.InitNew();

    private MembraneNailingConfig _membraneNailingConfig = MembraneNailingConfig.InitNew();

    private SheatingNailingConfig _sheatingInteriorNailingSettings = SheatingNailingConfig.InitNew();

    private SheatingNailingConfig _sheatingExteriorNailingSettings = SheatingNailingConfig.InitNew();

    private SheathingTrimmingConfiguration _sheathingTrimmingSettings = SheathingTrimmingConfiguration.InitNew();

    private NailersMarkingConfig _nailersMarkingConfig = NailersMarkingConfig.InitNew();

    private SidingTrimmingConfig _sidingTrimmingConfig = SidingTrimmingConfig.InitNew();

    /// <summary>
    /// Starts null, unlike the other sections, so SidingNailingSettings returns null until a list
    /// is assigned.
    /// </summary>
    private List<SidingNailingConfig> _sidingNailingConfigs;

    private MainFrameConfiguration _mainFrameConfig = MainFrameConfiguration.InitNew();

    private SecondaryFramingConfiguration _secondaryFramingConfig = SecondaryFramingConfiguration.InitNew();

    private SheathingNestingConfig _sheathingNestingConfigSettings = SheathingNestingConfig.InitNew();

    private SheathingBlockedAreaConfiguration _sheethingBlockedArea = SheathingBlockedAreaConfiguration.InitNew();

    private SidingBlockedAreaConfiguration _sidingBlockedArea = SidingBlockedAreaConfiguration.InitNew();

    private UserAttributesByText _userAttributesByText;

    /// <summary>
    /// A new Guid string for each instance; the setter, including a value read from a loaded file,
    /// replaces it.
    /// </summary>
    private string _GUID = Guid.NewGuid().ToString();

    private string _configurationName = "";

    private bool _IsPedefinedConfig = false;

    public ElementIdNameConfig ElementIdNameSettings
    {
        get => _elementIdNameConfig;
        set => _elementIdNameConfig = value;
    }

    /// <summary>
    /// Never returns null: an empty UserAttributesByText is created on first read if none was set.
    /// </summary>
    public UserAttributesByText UserAttributesByText
    {
        get
        {
            _userAttributesByText ??= new UserAttributesByText();
            return _userAttributesByText;
        }
        set => _userAttributesByText = value;
    }

    public MainFrameConfiguration MainFrameConfig
    {
        get => _mainFrameConfig;
        set => _mainFrameConfig = value;
    }

    /// <summary>
    /// Falls back to fresh defaults if the field was set to null, so readers always get a section.
    /// </summary>
    public SecondaryFramingConfiguration SecondaryFramingConfig
    {
        get
        {
            _secondaryFramingConfig ??= SecondaryFramingConfiguration.InitNew();
            return _secondaryFramingConfig;
        }
        set => _secondaryFramingConfig = value;
    }

    public MembraneNailingConfig MembraneNailingSettings
    {
        get => _membraneNailingConfig;
        set => _membraneNailingConfig = value;
    }

    public SheatingNailingConfig SheatingInteriorNailingSettings
    {
        get => _sheatingInteriorNailingSettings;
        set => _sheatingInteriorNailingSettings = value;
    }

    public SheatingNailingConfig SheatingExteriorNailingSettings
    {
        get => _sheatingExteriorNailingSettings;
        set => _sheatingExteriorNailingSettings = value;
    }

    public SheathingNestingConfig SheathingNestingConfigSettings
    {
        get => _sheathingNestingConfigSettings;
        set => _sheathingNestingConfigSettings = value;
    }

    /// <summary>
    /// XmlIgnore keeps this view model out of the saved file; only SheathingNestingConfigSettings
    /// is stored.
    /// </summary>
    [XmlIgnore]
    public SheathingNestingConfigViewModel SheathingNestingConfigVm { get; set; }

    public NailersMarkingConfig NailersMarkingSettings
    {
        get => _nailersMarkingConfig;
        set => _nailersMarkingConfig = value;
    }

    public SheathingTrimmingConfiguration SheathingTrimmingSettings
    {
        get => _sheathingTrimmingSettings;
        set => _sheathingTrimmingSettings = value;
    }

    public SidingTrimmingConfig SidingTrimmingSettings
    {
        get => _sidingTrimmingConfig;
        // Every value assigned here passes through ResolveObsoleteTrimmingType, which edits that
        // same object's ConfigItems in place.
        set => _sidingTrimmingConfig = ResolveObsoleteTrimmingType(value);
    }

    public List<SidingNailingConfig> SidingNailingSettings
    {
        get => _sidingNailingConfigs;
        set => _sidingNailingConfigs = value;
    }

    public SheathingBlockedAreaConfiguration SheethingBlockedArea
    {
        get => _sheethingBlockedArea;
        set => _sheethingBlockedArea = value;
    }

    public SidingBlockedAreaConfiguration SidingBlockedArea
    {
        get => _sidingBlockedArea;
        set => _sidingBlockedArea = value;
    }

    /// <summary>
    /// Replaces an obsolete trimming type with its two successor types and returns the same config
    /// object. The new items copy the command and control codes, offsets, Perform flag and tilt
    /// angle from the removed item. Their cut direction is always set to BottomToTop.
    /// </summary>
    private static SidingTrimmingConfig ResolveObsoleteTrimmingType(SidingTrimmingConfig config)
    {
        var obsoleteTypes = new Dictionary<SidingTrimmingType, List<SidingTrimmingType>>
        {
            [SidingTrimmingType.HorizontalPanelEnds] = new() { SidingTrimmingType.HorizontalPanelRightEnd, SidingTrimmingType.HorizontalPanelLeftEnd },
            [SidingTrimmingType.OpeningSideEdges_Nr2] = new() { SidingTrimmingType.OpeningSideEdgesRight_Nr2, SidingTrimmingType.OpeningSideEdgesLeft_Nr2 }
        };

        foreach (var obsoleteAndNewTypes in obsoleteTypes)
        {
            // FindIndex gives the first item with the obsolete type; a second item with the same
            // type stays as it is.
            var idx = config.ConfigItems.FindIndex(x => x.TrimmingType == obsoleteAndNewTypes.Key);
            if (idx < 0)
                continue;

            var obsoleteItem = config.ConfigItems[idx];
            config.ConfigItems.RemoveAt(idx);
            foreach (var newType in obsoleteAndNewTypes.Value)
            {
                // Each new item is inserted at the same index, so it lands in front of the one
                // inserted before it. Example: [X, HorizontalPanelEnds, Y] becomes [X, Y], then
                // [X, HorizontalPanelRightEnd, Y], then [X, HorizontalPanelLeftEnd,
                // HorizontalPanelRightEnd, Y].
                config.ConfigItems.Insert(idx,
                    new SidingTrimmingConfigItem()
                    {
                        CommandCode = obsoleteItem.CommandCode,
                        ControlCode = obsoleteItem.ControlCode,
                        CutDirection = SidingTrimmingCutDirection.BottomToTop,
                        CutEndOffset = obsoleteItem.CutEndOffset,
                        CutStartOffset = obsoleteItem.CutStartOffset,
                        Perform = obsoleteItem.Perform,
                        TiltAngle = obsoleteItem.TiltAngle,
                        TrimmingType = newType
                    });
            }
        }

        return config;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string GUID
    {
        get => _GUID;
        set => _GUID = value;
    }

    public string ConfigurationName
    {
        get => _configurationName;
        set => _configurationName = value;
    }

    public bool IsPedefinedConfig
    {
        get => _IsPedefinedConfig;
        set => _IsPedefinedConfig = value;
    }

    /// <summary>
    /// Saves as "&lt;name&gt;.xml" in the folder, falling back to ConfigurationName when name is
    /// blank. A failed save returns false.
    /// </summary>
    public bool Persist(string name, string configurationsFolder)
    {
        try
        {
            // GetPath tries to create the folder and returns the argument unchanged.
            string path = GetPath(configurationsFolder);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            if (string.IsNullOrWhiteSpace(name))
                EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, IoPath.Combine(path, ConfigurationName + ".xml"));
            else
                EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, IoPath.Combine(path, name + ".xml"));
        }
        catch
        {
            return false;
        }
        // Reached only when serialization returned without throwing.
        return true;
    }

    /// <summary>
    /// Builds a new configuration with every default section, named 'Test' and flagged as
    /// predefined; nothing is read from disk.
    /// </summary>
    public static AdvancedConfigVM GetConfig()
    {
        var adv = new AdvancedConfigVM();
        adv.ConfigurationName = "Test";
        adv.IsPedefinedConfig = true;


        return adv;
    }

    /// <summary>
    /// Loads '&lt;name&gt;.xml' from the folder. Returns null when reading or deserializing throws,
    /// or when the result is not an AdvancedConfigVM. A loaded config has its sheathing nailing
    /// sections patched before it is returned.
    /// </summary>
    internal static AdvancedConfigVM Get(string name, string configurationsFolder)
    {
        try
        {
            var config = 
                EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof (AdvancedConfigVM),
                    IoPath.Combine(GetPath(configurationsFolder), name + ".xml"),
                    false) as AdvancedConfigVM;
            if (config != null)
            {
                config.AddMissingConfigItems();
            }

            return config;
        }
        catch
        {
            //ignored
        }
        return null;
    }

    /// <summary>
    /// Handles the interior sheathing nailing section, then the exterior one. A null section, or
    /// one with a null or empty item list, is replaced by InitNew defaults; otherwise AddMissing is
    /// called on it. One catch covers both steps, so an exception in the interior step leaves the
    /// exterior section untouched.
    /// </summary>
    public void AddMissingConfigItems()
    {
        try
        {
            if (SheatingInteriorNailingSettings == null || SheatingInteriorNailingSettings.ConfigItems.IsNullOrEmptyIList())
                SheatingInteriorNailingSettings = SheatingNailingConfig.InitNew();
            else
                SheatingInteriorNailingSettings.AddMissing();

            if (SheatingExteriorNailingSettings == null || SheatingExteriorNailingSettings.ConfigItems.IsNullOrEmptyIList())
                SheatingExteriorNailingSettings = SheatingNailingConfig.InitNew();
            else
                SheatingExteriorNailingSettings.AddMissing();
        }
        catch
        {
            //ignored
        }
    }

    /// <summary>
    /// Tries to create the folder if it does not exist, ignores any failure, and always returns the
    /// argument unchanged. A folder that could not be created makes the later save or load fail
    /// instead.
    /// </summary>
    public static string GetPath(string configurationsDirectory)
    {
        try
        {
            if (!Directory.Exists(configurationsDirectory))
            {
                Directory.CreateDirectory(configurationsDirectory);
            }
        }
        catch
        {
            //ignored
        }

        return configurationsDirectory;
    }
}
