/*
 * Holds one named dimensioning configuration as a bindable settings object that is saved to and
 * loaded from XML files in the dimensioning configuration folder. It also holds a class in an
 * older layout that can be mapped onto it, and a small split-on-equality option. Most setters of
 * editable values raise PropertyChanged so bound views refresh, and a few setters also adjust
 * related values. Persist writes a configuration under its ConfigurationName or a given name. Get
 * reads one back by name, and GetConfig reads Config.xml and then forces one concrete-related flag
 * off. GetCopy produces an editable copy whose nested settings objects are replaced while some
 * members stay shared.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
  using VisibilityVM = global::VisibilityVM;

  public class SmartAssembliesSettingsVM : INotifyPropertyChanged
  {
    /// <summary>
    /// [XmlIgnore] keeps the aggregator out of the saved XML. Being a public field, it is copied by
    /// reference in GetCopy's MemberwiseClone.
    /// </summary>
    [XmlIgnore]
    public Prism.Events.IEventAggregator _eventAggregator;
    private string _configurationName = "";
    private double _cutIsOpeningIfBiggerThen = 2;
    private double _distanceFromElementFactor = 3;
    private bool _filterMainElementFacesByMaterial = true;
    /// <summary>
    /// A new GUID is generated for every constructed instance. XmlSerializer overwrites it with the
    /// stored value on load, and GetCopy keeps it, so a copy has the same GUID as its source.
    /// </summary>
    private string _GUID = Guid.NewGuid().ToString();
    private bool _hostedLinesInGeometryArePriorityConrete = true;
    private bool _hostedLinesInGeometryArePrioritySteel = true;
    private bool _hostedOnlyTotalDimensionSteel = true;
    private bool _hostedOnlyTotalDimensionConrete = true;
    private bool _joinOpeningsInOneLine = true;
    /// <summary>
    /// This threshold and the two cut thresholds below start at 0 unless a loaded file or a setter
    /// gives them a value.
    /// </summary>
    private double _dimensionOpeningHoleIfGreaterThan;
    private bool _joinNonStandartCuts = true;
    private bool _joinStandartCuts = true;
    private double _dimensionStandardCutIfGreaterThan;
    private double _dimensionNonStandardCutIfGreaterThan;
    private bool _onlyTotalNonStandardCut;
    private bool _IsPedefinedConfig;
    private bool _joinStandartAndNonStandartCuts;
    private SplitDimensionOnEquality _mainElementSplitOnEquality = new SplitDimensionOnEquality();
    private TagSettingsVM _tagSettings;
    private CropRegionSettings _cropRegionSettings = new CropRegionSettings();
    private DimensionTypeConfigItem _commonDimensionType = new DimensionTypeConfigItem();
    private SmartDimensionsSettings _smartDimensionSettings;
    private DimensionTypeConfigItem _totalDimensionType = new DimensionTypeConfigItem();
    /// <summary>
    /// NoRule is the starting rule, so IsHorVerOpeningSettingsEnabled is false for a freshly
    /// constructed instance.
    /// </summary>
    private DimensionPositioningRules _positioningRule = DimensionPositioningRules.NoRule;
    private ElementMeasureInViewPriorities _mainElementMeasureInViewPriorities;
    private VisibilityVM _vis = new VisibilityVM();
    private DimensionableItemPrioritys _dimesnionPrioritys = new DimensionableItemPrioritys(true);
    private bool _moveOutIntersectedDimensionText;

    /// <summary>
    /// Marked [XmlIgnore], so this flag and the next one are not written by Persist and come back
    /// false after any load.
    /// </summary>
    [XmlIgnore]
    public bool JoinSideCutsTogether { get; set; }

    [XmlIgnore]
    public bool SeparateFrontBackStandardCutOpeningsFromStandardCuts { get; set; }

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

    public string GUID
    {
      get => _GUID;
      set => _GUID = value;
    }

    public ElementMeasureInViewPriorities MainElementPriorities
    {
      get
      {
        // Built lazily from whatever VisibilityMainElement holds at the first read, when neither a
        // setter nor deserialization supplied a value. Replacing VisibilityMainElement afterwards
        // does not rebuild it.
        if (_mainElementMeasureInViewPriorities == null)
        {
          _mainElementMeasureInViewPriorities =
            new ElementMeasureInViewPriorities(VisibilityMainElement);
        }

        return _mainElementMeasureInViewPriorities;
      }
      set => _mainElementMeasureInViewPriorities = value;
    }

    public VisibilityVM VisibilityMainElement
    {
      get => _vis;
      set
      {
        _vis = value;
        OnPropertyChanged("VisibilityMainElement");
      }
    }

    /// <summary>
    /// OpeningSettings and CutSettings are created by their initializers during construction. They
    /// therefore exist before XmlSerializer or an object initializer assigns PositioningRule, whose
    /// setter calls into both.
    /// </summary>
    public SmartAssembliesAdditionalOpeningSettings OpeningSettings { get; set; } =
      new SmartAssembliesAdditionalOpeningSettings();

    public StandardAndNonStandardCutsAdditionalSettings CutSettings { get; set; } =
      new StandardAndNonStandardCutsAdditionalSettings();

    public DimensionTypeConfigItem CommonDimensionType
    {
      get => _commonDimensionType;
      set => _commonDimensionType = value;
    }

    /// <summary>
    /// A public field, which XmlSerializer writes too. It starts as local DateTime.Now at
    /// construction and is replaced with the current UTC time on each Persist.
    /// </summary>
    public DateTime Date = DateTime.Now;

    /// <summary>
    /// Both detail settings start non-null here but are never written to XML (see the
    /// ShouldSerialize methods). SmartDimensionSettings chooses between them.
    /// </summary>
    public SmartDimensionsSettings SteelDetailsSmartDimensionSettings { get; set; } =
      new SmartDimensionsSettings();

    public SmartDimensionsSettings ConcreateDetailsSmartDimensionSettings { get; set; } =
      new SmartDimensionsSettings();

    public DimensionTypeConfigItem TotalDimensionType
    {
      get => _totalDimensionType;
      set => _totalDimensionType = value;
    }

    public TotalDimensionPositioningRule TotalDimensionPosition { get; set; }

    /// <summary>
    /// Like the other notifying setters here, this raises PropertyChanged on every assignment,
    /// including when the value is unchanged.
    /// </summary>
    public double DistanceFromElementFactor
    {
      get => _distanceFromElementFactor;
      set
      {
        _distanceFromElementFactor = value;
        OnPropertyChanged(nameof(DistanceFromElementFactor));
      }
    }

    public bool MoveOutIntersectedDimensionText
    {
      get => _moveOutIntersectedDimensionText;
      set
      {
        _moveOutIntersectedDimensionText = value;
        OnPropertyChanged(nameof(MoveOutIntersectedDimensionText));
      }
    }

    public DimensionPositioningRules PositioningRule
    {
      get => _positioningRule;
      set
      {
        _positioningRule = value;
        // Switching to NoRule asks OpeningSettings and CutSettings to adjust themselves. Each
        // returns whether it changed, and only then is a notification raised for that settings
        // object. Any other rule leaves them untouched. This also runs when XmlSerializer loads
        // the value and inside CovertToNew.
        if (_positioningRule == DimensionPositioningRules.NoRule)
        {
          bool changedOpenings = OpeningSettings.PositioningRuleChangedToTopLeftBottomRight();
          if (changedOpenings)
          {
            OnPropertyChanged(nameof(OpeningSettings));
          }

          bool changedCuts = CutSettings.PositioningRuleChangedToTopLeftBottomRight();
          if (changedCuts)
          {
            OnPropertyChanged(nameof(CutSettings));
          }
        }

        OnPropertyChanged(nameof(PositioningRule));
        // IsHorVerOpeningSettingsEnabled is computed from PositioningRule and has no setter, so
        // its notification must be raised here or bound controls keep the old enabled state.
        OnPropertyChanged(nameof(IsHorVerOpeningSettingsEnabled));
      }
    }

    public bool IsHorVerOpeningSettingsEnabled =>
      PositioningRule != DimensionPositioningRules.NoRule;

    public bool JoinNonStandartCuts
    {
      get => _joinNonStandartCuts;
      set
      {
        _joinNonStandartCuts = value;
        OnPropertyChanged(nameof(JoinNonStandartCuts));
      }
    }

    public bool JoinStandartCuts
    {
      get => _joinStandartCuts;
      set
      {
        _joinStandartCuts = value;
        OnPropertyChanged(nameof(JoinStandartCuts));
      }
    }

    public bool JoinStandartAndNonStandartCuts
    {
      get => _joinStandartAndNonStandartCuts;
      set
      {
        _joinStandartAndNonStandartCuts = value;
        OnPropertyChanged(nameof(JoinStandartAndNonStandartCuts));
        // Turning the combined flag on forces both single join flags on, each raising its own
        // notification. Turning it off leaves them as they were. Example: setting true while
        // JoinNonStandartCuts is false leaves JoinNonStandartCuts true.
        if (value)
        {
          JoinStandartCuts = true;
          JoinNonStandartCuts = true;
        }
      }
    }

    public bool JoinOpeningsInOneLine
    {
      get => _joinOpeningsInOneLine;
      set
      {
        _joinOpeningsInOneLine = value;
        OnPropertyChanged(nameof(JoinOpeningsInOneLine));
      }
    }

    public double CutIsOpeningIfBiggerThen
    {
      get => _cutIsOpeningIfBiggerThen;
      set
      {
        _cutIsOpeningIfBiggerThen = value;
        OnPropertyChanged(nameof(CutIsOpeningIfBiggerThen));
      }
    }

    public double DimensionOpeningHoleIfGreaterThan
    {
      get => _dimensionOpeningHoleIfGreaterThan;
      set
      {
        _dimensionOpeningHoleIfGreaterThan = value;
        OnPropertyChanged(nameof(DimensionOpeningHoleIfGreaterThan));
      }
    }

    public double DimensionStandardCutIfGreaterThan
    {
      get => _dimensionStandardCutIfGreaterThan;
      set
      {
        _dimensionStandardCutIfGreaterThan = value;
        OnPropertyChanged(nameof(DimensionStandardCutIfGreaterThan));
      }
    }

    public double DimensionNonStandardCutIfGreaterThan
    {
      get => _dimensionNonStandardCutIfGreaterThan;
      set
      {
        _dimensionNonStandardCutIfGreaterThan = value;
        OnPropertyChanged(nameof(DimensionNonStandardCutIfGreaterThan));
      }
    }

    public bool OnlyTotalNonStandardCut
    {
      get => _onlyTotalNonStandardCut;
      set
      {
        _onlyTotalNonStandardCut = value;
        OnPropertyChanged(nameof(OnlyTotalNonStandardCut));
      }
    }

    /// <summary>
    /// A plain setter with no notification, as for CropRegionSettings and DimesnionPrioritys below.
    /// A view bound to these does not refresh when they are replaced in code.
    /// </summary>
    public SplitDimensionOnEquality MainElementSplitOnEquality
    {
      get => _mainElementSplitOnEquality;
      set => _mainElementSplitOnEquality = value;
    }

    public CropRegionSettings CropRegionSettings
    {
      get => _cropRegionSettings;
      set => _cropRegionSettings = value;
    }

    public bool HostedOnlyTotalDimensionSteel
    {
      get => _hostedOnlyTotalDimensionSteel;
      set
      {
        _hostedOnlyTotalDimensionSteel = value;
        OnPropertyChanged(nameof(HostedOnlyTotalDimensionSteel));
      }
    }

    public bool HostedLinesInGeometryArePrioritySteel
    {
      get => _hostedLinesInGeometryArePrioritySteel;
      set
      {
        _hostedLinesInGeometryArePrioritySteel = value;
        OnPropertyChanged(nameof(HostedLinesInGeometryArePrioritySteel));
      }
    }

    public bool HostedOnlyTotalDimensionConrete
    {
      get => _hostedOnlyTotalDimensionConrete;
      set
      {
        _hostedOnlyTotalDimensionConrete = value;
        OnPropertyChanged(nameof(HostedOnlyTotalDimensionConrete));
      }
    }

    public bool HostedLinesInGeometryArePriorityConrete
    {
      get => _hostedLinesInGeometryArePriorityConrete;
      set
      {
        _hostedLinesInGeometryArePriorityConrete = value;
        OnPropertyChanged(nameof(HostedLinesInGeometryArePriorityConrete));
      }
    }

    public bool FilterMainElementFacesByMaterial
    {
      get => _filterMainElementFacesByMaterial;
      set
      {
        _filterMainElementFacesByMaterial = value;
        OnPropertyChanged(nameof(FilterMainElementFacesByMaterial));
      }
    }

    public DimensionableItemPrioritys DimesnionPrioritys
    {
      get => _dimesnionPrioritys;
      set => _dimesnionPrioritys = value;
    }

    /// <summary>
    /// Not saved to XML, so it is null after Get or GetConfig until set in code. GetCopy and
    /// CovertToNew pass the same instance along.
    /// </summary>
    [XmlIgnore]
    public TagSettingsVM TagSettings
    {
      get => _tagSettings;
      set => _tagSettings = value;
    }

    /// <summary>
    /// XmlSerializer calls ShouldSerialize&lt;PropertyName&gt; before writing a property. Returning
    /// false means SteelDetailsSmartDimensionSettings is never written, though it is still read if
    /// the XML contains it. EditorBrowsable hides the method from IntelliSense.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeSteelDetailsSmartDimensionSettings()
    {
      return false;
    }

    /// <summary>
    /// Same as above for ConcreateDetailsSmartDimensionSettings, which is therefore also never
    /// written.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeConcreateDetailsSmartDimensionSettings()
    {
      return false;
    }

    public SmartDimensionsSettings SmartDimensionSettings
    {
      get
      {
        // Resolved once and then cached. The order is: a steel object whose
        // UseSmartDimensionCofiguration is true, then such a concrete one, then the steel one
        // regardless, and a new object only when steel is null. Example: steel off and concrete on
        // returns the concrete instance itself, not a copy, so edits through this property change
        // it. This property is serialized, so the chosen object is what Persist writes.
        if (_smartDimensionSettings == null)
        {
          if (SteelDetailsSmartDimensionSettings?.UseSmartDimensionCofiguration ?? false)
          {
            _smartDimensionSettings = SteelDetailsSmartDimensionSettings;
          }
          else if (ConcreateDetailsSmartDimensionSettings?.UseSmartDimensionCofiguration ?? false)
          {
            _smartDimensionSettings = ConcreateDetailsSmartDimensionSettings;
          }

          if (_smartDimensionSettings == null)
          {
            if (SteelDetailsSmartDimensionSettings != null)
            {
              _smartDimensionSettings = SteelDetailsSmartDimensionSettings;
            }
            else
            {
              _smartDimensionSettings = new SmartDimensionsSettings();
            }
          }
        }

        return _smartDimensionSettings;
      }
      // Assigning null clears the cache, so the next read resolves the choice again.
      set => _smartDimensionSettings = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private static string ConfigFileName = "Config.xml";

    /// <summary>
    /// Reads &lt;dimensioning config folder&gt;/&lt;configurationName&gt;.xml; for example, "Beams"
    /// reads Beams.xml. Any exception, or a result of another type, yields null. Unlike GetConfig,
    /// no PreCheck is applied.
    /// </summary>
    public static SmartAssembliesSettingsVM Get(string configurationName)
    {
      string fileToPersist = Path.Combine(
        GLOBAL_PARAMETERS.GetDimensioningConfigPath(),
        configurationName + ".xml");

      try
      {
        return AppDomainUtils.ApplicationData.DeserializeXmlFromPath(
          typeof(SmartAssembliesSettingsVM),
          fileToPersist, false) as SmartAssembliesSettingsVM;
      }
      catch
      {
      }

      return null;
    }

    /// <summary>
    /// Loads Config.xml through ApplicationData's DeserializeXml. If reading throws or returns
    /// nothing, it falls back to a new default instance. PreCheck runs on either path, so the
    /// caller never receives null.
    /// </summary>
    public static SmartAssembliesSettingsVM GetConfig()
    {
      try
      {
        var fromFile = AppDomainUtils.ApplicationData.DeserializeXml(
          typeof(SmartAssembliesSettingsVM), ConfigFileName) as SmartAssembliesSettingsVM;
        if (fromFile != null)
        {
          PreCheck(fromFile);
          return fromFile;
        }
      }
      catch
      {
      }

      var newConfig = new SmartAssembliesSettingsVM();
      PreCheck(newConfig);

      return newConfig;
    }

    public void Persist(string name = "")
    {
      // Stamped before writing so the saved file carries the save time in UTC. The stamp stays
      // even if the write below fails.
      Date = DateTime.Now.ToUniversalTime();
      // Every exception in this block is swallowed, so a failed save is silent and the caller
      // cannot detect it.
      try
      {
        string dimensionConfigPath = GLOBAL_PARAMETERS.GetDimensioningConfigPath();

        // Creates the folder on first save so SerializeXmlWithPath has a directory to write into.
        if (!System.IO.Directory.Exists(dimensionConfigPath))
          System.IO.Directory.CreateDirectory(dimensionConfigPath);
        // An empty or whitespace name falls back to ConfigurationName. Example: ConfigurationName
        // "Beams" with name "" writes Beams.xml, while name "Copy" writes Copy.xml without
        // changing ConfigurationName. An empty ConfigurationName with no name gives the file name
        // ".xml".
        if (string.IsNullOrWhiteSpace(name))
        {
          AppDomainUtils.ApplicationData.SerializeXmlWithPath(this,
            Path.Combine(dimensionConfigPath, ConfigurationName + ".xml"));
        }
        else
        {
          AppDomainUtils.ApplicationData.SerializeXmlWithPath(this,
            Path.Combine(dimensionConfigPath, name + ".xml"));
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Saves each config under its own ConfigurationName. A null element throws at the call, before
    /// the instance's try, so the exception escapes and later items are not saved. A null sequence
    /// throws as well.
    /// </summary>
    public static void Persist(
      IEnumerable<SmartAssembliesSettingsVM> dimensionConfigs)
    {
      foreach (var dimensionConfig in dimensionConfigs)
      {
        dimensionConfig.Persist();
      }
    }

    protected void OnPropertyChanged(string name)
    {
      // Copies the delegate to a local first, so an unsubscribe on another thread between the
      // check and the call cannot leave a null to invoke.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>
    /// Forces HostedLinesInGeometryArePriorityConrete to false on every config GetConfig returns,
    /// overriding any saved true and raising its notification. Exceptions are swallowed.
    /// </summary>
    private static void PreCheck(SmartAssembliesSettingsVM newConfig)
    {
      try
      {
        newConfig.HostedLinesInGeometryArePriorityConrete = false;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Starts from a shallow copy, then replaces the nested objects that an edit could change, so
    /// the copy can be edited without touching this instance. Members not replaced here stay shared
    /// between the original and the copy, for example the smart dimension settings and TagSettings.
    /// </summary>
    public SmartAssembliesSettingsVM GetCopy()
    {
      // MemberwiseClone also copies GUID, ConfigurationName and the PropertyChanged delegate. The
      // copy therefore keeps the same identity, Persist on it targets the same file, and its
      // notifications go to the original's subscribers.
      var copy = (SmartAssembliesSettingsVM)MemberwiseClone();
      // Reading MainElementPriorities on the original can create its lazily built value before it
      // is cloned.
      copy.MainElementPriorities =
        ObjectCopier.CloneXML(MainElementPriorities);
      copy.VisibilityMainElement = VisibilityMainElement.GetCopy();
      copy.CommonDimensionType = CommonDimensionType.GetCopy();
      copy.TotalDimensionType = TotalDimensionType.GetCopy();
      copy.MainElementSplitOnEquality = MainElementSplitOnEquality.GetCopy();
      copy.DimesnionPrioritys = DimesnionPrioritys.GetCopy();
      copy.CropRegionSettings = ObjectCopier.CloneXML(CropRegionSettings);
      copy.OpeningSettings = ObjectCopier.CloneXML(OpeningSettings);
      copy.CutSettings = ObjectCopier.CloneXML(CutSettings);
      return copy;
    }
  }

  /// <summary>
  /// Settings in an older layout that CovertToNew maps onto SmartAssembliesSettingsVM. Its Get,
  /// GetConfig and PreCheck read and return SmartAssembliesSettingsVM, not this class.
  /// </summary>
  public class SmartAssembliesSettings_OLD_VM : INotifyPropertyChanged
  {
    private TagSettingsVM _tagSettings;
    private string _GUID = Guid.NewGuid().ToString();
    private bool _joinStandartAndNotStandartCuts;
    private string _configurationName = "";
    private bool _IsPedefinedConfig;
    private VisibilityVM _vis = new VisibilityVM();
    private VisibilityVM _visHosted = new VisibilityVM();

    private DimensionPositioningRules _positioningRule = DimensionPositioningRules.NoRule;
    private AllowRebars _rebarSettings = new AllowRebars();

    private bool _joinSamePosition = true;
    private bool _joinStandartCuts = true;
    private bool _filterByMaterial = true;
    private bool _hostedOnlyTotalDimension = true;
    private bool _hostedOnlyTotalDimensionConrete = true;
    private bool _hostedOnlySingleLineSteel = true;
    private bool _joinOpeningsInOneLine = true;
    private double _cutIsOpeningIfBiggerThen = 2;
    private double _distanceFromElementFactor = 3;
    private bool _hostedOnlySingleLineConrete = true;

    [XmlIgnore]
    public TagSettingsVM TagSettings
    {
      get => _tagSettings;
      set => _tagSettings = value;
    }

    public AllowRebars RebarSettings
    {
      get => _rebarSettings;
      set => _rebarSettings = value;
    }

    public DimensionPositioningRules PositioningRule
    {
      get => _positioningRule;
      set
      {
        _positioningRule = value;
        OnPropertyChanged("PositioningRule");
      }
    }

    public bool IsPedefinedConfig
    {
      get => _IsPedefinedConfig;
      set => _IsPedefinedConfig = value;
    }

    public bool JoinStandartAndNotStandartCuts
    {
      get => _joinStandartAndNotStandartCuts;
      set
      {
        _joinStandartAndNotStandartCuts = value;
        OnPropertyChanged("JoinStandartAndNotStandartCuts");

        // Turning the combined flag on also forces JoinStandartCuts and JoinSamePosition on;
        // turning it off leaves them unchanged.
        if (value)
        {
          JoinStandartCuts = true;
          JoinSamePosition = true;
        }
      }
    }

    public double CutIsOpeningIfBiggerThen
    {
      get => _cutIsOpeningIfBiggerThen;
      set
      {
        _cutIsOpeningIfBiggerThen = value;
        OnPropertyChanged("CutIsOpeningIfBiggerThen");
      }
    }

    public bool JoinOpeningsInOneLine
    {
      get => _joinOpeningsInOneLine;
      set
      {
        _joinOpeningsInOneLine = value;
        OnPropertyChanged("JoinOpeningsInOneLine");
      }
    }

    public bool HostedOnlySingleLineSteel
    {
      get => _hostedOnlySingleLineSteel;
      set
      {
        _hostedOnlySingleLineSteel = value;
        OnPropertyChanged("HostedOnlySingleLineSteel");
      }
    }

    public bool HostedOnlySingleLineConrete
    {
      get => _hostedOnlySingleLineConrete;
      set
      {
        _hostedOnlySingleLineConrete = value;
        OnPropertyChanged("HostedOnlySingleLineConrete");
      }
    }

    public bool HostedOnlyTotalDimensionConrete
    {
      get => _hostedOnlyTotalDimensionConrete;
      set
      {
        _hostedOnlyTotalDimensionConrete = value;
        OnPropertyChanged("HostedOnlyTotalDimensionConrete");
      }
    }

    public bool HostedOnlyTotalDimension
    {
      get => _hostedOnlyTotalDimension;
      set
      {
        _hostedOnlyTotalDimension = value;
        OnPropertyChanged("HostedOnlyTotalDimension");
      }
    }

    public bool FilterByMaterial
    {
      get => _filterByMaterial;
      set
      {
        _filterByMaterial = value;
        OnPropertyChanged("FilterByMaterial");
      }
    }

    public bool JoinStandartCuts
    {
      get => _joinStandartCuts;
      set
      {
        _joinStandartCuts = value;
        OnPropertyChanged("JoinStandartCuts");
      }
    }

    public bool JoinSamePosition
    {
      get => _joinSamePosition;
      set
      {
        _joinSamePosition = value;
        OnPropertyChanged("JoinSamePosition");
      }
    }

    public VisibilityVM VISH
    {
      get => _visHosted;
      set
      {
        _visHosted = value;
        OnPropertyChanged("VISH");
      }
    }

    public VisibilityVM VIS
    {
      get => _vis;
      set
      {
        _vis = value;
        OnPropertyChanged("VIS");
      }
    }

    public double DistanceFromElementFactor
    {
      get => _distanceFromElementFactor;
      set
      {
        _distanceFromElementFactor = value;
        OnPropertyChanged("DistanceFromElementFactor");
      }
    }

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

    public event PropertyChangedEventHandler PropertyChanged;
    private static string ConfigFileName = "Config.xml";

    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>
    /// Same file naming and silent error handling as SmartAssembliesSettingsVM.Persist, but no Date
    /// is stamped.
    /// </summary>
    public void Persist(string name = "")
    {
      try
      {
        string dimensionConfigPath = GLOBAL_PARAMETERS.GetDimensioningConfigPath();

        if (!System.IO.Directory.Exists(dimensionConfigPath))
          System.IO.Directory.CreateDirectory(dimensionConfigPath);
        if (string.IsNullOrWhiteSpace(name))
        {
          AppDomainUtils.ApplicationData.SerializeXmlWithPath(this,
            Path.Combine(dimensionConfigPath, ConfigurationName + ".xml"));
        }
        else
        {
          AppDomainUtils.ApplicationData.SerializeXmlWithPath(this,
            Path.Combine(dimensionConfigPath, name + ".xml"));
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Deserializes Config.xml as SmartAssembliesSettingsVM, with the same fallback to a new
    /// instance and the same PreCheck as SmartAssembliesSettingsVM.GetConfig.
    /// </summary>
    public static SmartAssembliesSettingsVM GetConfig()
    {
      try
      {
        var fromFile = AppDomainUtils.ApplicationData.DeserializeXml(
          typeof(SmartAssembliesSettingsVM), ConfigFileName) as SmartAssembliesSettingsVM;
        if (fromFile != null)
        {
          PreCheck(fromFile);
          return fromFile;
        }
      }
      catch
      {
      }

      var newConfig = new SmartAssembliesSettingsVM();
      PreCheck(newConfig);

      return newConfig;
    }

    private static void PreCheck(SmartAssembliesSettingsVM newConfig)
    {
      try
      {
        newConfig.HostedLinesInGeometryArePriorityConrete = false;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Reads the named file as SmartAssembliesSettingsVM and returns null on any failure.
    /// </summary>
    public static SmartAssembliesSettingsVM Get(string configurationName)
    {
      string fileToPersist = Path.Combine(
        GLOBAL_PARAMETERS.GetDimensioningConfigPath(),
        configurationName + ".xml");

      try
      {
        return AppDomainUtils.ApplicationData.DeserializeXmlFromPath(
          typeof(SmartAssembliesSettingsVM),
          fileToPersist, false) as SmartAssembliesSettingsVM;
      }
      catch
      {
      }

      return null;
    }

    internal SmartAssembliesSettingsVM CovertToNew()
    {
      try
      {
        // Initializer assignments run in written order after the new object's own initializers, so
        // setter side effects apply. JoinStandartAndNonStandartCuts may force both join flags on,
        // and then JoinNonStandartCuts is overwritten with JoinSamePosition. Example: combined
        // true with JoinSamePosition false ends with JoinNonStandartCuts false. VIS and
        // TagSettings are shared by reference, unlisted members keep the new object's defaults,
        // and any exception yields null.
        return new SmartAssembliesSettingsVM
        {
          ConfigurationName = ConfigurationName,
          GUID = GUID,
          IsPedefinedConfig = IsPedefinedConfig,
          VisibilityMainElement = VIS,
          TagSettings = TagSettings,
          PositioningRule = PositioningRule,
          JoinStandartCuts = JoinStandartCuts,
          JoinStandartAndNonStandartCuts = JoinStandartAndNotStandartCuts,
          JoinOpeningsInOneLine = JoinOpeningsInOneLine,
          JoinNonStandartCuts = JoinSamePosition,
          HostedOnlyTotalDimensionSteel = HostedOnlyTotalDimension,
          HostedOnlyTotalDimensionConrete = HostedOnlyTotalDimensionConrete,
          HostedLinesInGeometryArePrioritySteel = HostedOnlySingleLineSteel,
          HostedLinesInGeometryArePriorityConrete = HostedOnlySingleLineConrete,
          FilterMainElementFacesByMaterial = FilterByMaterial,
          DistanceFromElementFactor = DistanceFromElementFactor,
          CutIsOpeningIfBiggerThen = CutIsOpeningIfBiggerThen
        };
      }
      catch
      {
      }

      return null;
    }
  }

  /// <summary>
  /// Holds an on/off flag and an integer minimum that defaults to 2. Only the flag raises
  /// PropertyChanged.
  /// </summary>
  public class SplitDimensionOnEquality : INotifyPropertyChanged
  {
    private bool _splitDimensionsOnEquality;
    public int MinimumNumberOfEqualSegmentsToSplit { get; set; } = 2;

    public bool SplitDimensionsOnEquality
    {
      get => _splitDimensionsOnEquality;
      set
      {
        _splitDimensionsOnEquality = value;
        OnPropertyChanged(nameof(SplitDimensionsOnEquality));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>
    /// MemberwiseClone gives an independent copy here because both values are value types. The
    /// PropertyChanged delegate is copied too.
    /// </summary>
    public SplitDimensionOnEquality GetCopy()
    {
      return (SplitDimensionOnEquality)MemberwiseClone();
    }
  }
}
