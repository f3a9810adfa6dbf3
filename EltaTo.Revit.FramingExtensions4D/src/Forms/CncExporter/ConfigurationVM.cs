/*
 * Holds one CNC exporter configuration as an XML-serializable object and moves it to and from
 * disk. ConfigurationVM groups an identifier, a name, a predefined flag and three settings
 * objects. Replacing a settings object raises PropertyChanged, while the identifier, name and flag
 * change without notification. Persist writes to the configurations folder under a chosen name or
 * the configuration's own name, Get reads a named file back from that folder, and GetConfig reads
 * a fixed file name through the application-data helper. The settings classes raise their own
 * PropertyChanged, which ConfigurationVM does not forward.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using EltaTo.Repository.Configuration;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.CncExporter;

/// <summary>
/// The XmlType and XmlElement names decide the element names in saved files, so changing them makes
/// existing files unreadable by this class.
/// </summary>
[XmlType("Configuration")]
public class ConfigurationVM : IXmlConfiguration, INotifyPropertyChanged
{
    private static readonly string ConfigFileName = "CncEporterConfig.xml";

    private bool _IsPedefinedConfig;
    /// <summary>
    /// Each new instance gets a fresh GUID; when a file supplies one, deserialization overwrites it
    /// through the public setter.
    /// </summary>
    private string _GUID = Guid.NewGuid().ToString();
    private string _configurationName = "";
    private MainExportSettingsVM _mainSettings = new MainExportSettingsVM();
    private TrussExportSettingsVM _trussSettings = new TrussExportSettingsVM();
    private WallExportSettingsVM _wallSettings = new WallExportSettingsVM();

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

    [XmlElement("MainExportSettings")]
    public MainExportSettingsVM MainSettings
    {
        get => _mainSettings;
        set
        {
            _mainSettings = value;
            OnPropertyChanged("MainSettings");
        }
    }

    [XmlElement("TrussExportSettings")]
    public TrussExportSettingsVM TrussSettings
    {
        get => _trussSettings;
        set
        {
            _trussSettings = value;
            OnPropertyChanged("TrussSettings");
        }
    }

    [XmlElement("WallExportSettings")]
    public WallExportSettingsVM WallSettings
    {
        get => _wallSettings;
        set
        {
            _wallSettings = value;
            OnPropertyChanged("WallSettings");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Writes this configuration as name.xml in the configurations folder, creating the folder
    /// first. A null, empty or whitespace name falls back to ConfigurationName, e.g. Persist() with
    /// ConfigurationName "Shop" writes Shop.xml. Any failure is caught and the caller gets no
    /// signal.
    /// </summary>
    public void Persist(string name = "")
    {
        try
        {
            var CesFolder = GLOBAL_PARAMETERS.GetConfigurationsFolderPath();

            if (!Directory.Exists(CesFolder)) Directory.CreateDirectory(CesFolder);

            if (string.IsNullOrWhiteSpace(name))
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(CesFolder, ConfigurationName + ".xml"));
            else
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(CesFolder, name + ".xml"));
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns null when reading throws or when the file does not hold a ConfigurationVM.
    /// </summary>
    public static ConfigurationVM Get(string configurationName)
    {
        try
        {
            return AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationVM),
                Path.Combine(GLOBAL_PARAMETERS.GetConfigurationsFolderPath(), configurationName + ".xml"), false) as
                ConfigurationVM;
        }
        catch
        {
            // ignored
        }

        return null;
    }

    /// <summary>
    /// A null result becomes a new default configuration, but an exception leaves config null, so
    /// callers can still receive null.
    /// </summary>
    public static ConfigurationVM GetConfig()
    {
        ConfigurationVM config = null;
        try
        {
            config = AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigurationVM), ConfigFileName) as ConfigurationVM;
            if (config == null)
                config = new ConfigurationVM();
        }
        catch
        {
        }

        return config;
    }
}

/// <summary>
/// Both setters raise PropertyChanged even when the new value equals the old one.
/// </summary>
[XmlType("MainExportSettings")]
public class MainExportSettingsVM : INotifyPropertyChanged
{
    private bool _saveToDefaultLocation;
    private string _saveFolder = string.Empty;

    public bool SaveToDefaultLocation
    {
        get => _saveToDefaultLocation;
        set
        {
            _saveToDefaultLocation = value;
            OnPropertyChanged("SaveToDefaultLocation");
        }
    }

    public string SaveFolder
    {
        get => _saveFolder;
        set
        {
            _saveFolder = value;
            OnPropertyChanged("SaveFolder");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }
}

/// <summary>
/// Has no properties, so it serializes as an empty TrussExportSettings element.
/// </summary>
[XmlType("TrussExportSettings")]
public class TrussExportSettingsVM : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }
}

[XmlType("WallExportSettings")]
public class WallExportSettingsVM : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }
}
