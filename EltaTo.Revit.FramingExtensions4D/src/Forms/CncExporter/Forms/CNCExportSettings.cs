/*
 * Keeps the CNC logs export options as a bindable settings object that is saved as XML and
 * validated on input. Property setters raise PropertyChanged for binding. OpenConfig and
 * SaveConfig round-trip the instance through a fixed file name via the application-data helper.
 * The IDataErrorInfo indexer returns a localized message when log length or saw blade width is not
 * positive. DocHolder and the two static sort options are not written to the file.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Forms.CncExporter;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.CncExporter.Forms;

public class CNCExportSettings : INotifyPropertyChanged, IDataErrorInfo
{
    [XmlIgnore] private static readonly string ConfigFileName = "CNCLogsExporterSettings_v1.3.xml";

    [XmlIgnore] private DocumentContainer _docHolder;

    /// <summary>
    /// These defaults apply to every new instance, including when no saved file is found. The
    /// paired flags SortByPack/SortByWall and MultipleFiles/SingleFile are separate fields, and no
    /// setter clears its counterpart.
    /// </summary>
    private bool _sortByPack = true;
    private bool _multipleFiles = true;
    private bool _sortByWall;
    private bool _singleFile;
    private bool _chamferEnds = true;
    private bool _optimiseAndGroup = true;
    private double _logLenght = 19.68503937007874;
    private double _sawBladeWidth = 0.0164041994750656;

    /// <summary>
    /// Static, so it is shared process-wide and never read from or written to the settings file.
    /// </summary>
    [XmlIgnore]
    public static bool ReverseSortedLogsList = true;

    [XmlIgnore]
    public static LogsSortType LogsSortingType = LogsSortType.AscHaflLogsAscTopLogsAscOpeningCutsAscLogsAngleCutAscStickingLogs;

    [XmlIgnore]
    public DocumentContainer DocHolder
    {
        get => _docHolder;
        set => _docHolder = value;
    }

    public bool SortByPack
    {
        get => _sortByPack;
        set
        {
            _sortByPack = value;
            OnPropertyChanged("SortByPack");
        }
    }

    public bool SortByWall
    {
        get => _sortByWall;
        set
        {
            _sortByWall = value;
            OnPropertyChanged("SortByWall");
        }
    }

    public bool MultipleFiles
    {
        get => _multipleFiles;
        set
        {
            _multipleFiles = value;
            OnPropertyChanged("MultipleFiles");
        }
    }

    public bool SingleFile
    {
        get => _singleFile;
        set
        {
            _singleFile = value;
            OnPropertyChanged("SingleFile");
        }
    }

    public bool ChamferEnds
    {
        get => _chamferEnds;
        set
        {
            _chamferEnds = value;
            OnPropertyChanged("ChamferEnds");
        }
    }

    public bool OptimiseAndGroup
    {
        get => _optimiseAndGroup;
        set
        {
            _optimiseAndGroup = value;
            OnPropertyChanged("OptimiseAndGroup");
        }
    }

    public double LogLenght
    {
        get => _logLenght;
        set
        {
            _logLenght = value;
            OnPropertyChanged("LogLenght");
        }
    }

    public double SawBladeWidth
    {
        get => _sawBladeWidth;
        set
        {
            _sawBladeWidth = value;
            OnPropertyChanged("SawBladeWidth");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        if (handler != null) handler(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Returns a default instance when the helper yields nothing, but null when it throws, because
    /// the catch leaves s unassigned.
    /// </summary>
    public static CNCExportSettings OpenConfig()
    {
        CNCExportSettings s = null;
        try
        {
            s = AppDomainUtils.ApplicationData.DeserializeXml(typeof(CNCExportSettings), ConfigFileName) as CNCExportSettings;
            if (s == null) s = new CNCExportSettings();
        }
        catch
        {

        }
        return s;
    }
    /// <summary>
    /// Overwrites the fixed-name file with the public, non-ignored properties; any failure is
    /// dropped without notice.
    /// </summary>
    public void SaveConfig()
    {
        try
        {
            AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Always null; errors are reported only per property, through the indexer.
    /// </summary>
    public string Error
    {
        get { return null; }
    }
    /// <summary>
    /// WPF calls this with a bound property name. Only LogLenght and SawBladeWidth are checked, and
    /// every other name yields null, so the case labels must match the property names exactly.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            string result = null;

            switch (columnName)
            {
                case "LogLenght":
                    // Rejects negatives and anything DoubleUtilities.IsDoublesEqual treats as
                    // zero. For example, -1.0 or 0.0 returns the message, while the default
                    // 19.685… returns null.
                    if (this._logLenght < 0.0 || DoubleUtilities.IsDoublesEqual(this._logLenght, 0.0))
                        result = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
                    break;
                case "SawBladeWidth":
                    if (this._sawBladeWidth < 0.0 || DoubleUtilities.IsDoublesEqual(this._sawBladeWidth, 0.0))
                        result = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
                    break;
            }

            return result;
        }
    }
}
