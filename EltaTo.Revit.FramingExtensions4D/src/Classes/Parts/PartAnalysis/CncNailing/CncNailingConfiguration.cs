/*
 * Keeps CNC nailing settings for up to three sheathing layers as a list of rows, each keyed by an
 * offset type, and saves and loads them as XML files in a tool folder.
 * CncNailingConfiguration.InitNew seeds the default rows. GetOffset and GetNailingLinePosition
 * find the row for a type and pick the value for layer 1, 2 or 3, falling back to 0 or None.
 * CncNailingConfigurationVM wraps one configuration with a GUID, a name and a predefined flag, and
 * Get deserializes a file and then tops it up with AddMissingConfigItems. The tree window view
 * model builds a single node whose tab edits the same settings object, and the shower class opens
 * that window as a modal dialog, while NailingLineOffsetTypeUtils supplies captions and position
 * labels for each type.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Utilities.AppDomainUtils;

using System.Xml.Serialization;

using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.ElementExtentions;
using Ac.Mui;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.Windows;
using System.ComponentModel;
using EltaTo.Common.UI;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
  /// <summary>
  /// Holds the ordered list of nailing rows and answers per-layer lookups by offset type.
  /// </summary>
  public class CncNailingConfiguration :UiGroupCaption

  {
    /// <summary>
    /// Lookups use List.Find, so if two rows share an offset type only the first one is ever read.
    /// </summary>
    private List<CncNailingConfigItem> _configItems = new List<CncNailingConfigItem>();

    public List<CncNailingConfigItem> ConfigItems { get => _configItems; set => _configItems = value; }

    /// <summary>
    /// Leaves ConfigItems as an empty list; InitNew is what supplies the default rows.
    /// </summary>
    public CncNailingConfiguration()
    {
    }

    public static CncNailingConfiguration InitNew()
    {
      // Each default equals the number in its name times 0.0032808399, e.g. hor18 = 18 ×
      // 0.0032808399 ≈ 0.0590551181, and spacing100 is ten times hor10.
      double hor10 = 0.032808399;
      double hor14 = 0.0459317585;
      double hor15 = 0.0492125984;
      double hor16 = 0.0524934383;
      double hor18 = 0.0590551181;
      double hor20 = 0.0656167979;
      double hor22 = 0.0721784777;
      double hor26 = 0.0853018373;

      double spacing100 = 0.32808399;
      // The collection initializer adds to the list created by the field initializer, giving eight
      // rows in this order: Nr1 to Nr6, spacing, then the device index. Only FromSideEdge_Nr1 and
      // MinimalFromSideEdge_Nr6 differ by layer, growing from layer 1 to 3, and no layer layout is
      // set, so each keeps its default value.
      return new CncNailingConfiguration
      {
        ConfigItems =
        {
          new CncNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1, hor18, hor22, hor26, StorageEnum.Double),

          new CncNailingConfigItem(NailingLineOffsetType.FromParallelSplitEdge_Nr2, hor10, hor10, hor10, StorageEnum.Double),

          new CncNailingConfigItem(NailingLineOffsetType.FromSelf_Nr3, 0, 0, 0, StorageEnum.Double),

          new CncNailingConfigItem(NailingLineOffsetType.FromSelfEnd_Nr4, hor20, hor20, hor20, StorageEnum.Double),

          new CncNailingConfigItem(NailingLineOffsetType.FromSplitingEdge_Nr5, hor15, hor15, hor15, StorageEnum.Double),

          new CncNailingConfigItem(NailingLineOffsetType.MinimalFromSideEdge_Nr6, hor10, hor14 , hor16,StorageEnum.Double),

          new CncNailingConfigItem(NailingLineOffsetType.NailingSpacing, spacing100, spacing100, spacing100, StorageEnum.Double),

          CncNailingConfigItem.CreateDefaultNailingDeviceConfigItem()
        }
      };
    }

    /// <summary>
    /// Returns the layer value of the first row with the given type. An unknown type, a layer
    /// outside 1 to 3, or any exception all give 0, so a 0 result looks the same as a configured
    /// zero such as FromSelf_Nr3. Example: FromSideEdge_Nr1 at layer 2 on the defaults returns
    /// hor22.
    /// </summary>
    public double GetOffset(NailingLineOffsetType offsetType, int sheathingLayerNumber)
    {
      // If ConfigItems is null, Find throws and the empty catch turns that into the 0 fallback
      // below.
      try
      {
        CncNailingConfigItem note1 = ConfigItems.Find(x =>  x.NailingOffsetType == offsetType);
        if (note1 != null)
        {
          if (sheathingLayerNumber == 1)
          {
            return note1.FirstLayer;
          }
          if (sheathingLayerNumber == 2)
          {
            return note1.SecondLayer;
          }
          if (sheathingLayerNumber == 3)
          {
            return note1.ThirdLayer;
          }
        }
      }
      catch
      {
      }
      return 0;
    }

    /// <summary>
    /// Uses the same lookup and layer mapping as GetOffset but returns the layer's layout. An
    /// unknown type, a layer outside 1 to 3, or any exception gives NailingLinePosition.None.
    /// </summary>
    public NailingLinePosition GetNailingLinePosition(NailingLineOffsetType offsetType, int sheathingLayerNumber)
    {
      try
      {
        CncNailingConfigItem note1 = ConfigItems.Find(x => x.NailingOffsetType == offsetType);
        if (note1 != null)
        {
          if (sheathingLayerNumber == 1)
          {
            return note1.FirstLayerLayout;
          }
          if (sheathingLayerNumber == 2)
          {
            return note1.SecondLayerLayout;
          }
          if (sheathingLayerNumber == 3)
          {
            return note1.ThirdLayerLayout;
          }
        }
      }
      catch
      {
      }
      return NailingLinePosition.None;
    }
  }

  /// <summary>
  /// One grid row for one offset type. It carries numbers per layer (Double or Integer storage) or
  /// filter rules per layer (Filter storage), plus a layout per layer, and StorageType tells which
  /// kind of value the row holds.
  /// </summary>
  public class CncNailingConfigItem
  {
    protected NailingLineOffsetType _nailingOffsetType;

    public StorageEnum StorageType
    {
      get => _storageType;
      set => _storageType = value;
    }

    /// <summary>
    /// Because it is public, this field is serialized as its own XML element next to StorageType.
    /// </summary>
    public StorageEnum _storageType = StorageEnum.Double;

    /// <summary>
    /// Each layer starts with an empty rule set, so rows built by the numeric or parameterless
    /// constructor never hold null rules.
    /// </summary>
    public FilteringRules FirstLayerNailersFilterRules { get; set; } = new FilteringRules();
    public FilteringRules SecondLayerNailersFilterRules { get; set; } = new FilteringRules();
    public FilteringRules ThirdLayerNailersFilterRules { get; set; } = new FilteringRules();


    /// <summary>
    /// Numeric row; storageType separates plain doubles from integer-valued rows such as the device
    /// index.
    /// </summary>
    public CncNailingConfigItem(NailingLineOffsetType nailingOffsetType, double firstLayer, double secondLayer, double thirdLayer, StorageEnum storageType = StorageEnum.Double)
      {
      this._nailingOffsetType = nailingOffsetType;
      this.FirstLayer = firstLayer;
      this.SecondLayer = secondLayer;
      this.ThirdLayer = thirdLayer;
      this._storageType = storageType;
    }

    /// <summary>
    /// Filter row: the three numeric layer values stay 0 and StorageType becomes Filter.
    /// </summary>
    public CncNailingConfigItem(NailingLineOffsetType nailingOffsetType, FilteringRules firstLayer, FilteringRules secondLayer, FilteringRules thirdLayer)
    {
      this._nailingOffsetType = nailingOffsetType;
      this.FirstLayerNailersFilterRules = firstLayer;
      this.SecondLayerNailersFilterRules = secondLayer;
      this.ThirdLayerNailersFilterRules = thirdLayer;
      this._storageType = StorageEnum.Filter;
    }

    public NailingLineOffsetType NailingOffsetType
    {
      get
      {
        return this._nailingOffsetType;
      }

      set
      {
        this._nailingOffsetType = value;
      }
    }

    /// <summary>
    /// Parameterless constructor for deserialization; it leaves the type at its enum default and
    /// StorageType at Double.
    /// </summary>
    public CncNailingConfigItem()
    {
    }

    public double FirstLayer { get; set; }

    public NailingLinePosition FirstLayerLayout { get; set; }

    public double SecondLayer { get; set; }

    public NailingLinePosition SecondLayerLayout { get; set; }

    public double ThirdLayer { get; set; }

    public NailingLinePosition ThirdLayerLayout { get; set; }

    /// <summary>
    /// Excluded from XML because it is recomputed from NailingOffsetType on every read.
    /// </summary>
    [XmlIgnore]
    public  string NailingOffsetTypeCaption
    {
      get { return NailingLineOffsetTypeUtils.GetCaption(NailingOffsetType); }
    }

    [XmlIgnore]
    public string NailingOffsetTypePosition
    {
      get { return NailingLineOffsetTypeUtils.GetPosition(NailingOffsetType); }
    }

    /// <summary>
    /// Uses the same mapping as CncNailingConfiguration.GetOffset: layers 1 to 3 pick First, Second
    /// or ThirdLayer, and any other number gives 0.
    /// </summary>
    public double GetValueForLayer(int layer)
    {
      if (layer == 1) return FirstLayer;
      if (layer == 2) return SecondLayer;
      if (layer == 3) return ThirdLayer;
      return 0;
    }

    /// <summary>
    /// A layer outside 1 to 3 gets a new empty rule set instead of null, so callers can use the
    /// result directly. Changes made to that set are not stored on the row.
    /// </summary>
    public FilteringRules GetFilteringRulesForLayer(int layer)
    {
      if (layer == 1) return FirstLayerNailersFilterRules;
      if (layer == 2) return SecondLayerNailersFilterRules;
      if (layer == 3) return ThirdLayerNailersFilterRules;

      return new FilteringRules();
    }

    /// <summary>
    /// Builds the device index row, stored as Integer with 20 on each layer. AddMissingConfigItems
    /// also uses it to add the row to loaded configurations that lack it.
    /// </summary>
    public static CncNailingConfigItem CreateDefaultNailingDeviceConfigItem()
    {
      return new CncNailingConfigItem(
        NailingLineOffsetType.NailingDeviceIndex,
        20, 20, 20, StorageEnum.Integer);
    }
  }

  /// <summary>
  /// Extension methods that turn offset types into the caption and position label shown in the
  /// grid.
  /// </summary>
  public static class NailingLineOffsetTypeUtils
  {
    /// <summary>
    /// Each case asks the localization helper for a key and gives an English fallback text; any
    /// type not listed returns the fixed "--No Translation--" text.
    /// </summary>
    public static string GetCaption(this NailingLineOffsetType offsetType)
    {
      switch (offsetType)
      {
        case NailingLineOffsetType.FromSideEdge_Nr1:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Horizontal", "NL Axis - Horizontal Side Edge");
          }
        case NailingLineOffsetType.FromSideEdge_Nr1_Top:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Horizontal_Top", "NL Axis - Horizontal Side Edge");
          }
        case NailingLineOffsetType.FromSideEdge_Nr1_Bottom:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Horizontal_Bottom", "NL Axis - Horizontal Side Edge");
          }
        case NailingLineOffsetType.FromSideEdge_Nr1_Vertical:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Vertical", "NL Axis - Vertical Side Edge");
          }
        case NailingLineOffsetType.FromSideEdge_Nr1_Left:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Vertical_Left", "NL Axis - Left Edge");
          }
        case NailingLineOffsetType.FromSideEdge_Nr1_Right:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Vertical_Right", "NL Axis - Right Edge");
          }
        case NailingLineOffsetType.FromParallelSplitEdge_Nr2:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncFromParallelSplitEdge_Nr2", "NL Axis - Sheathing Split on Element Axis");
          }
        case NailingLineOffsetType.FromSelf_Nr3:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncFromSelf_Nr3", "NL Axis - Element Axis");
          }
        case NailingLineOffsetType.FromSelfEnd_Nr4:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncFromSelfEnd_Nr4", "NL End - Framing Element End");
          }
        case NailingLineOffsetType.FromSelfEnd_Nr4Studs:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncFromSelfEnd_Nr4Studs", "NL End - Stud Framing Element End");
          }
        case NailingLineOffsetType.FromSplitingEdge_Nr5:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncFromSplitingEdge_Nr5", "NL Horizontal End - Sheathing Split Line");
          }
        case NailingLineOffsetType.FromSplitingEdgeVertical_Nr5:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncFromSplitingEdgeVertical_Nr5", "NL Vertical End - Sheathing Split Line");
          }
        case NailingLineOffsetType.MinimalFromSideEdge_Nr6:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncMinimalFromSideEdge_Nr6", "Minimal NL offset from Side Edge");
          }
        case NailingLineOffsetType.NailingSpacing:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingSpacing", "Nailing Spacing");
          }
        case NailingLineOffsetType.NailingSpacingInterior:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingSpacingInterior", "Nailing Interior Spacing");
          }
        case NailingLineOffsetType.NailingSpacingExterior:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingSpacingContour", "Nailing Contour Spacing");
          }
        case NailingLineOffsetType.NailingDeviceIndex:
          {
            return FramingLocalizationUtils.GetString("globalCaptionCncNailingDeviceIndex", "Nailing Type/Device Index");
          }
        case NailingLineOffsetType.NailToStuds:
          {
            return FramingLocalizationUtils.GetString("globalCaptionNailToStuds", "Nail to Studs");
          }
        case NailingLineOffsetType.VerticalCenterNailingbyWidth:
          {
            return FramingLocalizationUtils.GetString("globalCaptionVerticalCenterNailingbyWidth", "Vertical Center Nailing by Width");
          }
        case NailingLineOffsetType.HorizontalCenterNailingbyLength:
          {
            return FramingLocalizationUtils.GetString("globalCaptionHorizontalCenterNailingbyLength", "Horizontal Center Nailing by Length");
          }
        case NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9:
          {
            return FramingLocalizationUtils.GetString("globalCaptionNLEndHorizontalAtSplit", "NL End - Horizontal at Split");
          }
        case NailingLineOffsetType.NLEndVerticalAtSplit_Nr10:
          {
            return FramingLocalizationUtils.GetString("globalCaptionNLEndVerticalAtSplit", "NL End - Vertical at Split");
          }
        case NailingLineOffsetType.TopHeaderNailedWithStuds:
          {
            return FramingLocalizationUtils.GetString("globalCaptionTopHeaderNailedWithStuds", "Top Header Nailed with Studs");
          }
        case NailingLineOffsetType.RotatedTopPlateNailedWithStuds:
          {
            return FramingLocalizationUtils.GetString("globalCaptionRotatedTopPlateNailedWithStuds", "Rotated Top Plate Nailed with Studs");
          }
        case NailingLineOffsetType.NailersFilteringRules:
          {
            return FramingLocalizationUtils.GetString(";abelNailersFilter", "Nailers' Filter");
          }
        case NailingLineOffsetType.StaggerOffsetAtSplit:
          {
            return FramingLocalizationUtils.GetString("globalCaptionOffsetAtSplit", "Offset at Split");
          }
        default:
          return "--No Translation--";
      }
    }

    /// <summary>
    /// Groups variants of one rule under one number: all six FromSideEdge_Nr1 variants show "1",
    /// and the two Nr4 and two Nr5 variants share "4" and "5". Types with no numbered position,
    /// such as NailingSpacing or NailingDeviceIndex, fall through to "-".
    /// </summary>
    public static string GetPosition(this NailingLineOffsetType offsetType)
    {
      switch (offsetType)
      {
        case NailingLineOffsetType.FromSideEdge_Nr1:
        case NailingLineOffsetType.FromSideEdge_Nr1_Top:
        case NailingLineOffsetType.FromSideEdge_Nr1_Bottom:
        case NailingLineOffsetType.FromSideEdge_Nr1_Vertical:
        case NailingLineOffsetType.FromSideEdge_Nr1_Left:
        case NailingLineOffsetType.FromSideEdge_Nr1_Right:
          return "1";
        case NailingLineOffsetType.FromParallelSplitEdge_Nr2:
          return "2";
        case NailingLineOffsetType.FromSelf_Nr3:
          return "3";
        case NailingLineOffsetType.FromSelfEnd_Nr4:
        case NailingLineOffsetType.FromSelfEnd_Nr4Studs:
          return "4";
        case NailingLineOffsetType.FromSplitingEdge_Nr5:
        case NailingLineOffsetType.FromSplitingEdgeVertical_Nr5:
          return "5";
        case NailingLineOffsetType.MinimalFromSideEdge_Nr6:
          return "6";

        case NailingLineOffsetType.VerticalCenterNailingbyWidth:
          return "7";
        case NailingLineOffsetType.HorizontalCenterNailingbyLength:
          return "8";
        case NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9:
          return "9";
        case NailingLineOffsetType.NLEndVerticalAtSplit_Nr10:
          return "10";
      }
      return "-";
    }
  }

  /// <summary>
  /// Opens the nailing configuration tree window through the shared shower base, keyed by a fixed
  /// GUID string.
  /// </summary>
  public class TMainWindow2CncNailingConfigurationShower : CommonControls.UI.TreeConfiguration.TMainWindow2Shower<CncNailingConfigurationTreeWindowVM>
  {
    public TMainWindow2CncNailingConfigurationShower(Autodesk.Revit.DB.Document doc, string activateConfiguration = "")
      : base("8A1DB7F8-26C5-4BEB-8F19-C0D445439D3A")
    {
    }

    /// <summary>
    /// Creates a shower with the same key as the constructor. When WasAlreadyOpened is true it
    /// returns null with no setup; otherwise it prepares the form and returns the result of
    /// ShowDialog.
    /// </summary>
    public static bool? ShowForm(string title,CncNailingConfigurationTreeWindowVM nodes, Autodesk.Revit.UI.UIApplication uiApp, string helpURl)
    {
      CommonControls.UI.TreeConfiguration.TMainWindow2Shower<CncNailingConfigurationTreeWindowVM> sh =
        new CommonControls.UI.TreeConfiguration.TMainWindow2Shower<CncNailingConfigurationTreeWindowVM>("8A1DB7F8-26C5-4BEB-8F19-C0D445439D3A");

      if (!sh.WasAlreadyOpened)
      {
        // The tab templates are merged into the form resources before the configuration view model
        // is bound to the form.
        ResourceDictionary resourceLocater = new ResourceDictionary();
        resourceLocater.Source = new Uri(
            "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Forms/PartConfiguration/View/TabTemplates.xaml",
            UriKind.RelativeOrAbsolute);
        sh.Form.Resources.MergedDictionaries.Add(resourceLocater);
        // The config manager is built from the active document of uiApp before BindCurrentConfig,
        // which takes its current view model from that manager.
        sh.ConfigManager = new ConfigManagerCncNailingSettings(sh.Form, uiApp.ActiveUIDocument.Document);
        sh.Form.DocHolder = new DocumentContainer(uiApp, false, true);

        sh.Form.BindCurrentConfig(sh.ConfigManager.GetCurentConfigVM());

        sh.Form.Width = 1151;
        sh.Form.Height = 700;
        sh.Form.HelpUrl = helpURl;

        sh.Form.Title = title;
        // Runs after Width and Height are set, so any size this binding applies comes after those
        // values.
        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(sh.Form, "SheathingConfigutationWindowSettings.xml", true, true);
        return sh.Form.ShowDialog();
      }

      return null;
    }
  }

    /// <summary>
    /// Window view model that holds one configuration view model and builds the tree from it.
    /// </summary>
    public class CncNailingConfigurationTreeWindowVM : TreeWindowVM
  {
    public Document ProjectDocument { get; set; }

  private CncNailingConfigurationVM _sas = new CncNailingConfigurationVM();

  public CncNailingConfigurationVM SAS
  {
    get => _sas;
    set => _sas = value;
  }

  /// <summary>
  /// Subscribes to PropertyChanged before InitTabs, so later changes refresh the tab images, and
  /// InitTabs calls the handler once for the first images. A null sas makes the subscription throw.
  /// </summary>
  public CncNailingConfigurationTreeWindowVM(CncNailingConfigurationVM sas) : base(sas)
  {
    this._sas = sas;
    _sas.PropertyChanged += SettingsChangeed;
    
    InitTabs();
  }
 
  private string TreeImagesBasePath
  {
    get
    {
      // The base pack URI ends in a backslash, and image file names are appended to it directly.
      return @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tree\";

    }
  }

  /// <summary>
  /// Builds one tree node holding one CncNailingTab. The tab and the node both point at the same
  /// CncNailingSettings instance, so edits in the tab change the object that Persist later writes.
  /// </summary>
  private void InitTabs()
  {
    //General
    var cncNailingTab = new Forms.PartConfiguration.VM.Tabs.Cnc.CncNailingTab();
    cncNailingTab.Data = this._sas.CncNailingSettings;

    // The node caption comes from Ac.Mui localization with no fallback text, unlike the captions
    // in NailingLineOffsetTypeUtils.
    string captionSheathingPropertiesNode = Ac.Mui.Localization.GetString("globalCaptionSheathingCncNailing");
    var collectionSheathingPropertiesNode = new ObservableCollectionEx<ITreeViewTabProvider>();
    collectionSheathingPropertiesNode.Add(cncNailingTab);
    var tvnodePropertiesNode = new TreeViewNodeProvider(
                    captionSheathingPropertiesNode, collectionSheathingPropertiesNode, "SheathingCncNailing")
    {
      ImageResourceName = TreeImagesBasePath + "SheathingLayoutTree.png",
      Data = this._sas.CncNailingSettings
    };
    this.TreeNodes.Add(tvnodePropertiesNode);
    // Triggers the first image refresh after the node is added; null arguments are fine because
    // the handler reads neither sender nor event data.
    this.SettingsChangeed(null, null);

  }

  /// <summary>
  /// Uses reflection to call a public method named RefreshTabImages, passing SAS, on every tab of
  /// every node. A tab that lacks the method or throws is skipped by the inner catch, so the rest
  /// still refresh. A node that is not a TreeViewNodeProvider fails the foreach cast, and the outer
  /// catch absorbs that.
  /// </summary>
  public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
  {
    try
    {
      foreach (TreeViewNodeProvider cfNodes in this.TreeNodes)
      {
        foreach (ITreeViewTabProvider provider in cfNodes.TabsProvider)
        {
          try
          {
            provider.GetType().GetMethod("RefreshTabImages").Invoke(provider, new object[] { this.SAS });
          }
          catch
          {
          }
        }
      }
    }
    catch
    {
    }
  }
  }



  /// <summary>
  /// Saved configuration made of the settings plus a GUID, name and predefined flag. Persist and
  /// Get both use a "&lt;name&gt;.xml" file in the GetPath folder.
  /// </summary>
  public class CncNailingConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IConfiguration
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public CncNailingConfiguration CncNailingSettings
    {
      get => _cncNailingSettings;
      set => _cncNailingSettings = value;
    }

    /// <summary>
    /// A new view model starts with the default rows; deserialization replaces them when the file
    /// holds settings.
    /// </summary>
    private CncNailingConfiguration _cncNailingSettings = CncNailingConfiguration.InitNew();

    /// <summary>
    /// Each new instance gets a fresh GUID, which deserialization overwrites through the setter
    /// when the file stores one.
    /// </summary>
    private string _GUID = Guid.NewGuid().ToString();

    public string GUID
    {
      get
      {
        return this._GUID;
      }

      set
      {
        this._GUID = value;
      }
    }

    private string _configurationName = "";

    public string ConfigurationName
    {
      get
      {
        return this._configurationName;
      }

      set
      {
        this._configurationName = value;
      }
    }

    private bool _IsPedefinedConfig;

    public bool IsPedefinedConfig
    {
      get
      {
        return this._IsPedefinedConfig;
      }

      set
      {
        this._IsPedefinedConfig = value;
      }
    }

    public CncNailingConfigurationVM()
    {
    }

    /// <summary>
    /// Writes to the name given, or to ConfigurationName when the name is blank. An existing file
    /// of that name is overwritten. Any I/O or serialization failure is shown in a message.
    /// </summary>
    internal void Persist(string name = "")
    {
      try
      {
        // GetPath ignores a failed folder creation, so creating the folder again here makes that
        // failure throw inside this try and show as a message.
        String path = GetPath();
        if (!System.IO.Directory.Exists(path))
        {
          System.IO.Directory.CreateDirectory(path);
        }

        // With a blank name and an empty ConfigurationName, the file written is named ".xml".
        if (String.IsNullOrWhiteSpace(name))
        {
          ApplicationData.SerializeXmlWithPath(this, System.IO.Path.Combine(path, this.ConfigurationName + ".xml"));
        }
        else
        {
          ApplicationData.SerializeXmlWithPath(this, System.IO.Path.Combine(path, name + ".xml"));
        }
      }
      catch (Exception ex)
      {
        EltaTo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Builds an in-memory predefined configuration named "Test" with the default rows; nothing is
    /// read from or written to disk.
    /// </summary>
    public static CncNailingConfigurationVM GetConfig()
    {
      return new CncNailingConfigurationVM
      {
        CncNailingSettings = CncNailingConfiguration.InitNew(),
        ConfigurationName = "Test",
        IsPedefinedConfig = true

      };
    }


    /// <summary>
    /// Loads "&lt;name&gt;.xml" from the GetPath folder. Any exception, or a result that is not a
    /// CncNailingConfigurationVM, gives null, and a loaded configuration gets its missing rows
    /// added before it is returned.
    /// </summary>
    internal static CncNailingConfigurationVM Get(String name)
    {
      try
      {
        var vm = ApplicationData.DeserializeXmlFromPath(
            typeof(CncNailingConfigurationVM), System.IO.Path.Combine(GetPath(), name + ".xml"), false) as CncNailingConfigurationVM;
        vm?.AddMissingConfigItems();

        return vm;
      }
      catch
      {
      }

      return null;
    }

    /// <summary>
    /// A null or empty row list is replaced by the full InitNew set. Otherwise only the device
    /// index row is appended when absent, and existing rows stay as saved. Example: a file with the
    /// seven offset rows but no NailingDeviceIndex gains the Integer row with 20 per layer. Any
    /// exception is swallowed, leaving the settings as they were at that point.
    /// </summary>
    public void AddMissingConfigItems()
    {
      try
      {
        if (CncNailingSettings != null && ((CncNailingSettings.ConfigItems == null || CncNailingSettings.ConfigItems.Count == 0)))
        {
          CncNailingSettings = CncNailingConfiguration.InitNew();
        }
        else
        {
          if (!CncNailingSettings.ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NailingDeviceIndex))
          {
            CncNailingSettings.ConfigItems.Add(
              CncNailingConfigItem.CreateDefaultNailingDeviceConfigItem());
          }
        }
      }
      catch
      {

      }
    }

    /// <summary>
    /// Returns the "CNC Configurations" subfolder of the application tool folder and tries to
    /// create it. A failed creation is ignored and the path is still returned, so callers can get a
    /// folder that does not exist.
    /// </summary>
    public static string GetPath()
    {
      const string CNC_FOLDER = "CNC Configurations";

      var path = System.IO.Path.Combine(
                      ApplicationData.GetApplicationDataAndToolFolder(), CNC_FOLDER);
      try
      {
        if (!System.IO.Directory.Exists(path))
        {
          System.IO.Directory.CreateDirectory(path);
        }
      }
      catch
      {
      }

      return path;
    }
  }
}
