/*
 * Holds the panel layout split inputs (orientation, stud spacings, spacing type, spacing and the
 * two offsets DGL1 and DGR1) as a WPF-bindable object that raises PropertyChanged on every set and
 * reports errors through IDataErrorInfo. The unit-aware constructor fills defaults for a Revit
 * DisplayUnit and stores that unit, which Save later uses to choose the XML path. Each indexer
 * query records one property's validity in ValidProperties, recomputes AllPropertiesValid and asks
 * CommandManager to re-query command states. Dupblicate copies the object by writing it to XML and
 * reading it back.
 */
namespace EltaTo.SplitExtentions.Persistance
{
  using Autodesk.Revit.DB;
  using EltaTo.Utilities.SerializationUtils;
  using EltaTo.Revit.UnitUtilities;
  using System.ComponentModel;
  using System.Xml.Serialization;
  using EltaTo.Utilities.AppDomainUtils;
  using System.Collections.Generic;
  using System.Windows.Input;
  using EltaTo.SplitExtentions.Enums;

  public class PanelLayoutSplitSettings : INotifyPropertyChanged, IDataErrorInfo
  {
    /// <summary>
    /// Joined with _generalFolderName and a unit prefix in GetFileName to form the relative save
    /// path.
    /// </summary>
    [XmlIgnore]
    private static string _fileName = "PanelLayoutSplitSettings.xml";
    [XmlIgnore]
    private static string _generalFolderName = "SplitSettings";
    /// <summary>
    /// These initializers of 2 are the values an instance keeps when it is built by the
    /// parameterless constructor, which does not run InitInputDefaultValues.
    /// </summary>
    private double _studSpacing = 2;
    private double _maxStudSpacing = 2;
    private SplitDirection _splitOrientation;
    private SpacingType _studSpacingType;
    private double _Spacing = 2;
    private double _dGL1;
    private double _dGR1;
    private bool _sameStartEndOffset;
    private bool _UseFamilyForLayoutCurves;

    /// <summary>
    /// Starts false and only turns true once ValidateProperties finds no false entry in
    /// ValidProperties.
    /// </summary>
    private bool _allPropertiesValid;
    /// <summary>
    /// Maps a validated property name to whether its last check passed. InitValidationDefaultValues
    /// replaces it with an empty dictionary, which drops any earlier results.
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, bool> ValidProperties;

    #region In Properties=============================================================================

    public SplitDirection SplitOrientation
    {
      get { return _splitOrientation; }
      set
      {
        _splitOrientation = value;
        OnPropertyChanged(nameof(SplitOrientation));
      }
    }

    /// <summary>
    /// Not written to the XML. The unit-aware constructor sets it and Save reads it to pick the
    /// path, so an instance from the parameterless constructor keeps the enum's default value here.
    /// </summary>
    [XmlIgnore]
    public DisplayUnit DisplayUnitSystem { get; set; }

    public double StudSpacing
    {
      get { return _studSpacing; }
      set
      {
        _studSpacing = value;
        OnPropertyChanged(nameof(StudSpacing));
      }
    }

    public double MaxStudSpacing
    {
      get { return _maxStudSpacing; }
      set
      {
        _maxStudSpacing = value;
        OnPropertyChanged(nameof(MaxStudSpacing));
      }
    }

    public SpacingType StudSpacingType
    {
      get { return _studSpacingType; }
      set
      {
        _studSpacingType = value;
        OnPropertyChanged(nameof(StudSpacingType));
      }
    }

    public double Spacing
    {
      get { return _Spacing; }
      set
      {
        _Spacing = value;
        OnPropertyChanged(nameof(Spacing));
      }
    }
    
    public double DGL1
    {
      get { return _dGL1; }
      set
      {
        _dGL1 = value;
        OnPropertyChanged(nameof(DGL1));
      }
    }

    public double DGR1
    {
      get { return _dGR1; }
      set
      {
        _dGR1 = value;
        OnPropertyChanged(nameof(DGR1));
      }
    }

    public bool SameStartEndOffset
    {
      get { return _sameStartEndOffset; }
      set
      {
        _sameStartEndOffset = value;
        OnPropertyChanged(nameof(SameStartEndOffset));
      }
    }

    /// <summary>
    /// Excluded from the XML, so neither a saved file nor a duplicated copy carries this flag.
    /// </summary>
    [XmlIgnore]
    public bool UseFamilyForLayoutCurves
    {
      get { return _UseFamilyForLayoutCurves; }
      set
      {
        _UseFamilyForLayoutCurves = value;
        OnPropertyChanged(nameof(UseFamilyForLayoutCurves));
      }
    }

    /// <summary>
    /// Unlike the display members this has no XmlIgnore, so it is written to the XML. The setter
    /// raises PropertyChanged only on a real change, so repeated ValidateProperties calls do not
    /// fire events.
    /// </summary>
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
    #endregion=========================================================================


    #region Display Properties=============================================================================
    /// <summary>
    /// Decides whether ValidateDGL1 and ValidateDGR1 check anything at all; while it is false,
    /// negative offsets pass.
    /// </summary>
    [XmlIgnore]
    public bool IsVisibleCalculatedSpacing { get; set; }

    [XmlIgnore]
    public string WindowTitle { get; set; }
    #endregion

    #region Methodes=============================================================================
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Copying the delegate to a local first means a handler removed between the null check and the
    /// call cannot cause a null invocation.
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
    /// Sets up validation and display state only, so the input properties keep their field
    /// initializers.
    /// </summary>
    public PanelLayoutSplitSettings()
    {
      InitValidationDefaultValues();
      InitDisplayDefaultValues();
    }

    /// <summary>
    /// DisplayUnitSystem is stored before the defaults are applied, so a later Save writes to the
    /// path for this unit.
    /// </summary>
    public PanelLayoutSplitSettings(Autodesk.Revit.DB.DisplayUnit displayUnitSystem)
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
    /// IMPERIAL gets MyUnit.MillimetersToFeet(600.0) for the three spacings and METRIC gets 2. Any
    /// other DisplayUnit leaves the spacings unchanged. The offsets, the flags and StudSpacingType
    /// are reset the same way for every unit.
    /// </summary>
    private void InitInputDefaultValues(DisplayUnit displayUnitSystem)
    {

      if(displayUnitSystem == DisplayUnit.IMPERIAL)
      {
        StudSpacing = MyUnit.MillimetersToFeet(600.0);
        MaxStudSpacing = MyUnit.MillimetersToFeet(600.0);

        StudSpacingType = SpacingType.Start;

        Spacing = MyUnit.MillimetersToFeet(600.0);

      }
      else if(displayUnitSystem == DisplayUnit.METRIC)
      {
        StudSpacing = 2;
        MaxStudSpacing = 2;

        Spacing = 2;
      }

      StudSpacingType = SpacingType.Start;

      SameStartEndOffset = false;
      DGL1 = 0;
      DGR1 = 0;

      SameStartEndOffset = false;

      UseFamilyForLayoutCurves = false;
    }

    private void InitDisplayDefaultValues()
    {
      IsVisibleCalculatedSpacing = false;
    }

    /// <summary>
    /// Must run before any IDataErrorInfo query, because the indexer writes into ValidProperties;
    /// both constructors call it.
    /// </summary>
    private void InitValidationDefaultValues()
    {
      ValidProperties = new Dictionary<string, bool>();
      AllPropertiesValid = false;
    }

    /// <summary>
    /// Builds prefix + "SplitSettings/" + file name. For example, METRIC gives
    /// "ImperialSplitSettings/PanelLayoutSplitSettings.xml", and a DisplayUnit outside both cases
    /// gives "SplitSettings/PanelLayoutSplitSettings.xml".
    /// </summary>
    public static string GetFileName(DisplayUnit displayUnitSystem)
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

    public void Save()
    {
      ApplicationData.SerializeXml(this, GetFileName(DisplayUnitSystem));
    }

    /// <summary>
    /// The copy shares no live object with this one. XmlIgnore members such as DisplayUnitSystem
    /// and UseFamilyForLayoutCurves are not carried into it.
    /// </summary>
    public PanelLayoutSplitSettings Dupblicate()
    {
      var serializedObject = Serializer.SerializeXml(this);
      return Serializer.DeserializeXml(serializedObject, typeof(PanelLayoutSplitSettings), true) as PanelLayoutSplitSettings;
    }

    /// <summary>
    /// Maps each listed SplitBy case to one SpacingType; for example, SartOffset gives Start and
    /// EndOffset gives End. Any SplitBy not listed returns the caller's spacingType unchanged.
    /// </summary>
    public static SpacingType GetSpacingType(SplitBy splitType, SpacingType spacingType)
    {
      switch(splitType)
      {
        case SplitBy.SartOffset:
          return SpacingType.Start;
        case SplitBy.EndOffset:
          return SpacingType.End;
        case SplitBy.Both:
          return SpacingType.Both;
        case SplitBy.FreeBoth:
          return SpacingType.FreeBoth;
        case SplitBy.Middle:
          return SpacingType.Middle;
        case SplitBy.MaximalSpacing:
          return SpacingType.MaximalSpacing;
        case SplitBy.ArrayFromMiddle:
          return SpacingType.ArrayFromMiddle;
        case SplitBy.ByMiddleAndArray:
          return SpacingType.ByMiddleAndArray;
        default:
          return spacingType;
      }

    }
    #endregion

    #region Validation Methodes=============================================================================
    /// <summary>
    /// Always empty: errors are reported only per property through the indexer.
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
    /// Only StudSpacing, MaxStudSpacing, Spacing, DGL1 and DGR1 are checked; any other name leaves
    /// result null and is recorded as valid. Every call updates ValidProperties, recomputes
    /// AllPropertiesValid and calls CommandManager.InvalidateRequerySuggested so commands
    /// re-evaluate CanExecute.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        string result = null;
        switch(columnName)
        {

          case nameof(StudSpacing):
            result = ValidateStudSpacing();
            break;

          case nameof(MaxStudSpacing):
            result = ValidateMaxStudSpacing();
            break;

          case nameof(Spacing):
            result = ValidateSpacing();
            break;

          case nameof(DGL1):
            result = ValidateDGL1();
            break;

          case nameof(DGR1):
            result = ValidateDGR1();
            break;

         
        }
        ValidProperties[columnName] = string.IsNullOrEmpty(result) ? true : false;
        ValidateProperties();
        CommandManager.InvalidateRequerySuggested();
        return result;
      }
    }

    /// <summary>
    /// AllPropertiesValid becomes true only when no recorded entry is false, and an empty
    /// dictionary also yields true.
    /// </summary>
    public void ValidateProperties()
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

    /// <summary>
    /// Rejects only negative values, so 0 passes. The message fills the localized template with the
    /// field label and 0.
    /// </summary>
    private string ValidateStudSpacing()
    {
      if(StudSpacing < 0)
      {
        return string.Format(Ac.Mui.Localization.GetString("messageLessThenNumber"), 
          Ac.Mui.Localization.GetString("textBlockStudSpacing"),0);
      }

      return string.Empty;
    }


    private string ValidateMaxStudSpacing()
    {
      if(MaxStudSpacing < 0)
      {
        return string.Format(Ac.Mui.Localization.GetString("messageLessThenNumber"),
          Ac.Mui.Localization.GetString("textBlockMaximalStudSpacing"), 0);
      }
      return string.Empty;
    }

    private string ValidateSpacing()
    {
      if(Spacing < 0)
      {
        return string.Format(Ac.Mui.Localization.GetString("messageLessThenNumber"),
          Ac.Mui.Localization.GetString("textBlockSpacing"), 0);
      }
      return string.Empty;
    }

    /// <summary>
    /// Skipped while IsVisibleCalculatedSpacing is false, so DGL1 = -1 counts as valid until the
    /// calculated spacing is shown.
    /// </summary>
    private string ValidateDGL1()
    {
      if(IsVisibleCalculatedSpacing == true)
      {
        if(DGL1 < 0)
        {
          return string.Format(Ac.Mui.Localization.GetString("messageLessThenNumber"),
            Ac.Mui.Localization.GetString("labelStartSpacing"), 0);
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Same rule as ValidateDGL1, applied to DGR1 with the end spacing label.
    /// </summary>
    private string ValidateDGR1()
    {
      if(IsVisibleCalculatedSpacing == true)
      {
        if(DGR1 < 0)
        {
          return string.Format(Ac.Mui.Localization.GetString("messageLessThenNumber"),
            Ac.Mui.Localization.GetString("labelEndSpacing"), 0);
        }
      }

      return string.Empty;
    }

    #endregion
  }
}
