/*
 * Holds panel settings as a bindable object that raises PropertyChanged on each set: concrete
 * cantilever offsets for general, structural wall, grid and structural framing cases, shared
 * parameter names, floor and hole types, hole insertion and a height offset from the level. Open
 * reads the saved XML for a Revit DisplayUnit, or builds unit-specific defaults when nothing comes
 * back, and then sets DisplayUnitSystem, which Save uses to reach the same path. Dupblicate copies
 * through an XML round trip. The IDataErrorInfo indexer never returns an error, so every queried
 * name is recorded valid and AllPropertiesValid turns true on the first query.
 */
namespace EltaTo.SplitExtentions.Persistance
{
  using Autodesk.Revit.DB;
  using EltaTo.Utilities.SerializationUtils;
  using EltaTo.Revit.UnitUtilities;
  using System.ComponentModel;
  using System.Xml.Serialization;
  using System.Collections.Generic;
  using EltaTo.Utilities.AppDomainUtils;
  using System.Windows.Input;

  public class PanelSettings : INotifyPropertyChanged, IDataErrorInfo
  {
    /// <summary>
    /// Joined with the folder name and a unit prefix in GetFileName.
    /// </summary>
    [XmlIgnore]
    private static string _fileName = "PanelSettings.xml";
    [XmlIgnore]
    private static string _generalFolderName = "SplitSettings";
    /// <summary>
    /// The cantilever offsets come in four groups: General, StructuralWall, Grid and
    /// StructuralFraming. Each group has top, bottom, left and right values, and the wall and
    /// framing groups also have start, end and overall support lengths.
    /// </summary>
    private double _concreteCantileverTopGeneral;
    private double _concreteCantileverBottomGeneral;
    private double _concreteCantileverLeftGeneral;
    private double _concreteCantileverRightGeneral;
    private double _concreteCantileverTopStructuralWall;
    private double _concreteCantileverBottomStructuralWall;
    private double _concreteCantileverLeftStructuralWall;
    private double _concreteCantileverRightStructuralWall;
    private double _concreteCantileverStartSupportLengthStructuralWall;
    private double _concreteCantileverEndSupportLengthStructuralWall;
    private double _concreteCantileverSupportLengthStructuralWall;
    private double _concreteCantileverTopGrid;
    private double _concreteCantileverBottomGrid;
    private double _concreteCantileverLeftGrid;
    private double _concreteCantileverRightGrid;
    private double _concreteCantileverTopStructuralFraming;
    private double _concreteCantileverBottomStructuralFraming;
    private double _concreteCantileverLeftStructuralFraming;
    private double _concreteCantileverRightStructuralFraming;
    private double _concreteCantileverStartSupportLengthStructuralFraming;
    private double _concreteCantileverEndSupportLengthStructuralFraming;
    private double _concreteCantileverSupportLengthStructuralFraming;
    /// <summary>
    /// Backing fields for SharedParameterWidthName and SharedParameterLengthName.
    /// </summary>
    private string _sharedParameterWidthValue;
    private string _sharedParameterLengthValue;
    private bool _insertHoles;
    private string _precastFloorType;
    private string _castInPlaceFloorType;
    private string _holeType;
    /// <summary>
    /// Kept out of the XML through the XmlIgnore on the HoleTypeFiles property.
    /// </summary>
    private HashSet<string> _holeTypeFiles;
    private double _heightOffsetFromLevel;
    private bool _allPropertiesValid;
    /// <summary>
    /// Initialized true, so it is true for instances from either constructor unless the loaded XML
    /// or a caller changes it; InitInputDefaultValues does not touch it.
    /// </summary>
    private bool _setSpanDirectionByLength = true;

    /// <summary>
    /// Maps a property name to its last validity result; it is private, so it is not part of the
    /// saved XML.
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, bool> ValidProperties;

    #region In Properties

    /// <summary>
    /// Private, so it is not written to the XML. Open and the unit-aware constructor set it, and
    /// Save depends on it to choose the path.
    /// </summary>
    private DisplayUnit DisplayUnitSystem { get; set; }

    /// <summary>
    /// A public field, so it is saved with the other settings. It starts empty and nothing in this
    /// class adds to it.
    /// </summary>
    public List<string> ExcludedFiles = new List<string>();

    /// <summary>
    /// General group: the unit defaults make top and bottom nonzero and left and right 0.
    /// </summary>
    public double ConcreteCantileverTopGeneral
    {
      get { return _concreteCantileverTopGeneral; }
      set
      {
        _concreteCantileverTopGeneral = value;
        OnPropertyChanged(nameof(ConcreteCantileverTopGeneral));
      }
    }

    public double ConcreteCantileverBottomGeneral
    {
      get { return _concreteCantileverBottomGeneral; }
      set
      {
        _concreteCantileverBottomGeneral = value;
        OnPropertyChanged(nameof(ConcreteCantileverBottomGeneral));
      }
    }

    public double ConcreteCantileverLeftGeneral
    {
      get { return _concreteCantileverLeftGeneral; }
      set
      {
        _concreteCantileverLeftGeneral = value;
        OnPropertyChanged(nameof(ConcreteCantileverLeftGeneral));
      }
    }

    public double ConcreteCantileverRightGeneral
    {
      get { return _concreteCantileverRightGeneral; }
      set
      {
        _concreteCantileverRightGeneral = value;
        OnPropertyChanged(nameof(ConcreteCantileverRightGeneral));
      }
    }

    /// <summary>
    /// Structural wall edge offsets default to 0 for both unit systems.
    /// </summary>
    public double ConcreteCantileverTopStructuralWall
    {
      get { return _concreteCantileverTopStructuralWall; }
      set
      {
        _concreteCantileverTopStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverTopStructuralWall));
      }
    }

    public double ConcreteCantileverBottomStructuralWall
    {
      get { return _concreteCantileverBottomStructuralWall; }
      set
      {
        _concreteCantileverBottomStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverBottomStructuralWall));
      }
    }

    public double ConcreteCantileverLeftStructuralWall
    {
      get { return _concreteCantileverLeftStructuralWall; }
      set
      {
        _concreteCantileverLeftStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverLeftStructuralWall));
      }
    }

    public double ConcreteCantileverRightStructuralWall
    {
      get { return _concreteCantileverRightStructuralWall; }
      set
      {
        _concreteCantileverRightStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverRightStructuralWall));
      }
    }

    /// <summary>
    /// The start and end support lengths default to 0.5 for METRIC and
    /// MyUnit.MillimetersToFeet(120.0) for IMPERIAL, while the overall support length defaults to
    /// 0.
    /// </summary>
    public double ConcreteCantileverStartSupportLengthStructuralWall
    {
      get { return _concreteCantileverStartSupportLengthStructuralWall; }
      set
      {
        _concreteCantileverStartSupportLengthStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverStartSupportLengthStructuralWall));
      }
    }

    public double ConcreteCantileverEndSupportLengthStructuralWall
    {
      get { return _concreteCantileverEndSupportLengthStructuralWall; }
      set
      {
        _concreteCantileverEndSupportLengthStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverEndSupportLengthStructuralWall));
      }
    }

    public double ConcreteCantileverSupportLengthStructuralWall
    {
      get { return _concreteCantileverSupportLengthStructuralWall; }
      set
      {
        _concreteCantileverSupportLengthStructuralWall = value;
        OnPropertyChanged(nameof(ConcreteCantileverSupportLengthStructuralWall));
      }
    }

    /// <summary>
    /// Grid defaults follow the General group: nonzero top and bottom, and 0 for left and right.
    /// </summary>
    public double ConcreteCantileverTopGrid
    {
      get { return _concreteCantileverTopGrid; }
      set
      {
        _concreteCantileverTopGrid = value;
        OnPropertyChanged(nameof(ConcreteCantileverTopGrid));
      }
    }

    public double ConcreteCantileverBottomGrid
    {
      get { return _concreteCantileverBottomGrid; }
      set
      {
        _concreteCantileverBottomGrid = value;
        OnPropertyChanged(nameof(ConcreteCantileverBottomGrid));
      }
    }

    public double ConcreteCantileverLeftGrid
    {
      get { return _concreteCantileverLeftGrid; }
      set
      {
        _concreteCantileverLeftGrid = value;
        OnPropertyChanged(nameof(ConcreteCantileverLeftGrid));
      }
    }

    public double ConcreteCantileverRightGrid
    {
      get { return _concreteCantileverRightGrid; }
      set
      {
        _concreteCantileverRightGrid = value;
        OnPropertyChanged(nameof(ConcreteCantileverRightGrid));
      }
    }

    /// <summary>
    /// The structural framing group takes the same defaults as the structural wall group, including
    /// nonzero start and end support lengths.
    /// </summary>
    public double ConcreteCantileverTopStructuralFraming
    {
      get { return _concreteCantileverTopStructuralFraming; }
      set
      {
        _concreteCantileverTopStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverTopStructuralFraming));
      }
    }

    public double ConcreteCantileverBottomStructuralFraming
    {
      get { return _concreteCantileverBottomStructuralFraming; }
      set
      {
        _concreteCantileverBottomStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverBottomStructuralFraming));
      }
    }

    public double ConcreteCantileverLeftStructuralFraming
    {
      get { return _concreteCantileverLeftStructuralFraming; }
      set
      {
        _concreteCantileverLeftStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverLeftStructuralFraming));
      }
    }

    public double ConcreteCantileverRightStructuralFraming
    {
      get { return _concreteCantileverRightStructuralFraming; }
      set
      {
        _concreteCantileverRightStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverRightStructuralFraming));
      }
    }

    public double ConcreteCantileverStartSupportLengthStructuralFraming
    {
      get { return _concreteCantileverStartSupportLengthStructuralFraming; }
      set
      {
        _concreteCantileverStartSupportLengthStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverStartSupportLengthStructuralFraming));
      }
    }

    public double ConcreteCantileverEndSupportLengthStructuralFraming
    {
      get { return _concreteCantileverEndSupportLengthStructuralFraming; }
      set
      {
        _concreteCantileverEndSupportLengthStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverEndSupportLengthStructuralFraming));
      }
    }

    public double ConcreteCantileverSupportLengthStructuralFraming
    {
      get { return _concreteCantileverSupportLengthStructuralFraming; }
      set
      {
        _concreteCantileverSupportLengthStructuralFraming = value;
        OnPropertyChanged(nameof(ConcreteCantileverSupportLengthStructuralFraming));
      }
    }

    /// <summary>
    /// Nothing here sets a default, so both names stay null until they are loaded from the XML or
    /// set by a caller.
    /// </summary>
    public string SharedParameterWidthName
    {
      get { return _sharedParameterWidthValue; }
      set
      {
        _sharedParameterWidthValue = value;
        OnPropertyChanged(nameof(SharedParameterWidthName));
      }
    }

    public string SharedParameterLengthName
    {
      get { return _sharedParameterLengthValue; }
      set
      {
        _sharedParameterLengthValue = value;
        OnPropertyChanged(nameof(SharedParameterLengthName));
      }
    }

    public bool InsertHoles
    {
      get { return _insertHoles; }
      set
      {
        _insertHoles = value;
        OnPropertyChanged(nameof(InsertHoles));
      }
    }

    /// <summary>
    /// The floor and hole type names also have no defaults and stay null until they are loaded or
    /// set.
    /// </summary>
    public string PrecastFloorType
    {
      get { return _precastFloorType; }
      set
      {
        _precastFloorType = value;
        OnPropertyChanged(nameof(PrecastFloorType));
      }
    }

    public string CastInPlaceFloorType
    {
      get { return _castInPlaceFloorType; }
      set
      {
        _castInPlaceFloorType = value;
        OnPropertyChanged(nameof(CastInPlaceFloorType));
      }
    }

    public string HoleType
    {
      get { return _holeType; }
      set
      {
        _holeType = value;
        OnPropertyChanged(nameof(HoleType));
      }
    }

    public bool SetSpanDirectionByLength
    {
      get { return _setSpanDirectionByLength; }
      set
      {
        _setSpanDirectionByLength = value;
        OnPropertyChanged(nameof(SetSpanDirectionByLength));
      }
    }

    /// <summary>
    /// Not written to the XML and never set in this class, so it is null until a caller assigns it.
    /// </summary>
    [XmlIgnore]
    public HashSet<string> HoleTypeFiles
    {
      get { return _holeTypeFiles; }
      set
      {
        _holeTypeFiles = value;
        OnPropertyChanged(nameof(HoleTypeFiles));
      }
    }

    public double HeightOffsetFromLevel
    {
      get { return _heightOffsetFromLevel; }
      set
      {
        _heightOffsetFromLevel = value;
        OnPropertyChanged(nameof(HeightOffsetFromLevel));
      }
    }

    /// <summary>
    /// Excluded from the XML. The setter raises PropertyChanged only when the value actually
    /// changes.
    /// </summary>
    [XmlIgnore]
    public bool AllPropertiesValid
    {
      get { return _allPropertiesValid; }
      set
      {
        if(_allPropertiesValid != value)
        {
          _allPropertiesValid = value;
          OnPropertyChanged(nameof(AllPropertiesValid));
        }

      }
    }

    #endregion

    #region Display Properties
    /// <summary>
    /// Display text, excluded from the XML. Both constructors fill the three group box headers
    /// through InitDisplayDefaultValues, and WindowTitle is left to callers.
    /// </summary>
    [XmlIgnore]
    public string GroupBoxHeaderConcreteCantilever { get; set; }

    [XmlIgnore]
    public string GroupBoxHeaderGlobalSharedParameters { get; set; }

    [XmlIgnore]
    public string GroupBoxHeaderFloorTypes { get; set; }

    [XmlIgnore]
    public string WindowTitle { get; set; }
    #endregion
    #region Methodes
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The local copy of the delegate avoids a null call if the last handler is removed after the
    /// check.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if(handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>
    /// Sets up validation and header text only, so the inputs keep their field defaults: 0, null or
    /// false, except SetSpanDirectionByLength, which is true.
    /// </summary>
    public PanelSettings()
    {
      InitValidationDefaultValues();
      InitDisplayDefaultValues();
    }

    /// <summary>
    /// Storing DisplayUnitSystem first ties later Save calls to this unit's path.
    /// </summary>
    public PanelSettings(Autodesk.Revit.DB.DisplayUnit displayUnitSystem)
    {
      DisplayUnitSystem = displayUnitSystem;
      InitDefaultValues(displayUnitSystem);
    }

    private void InitDefaultValues(DisplayUnit displayUnitSystem)
    {
      InitValidationDefaultValues();
      InitInputDefaultValues(displayUnitSystem);
      InitDisplayDefaultValues();
    }

    /// <summary>
    /// IMPERIAL values pass through MyUnit.MillimetersToFeet(120.0), while METRIC uses 0.5
    /// directly. A DisplayUnit matching neither leaves every cantilever value at its field default
    /// of 0. InsertHoles and HeightOffsetFromLevel are reset in every case.
    /// </summary>
    private void InitInputDefaultValues(DisplayUnit displayUnitSystem)
    {
      if(displayUnitSystem == DisplayUnit.IMPERIAL)
      {
        ConcreteCantileverTopGeneral = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverBottomGeneral = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverLeftGeneral = 0;
        ConcreteCantileverRightGeneral = 0;

        ConcreteCantileverTopStructuralWall = 0;
        ConcreteCantileverBottomStructuralWall = 0;
        ConcreteCantileverLeftStructuralWall = 0;
        ConcreteCantileverRightStructuralWall = 0;
        ConcreteCantileverStartSupportLengthStructuralWall = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverEndSupportLengthStructuralWall = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverSupportLengthStructuralWall = 0;

        ConcreteCantileverTopStructuralFraming = 0;
        ConcreteCantileverBottomStructuralFraming = 0;
        ConcreteCantileverLeftStructuralFraming = 0;
        ConcreteCantileverRightStructuralFraming = 0;
        ConcreteCantileverStartSupportLengthStructuralFraming = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverEndSupportLengthStructuralFraming = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverSupportLengthStructuralFraming = 0;

        ConcreteCantileverTopGrid = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverBottomGrid = MyUnit.MillimetersToFeet(120.0);
        ConcreteCantileverLeftGrid = 0;
        ConcreteCantileverRightGrid = 0;
      }
      else if(displayUnitSystem == DisplayUnit.METRIC)
      {
        ConcreteCantileverTopGeneral = 0.5;
        ConcreteCantileverBottomGeneral = 0.5;
        ConcreteCantileverRightGeneral = 0;
        ConcreteCantileverLeftGeneral = 0;

        ConcreteCantileverTopStructuralWall = 0;
        ConcreteCantileverBottomStructuralWall = 0;
        ConcreteCantileverRightStructuralWall = 0;
        ConcreteCantileverLeftStructuralWall = 0;
        ConcreteCantileverStartSupportLengthStructuralWall = 0.5;
        ConcreteCantileverEndSupportLengthStructuralWall = 0.5;
        ConcreteCantileverSupportLengthStructuralWall = 0;

        ConcreteCantileverTopStructuralFraming = 0;
        ConcreteCantileverBottomStructuralFraming = 0;
        ConcreteCantileverRightStructuralFraming = 0;
        ConcreteCantileverLeftStructuralFraming = 0;
        ConcreteCantileverStartSupportLengthStructuralFraming = 0.5;
        ConcreteCantileverEndSupportLengthStructuralFraming = 0.5;
        ConcreteCantileverSupportLengthStructuralFraming = 0;

        ConcreteCantileverTopGrid = 0.5;
        ConcreteCantileverBottomGrid = 0.5;
        ConcreteCantileverRightGrid = 0;
        ConcreteCantileverLeftGrid = 0;
      }

      InsertHoles = false;

      HeightOffsetFromLevel = 0;
    }

    /// <summary>
    /// Each header is looked up by a localization key, with the literal text passed as the second
    /// argument.
    /// </summary>
    private void InitDisplayDefaultValues()
    {
      GroupBoxHeaderConcreteCantilever = Ac.Mui.Localization.GetString("groupBoxConcreteCantilever",
        "Concrete Cantilever Offsets");
      GroupBoxHeaderGlobalSharedParameters = Ac.Mui.Localization.GetString("GroupBoxHeaderGlobalSharedParemeters", "Global Shared Paremeters");
      GroupBoxHeaderFloorTypes = Ac.Mui.Localization.GetString("GroupBoxHeaderFloorTypes", "Floor Types");
    }

    /// <summary>
    /// Creates the ValidProperties dictionary that the indexer writes into and resets
    /// AllPropertiesValid to false.
    /// </summary>
    private void InitValidationDefaultValues()
    {
      ValidProperties = new Dictionary<string, bool>();
      AllPropertiesValid = false;
    }

    /// <summary>
    /// Uses the same path rule as PanelLayoutSplitSettings.GetFileName; for example, IMPERIAL gives
    /// "MetricSplitSettings/PanelSettings.xml". It is private and is reached through Open and Save.
    /// </summary>
    private static string GetFileName(DisplayUnit displayUnitSystem)
    {
      string FolderNamePrefix = string.Empty;

      switch(displayUnitSystem)
      {
        case DisplayUnit.IMPERIAL:
          FolderNamePrefix = "Metric";
          break;

        case DisplayUnit.METRIC:
          FolderNamePrefix = "Imperial";
          break;
      }
      return FolderNamePrefix + _generalFolderName + "/" + _fileName;
    }

    /// <summary>
    /// If ApplicationData returns nothing that casts to PanelSettings, a new instance with unit
    /// defaults is built. Otherwise the loaded instance gets DisplayUnitSystem set, since that
    /// value is not read from the XML. Either way the result is non-null, and a later Save writes
    /// back to the path Open read from.
    /// </summary>
    public static PanelSettings Open(DisplayUnit displayUnitSystem)
    {
      var layoutRuleSettings = ApplicationData.DeserializeXml(typeof(PanelSettings), GetFileName(displayUnitSystem)) as PanelSettings;
      if(layoutRuleSettings == null)
      {
        layoutRuleSettings = new PanelSettings(displayUnitSystem);
      }
      else
      {
        layoutRuleSettings.DisplayUnitSystem = displayUnitSystem;
      }


      return layoutRuleSettings;
    }

    /// <summary>
    /// An instance from the parameterless constructor that never went through Open saves under the
    /// path for the enum's default DisplayUnit value.
    /// </summary>
    public void Save()
    {
      ApplicationData.SerializeXml(this, GetFileName(DisplayUnitSystem));
    }

    /// <summary>
    /// DisplayUnitSystem, HoleTypeFiles, AllPropertiesValid and the display strings are not written
    /// to the XML, so the copy does not take them from this instance.
    /// </summary>
    public PanelSettings Dupblicate()
    {
      var serializedObject = Serializer.SerializeXml(this);
      return Serializer.DeserializeXml(serializedObject, typeof(PanelSettings), true) as PanelSettings;
    }
    #endregion

    #region Validation Methodes
    /// <summary>
    /// Always empty; the indexer is the only per-property error source.
    /// </summary>
    [XmlIgnore]
    public string Error
    {
      get
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// result is never assigned, so the indexer always returns null and marks every queried name
    /// valid. It still recomputes AllPropertiesValid and asks CommandManager to re-query command
    /// states.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        string result = null;

        ValidProperties[columnName] = string.IsNullOrEmpty(result) ? true : false;
        ValidateProperties();
        CommandManager.InvalidateRequerySuggested();
        return result;
      }
    }

    /// <summary>
    /// Sets AllPropertiesValid true only when no recorded entry is false, and an empty dictionary
    /// also gives true. This version is private, unlike the public one in PanelLayoutSplitSettings.
    /// </summary>
    private void ValidateProperties()
    {
      foreach(var property in ValidProperties.Values)
      {
        if(property == false)
        {
          AllPropertiesValid = false;
          return;
        }
      }
      AllPropertiesValid = true;
    }
    #endregion
  }
}
