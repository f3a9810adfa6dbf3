/*
 * Holds the assembly-view settings: the ordered list of per-view config items, a separate sheet
 * config, and a set of view, tagging and crop options. GetConfig loads it from XML in the
 * application data folder, or builds defaults when loading fails. It then reorders the items
 * through PostGet and attaches the document's view templates, view type templates and title blocks
 * through SetAllViewTemplates. Persist writes the same object back, and XmlIgnore fields stay at
 * their defaults across a save and load. IsAllItemsUniquelyComparable and CheckSheetTemplates
 * validate the list before use: they flag duplicate items, show a warning and return false.
 * Several boolean properties clear each other in their setters and raise PropertyChanged so bound
 * UI controls stay consistent.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.WorkshopDrawings;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EltaTo.ProgressBar;
using System.Windows.Controls;
using View = Autodesk.Revit.DB.View;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

/// <summary>
///   Assembly view configuration, persisted as XML in the application data folder.
/// </summary>
[XmlInclude(typeof(AssemblyViewSheetConfigItem))]
public class AssemblyViewConfig : IRuleParameterExtendedProvider, INotifyPropertyChanged, IViewConfig
{
    #region fields

    /// <summary>
    /// Runtime-only document reference. XmlIgnore keeps it out of the saved file, so it is null
    /// after deserialization unless assigned.
    /// </summary>
    [XmlIgnore] public Document Doc;

    /// <summary>
    /// Ordered item list. After PostGet, every sheet item sits at the end, keeping the sheet items'
    /// original relative order.
    /// </summary>
    private List<AssemblyViewConfigItem> _assemblyViewConfigItems;
    /// <summary>
    /// Stand-alone sheet config. InitDefault creates it as a separate instance from the sheet item
    /// it adds to _assemblyViewConfigItems.
    /// </summary>
    private AssemblyViewSheetConfigItem _sheetConfig;
    private DetailViewNameModel _detailViewNameSettings = new DetailViewNameModel();

    private bool _flipFrontView;
    private bool _createDetailViewsOnlyForPrimaryAssembly;
    /// <summary>
    /// Defaults to true, so a fresh or default config starts with this option on.
    /// </summary>
    private bool _createDetailViewsLaterWithOtherCommand = true;
    private bool _alwaysCalculateRebarMass;
    private bool _insertGravityPoint;
    private bool _reverseFrontBackViews;
    private bool _leaveAssemblyOriginAsItIs;
    private bool _reverseFloorTopBottomViews;
    private bool _reverseGenericModelTopBottomViews;
    /// <summary>
    /// Also defaults to true, unlike most other flags here.
    /// </summary>
    private bool _persistConfigurationAssemblyWasCreatedWith = true;
    private bool _includeOpeningsToAssembly;
    private bool _rotateViews90;
    private bool _isVisible = true;
    private ViewSectionRotation _viewSectionRotationType;
    private bool _tagWithLeaders;
    private bool _extendViewers;
    private bool _shrinkViewers;
    /// <summary>
    /// INVALID until the stud type is set through StudsType.
    /// </summary>
    private StudType _studsType = StudType.INVALID;
    /// <summary>
    /// Together with the next field, this value is only reachable through XmlIgnore properties.
    /// Both therefore come back as 1.5 and 2 after every load, whatever was set before saving.
    /// </summary>
    private double _cropViewExtensionFactor = 1.5;
    private int _cropViewNumberOfDiemnsions = 2;
    /// <summary>
    /// Not persisted. IncludeInAssembly's setter recomputes it only when the include type actually
    /// changes.
    /// </summary>
    [XmlIgnore] public bool IncludeOpeningsToAssemblyIsEnabled { get; set; } = true;
    /// <summary>
    /// Starting type. DontIncludeOpeningsToAssembly returns true for this value.
    /// </summary>
    private IncludeInAssemblyType _includeInAssemblyType = IncludeInAssemblyType.NestedAndHostedFamilies;
    #endregion

    #region Constructors

    /// <summary>
    /// Parameterless constructor needed by XmlSerializer. It leaves the item list and sheet config
    /// null until InitDefault or deserialization fills them.
    /// </summary>
    public AssemblyViewConfig()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the default item list in fixed order: 3D, plan, two detail sections, two schedules,
    /// one sheet, three elevations, then six Invalid placeholder slots. The second constructor
    /// argument is false for the first four view items and true for the schedules, sheet and
    /// elevations. The placeholders use false.
    /// </summary>
    private void InitDefault(Document doc)
    {
        _assemblyViewConfigItems = new List<AssemblyViewConfigItem>();
        // The sheet config is built with the same arguments as the sheet item added to the list
        // below, but as its own object.
        _sheetConfig = new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.Sheet, true, RevitAssemblyViewType.Sheet.GetDescription(),
            doc, null);
        var createFreeView = false;

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.TreeDOrtho, createFreeView,
            RevitAssemblyViewType.TreeDOrtho.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.PlanDetail, createFreeView,
            RevitAssemblyViewType.PlanDetail.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.DetailSectionA, createFreeView,
            RevitAssemblyViewType.DetailSectionA.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.DetailSectionB, createFreeView,
            RevitAssemblyViewType.DetailSectionB.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.SchedulePartList, true,
            RevitAssemblyViewType.SchedulePartList.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ScheduleMaterialakeoff, true,
            RevitAssemblyViewType.ScheduleMaterialakeoff.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.Sheet, true,
            RevitAssemblyViewType.Sheet.GetDescription(), doc, null));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ElevationFront, true,
            RevitAssemblyViewType.ElevationFront.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ElevationBack, true,
            RevitAssemblyViewType.ElevationBack.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ElevationTop, true,
            RevitAssemblyViewType.ElevationTop.GetDescription(), false));

        // The six Invalid entries are empty slots. IsAllItemsUniquelyComparable leaves them out of
        // its duplicate grouping.
        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false,
            RevitAssemblyViewType.Invalid.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false,
            RevitAssemblyViewType.Invalid.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false,
            RevitAssemblyViewType.Invalid.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false,
            RevitAssemblyViewType.Invalid.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false,
            RevitAssemblyViewType.Invalid.GetDescription(), false));

        _assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.Invalid, false,
            RevitAssemblyViewType.Invalid.GetDescription(), false));
    }

    /// <summary>
    ///    Refreshes view templates, view type templates and title blocks of all configuration items.
    /// </summary>
    /// <param name="doc"> revit document </param>
    public void SetAllViewTemplates(Document doc)
    {
        // Order of the three refresh steps: view templates, then view type templates, then title
        // blocks. Each step catches its own exceptions, so a failure in one does not stop the
        // next.
        GetViewTemplates(doc);
        GetViewTypeTemplates(doc);
        RefreshTitleBlockIds(doc);
    }

    /// <summary>
    /// Asks each sheet item to resolve its title block in doc. An exception from any item stops the
    /// loop for the rest and is swallowed.
    /// </summary>
    private void RefreshTitleBlockIds(Document doc)
    {
        try
        {
            foreach (var configItem in
                     AssemblyViewConfigItems.Where(x =>
                         x is AssemblyViewSheetConfigItem))
            {
                (configItem as AssemblyViewSheetConfigItem).GetTitleBlockId(doc);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Gives every item a ViewTemplate config and hands it the full cached template list plus its
    /// view type, so each item can choose among the templates for that type.
    /// </summary>
    private void GetViewTemplates(Document doc)
    {
        List<ElementAndIdAndName> AllTemplates;
        try
        {
            AllTemplates = new List<ElementAndIdAndName>();
            // The list comes from InitAllViewTemplates, which goes through the cache rather than
            // scanning the document every time.
            AllTemplates = InitAllViewTemplates(doc);
            // Items lacking a ViewTemplate get a fresh one first. Without this, the ForEach below
            // would throw on the null and the catch would end the refresh for every later item.
            var nullConfigs = _assemblyViewConfigItems.Where(x => x != null && x.ViewTemplate == null);
            if (nullConfigs != null)
                foreach (var nullConfig in nullConfigs)
                {
                    nullConfig.ViewTemplate =

                        new ViewTemplateConfigItem(nullConfig.AssemblieViewType, null, false);
                }

            _assemblyViewConfigItems.ForEach(x =>
            {
                x.ViewTemplate.SetAllViewTemplates(doc, AllTemplates, x.AssemblieViewType);
            });
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Same pattern as GetViewTemplates, for view type templates. Missing configs are filled with
    /// InvalidElementId before every item receives the project's list.
    /// </summary>
    private void GetViewTypeTemplates(Document doc)
    {
        List<ElementAndIdAndName> allTemplates;
        try
        {
            allTemplates = ViewTypeConfigItem.GetAllTemplatesInProject(doc, true);
            var nullConfigs =
                _assemblyViewConfigItems.Where(x => x != null && x.ViewTypeTemplate == null);

            foreach (var nullConfig in nullConfigs) nullConfig.ViewTypeTemplate = new ViewTypeConfigItem(ElementId.InvalidElementId);

            _assemblyViewConfigItems.ForEach(x => { x.ViewTypeTemplate.SetTemplates(allTemplates, doc); });
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Fills all three tag template slots of each item. Any null slot is first replaced with an
    /// InvalidElementId config, then all three slots receive the same document-wide tag template
    /// list.
    /// </summary>
    public void SetAllTagTemplates(Document doc)
    {
        List<ElementAndIdAndName> AllTemplates;
        try
        {
            AllTemplates = TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc);
            var nullConfigs = _assemblyViewConfigItems.Where(x =>
                x != null && (x.TagTemplate == null || x.TagTemplateSecond == null || x.TagTemplateThird == null));
            if (nullConfigs != null)
                foreach (var nullConfig in nullConfigs)
                {
                    if (nullConfig.TagTemplate == null)
                        nullConfig.TagTemplate = new TagTemplateConfigItem(ElementId.InvalidElementId);

                    if (nullConfig.TagTemplateSecond == null)
                        nullConfig.TagTemplateSecond = new TagTemplateConfigItem(ElementId.InvalidElementId);

                    if (nullConfig.TagTemplateThird == null)
                        nullConfig.TagTemplateThird = new TagTemplateConfigItem(ElementId.InvalidElementId);
                }

            // Three separate passes over the list, one per slot. An exception in an earlier pass
            // skips the later ones, because one catch covers them all.
            _assemblyViewConfigItems.ForEach(x => { x.TagTemplate.SetAllTemplates(AllTemplates, doc); });
            _assemblyViewConfigItems.ForEach(x => { x.TagTemplateSecond.SetAllTemplates(AllTemplates, doc); });
            _assemblyViewConfigItems.ForEach(x => { x.TagTemplateThird.SetAllTemplates(AllTemplates, doc); });
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Loads the document's dimensioning configs and delegates to the overload that takes the list.
    /// </summary>
    public void SetAllDimensioningAndTaggingTemplates(Document doc)
    {
        var allTemplates = DimensioningConfigItem.GetAllDimensioningConfigs(doc);
        SetAllDimensioningAndTaggingTemplates(allTemplates, doc);
    }

    /// <summary>
    /// Assigns dimensioning templates first, then tagging. The parameter variable is reused: it is
    /// overwritten with the tagging configs from TaggingRepository before the tagging step.
    /// </summary>
    public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> allTemplates, Document doc)
    {
        try
        {
            // Items without a DimensioningTemplate get an empty DimensioningConfigItem, so
            // SetAllTemplates can be called on every item.
            var nullConfigs = _assemblyViewConfigItems.Where(x => x != null && x.DimensioningTemplate == null);
            if (nullConfigs != null)
                foreach (var nullConfig in nullConfigs)
                    nullConfig.DimensioningTemplate = new DimensioningConfigItem();

            _assemblyViewConfigItems.ForEach(x => { x.DimensioningTemplate.SetAllTemplates(allTemplates); });

            allTemplates = TaggingRepository.GetAllTaggingConfigs();
            // SetDoc runs on every item before SetTaggingConfigurations, so the items hold the
            // document while their tagging configurations are assigned.
            _assemblyViewConfigItems.ForEach(x =>
            {
                x.SetDoc(doc);
            });
            _assemblyViewConfigItems.ForEach(x => { x.SetTaggingConfigurations(allTemplates); });
        }
        catch
        {
            // ignored
        }
    }

    /// <param name="doc"> current document </param>
    /// <returns> All view templates of the document, cached. </returns>
    public static List<ElementAndIdAndName> InitAllViewTemplates(Document doc)
    {
        // WorkshopCache.AllViewTemplatesKey is the cache key, and InitAllViewTemplatesInner is the
        // factory that builds the list for doc.
        return CacheManager.Get<List<ElementAndIdAndName>>(WorkshopCache.AllViewTemplatesKey,
            () => { return InitAllViewTemplatesInner(doc); });
    }

    /// <summary>
    /// Retrieves a list of all view templates in the given document.
    /// </summary>
    /// <param name="doc">The document</param>
    /// <returns>A list of all view templates</returns>
    public static List<ElementAndIdAndName> InitAllViewTemplatesInner(Document doc)
    {
        var allTemplates = new List<ElementAndIdAndName>();
        var viewTemplates = ViewUtils.GetViewTemplatesInDocument(doc);
        // View templates whose name is null, empty or whitespace are skipped.
        if (viewTemplates != null && viewTemplates.Count > 0)
            foreach (var dif in viewTemplates)
                if (!string.IsNullOrWhiteSpace(dif.Name))
                    allTemplates.Add(new ElementAndIdAndName(dif));

        var schedules =
            ScheduleTemplateConfigItem.GetAllTemplatesInProject(doc, false);
        allTemplates.AddRange(schedules);

        var legends =
            LegendConfigItem.GetAllLegendsInProject(doc, false);
        allTemplates.AddRange(legends);

        var allSheetTemplateConfigItem = new SheetTemplateConfigItem();
        allSheetTemplateConfigItem.Init(doc, false);
        allTemplates.AddRange(allSheetTemplateConfigItem.AllTemplates);
        // Invalid-id entries are removed before the "No Template" entry is added. The result
        // therefore holds exactly one InvalidElementId entry, the localized "no template" caption.
        allTemplates.RemoveAll(x => x.ElementID == ElementId.InvalidElementId);
        allTemplates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId,
            Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
        // Sorting by Name puts the "no template" entry among the others by its caption.
        allTemplates = allTemplates.OrderBy(x => x.Name).ToList();

        return allTemplates;
    }

    /// <summary>
    /// Writes this object as XML. With the split flag on, the folder depends on the display unit:
    /// for example, imperial units give root + "\Imperial\AssemblyViewsConfig.xml", and metric
    /// gives root + "\Metric\AssemblyViewsConfig.xml". Otherwise ApplicationData.SerializeXml
    /// receives only the file name. Every exception is swallowed, so a failed save goes unreported.
    /// </summary>
    public void Persist()
    {
        try
        {
            if (ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                var pathRoot = ApplicationData.GetApplicationDataAndToolFolder();
                // The metric path is the starting value and is replaced when the display unit is
                // imperial.
                var pathToMetric = pathRoot + "\\Metric\\" + _configFileName;
                if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                {
                    var pathToImperial = pathRoot + "\\Imperial\\" + _configFileName;
                    pathToMetric = pathToImperial;
                }
                ApplicationData.SerializeXmlWithPath(this, pathToMetric);
            }
            else
            {
                ApplicationData.SerializeXml(this, _configFileName);
            }
        }
        catch
        {
            //  ignored
        }
    }

    private static string _configFileName = "AssemblyViewsConfig.xml";
    /// <summary>
    /// Public static switch, false unless other code sets it. It selects the per-unit folders in
    /// Persist and GetConfig.
    /// </summary>
    public static bool ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;

    /// <summary>
    /// Builds the same per-unit path as Persist for any file name. For example, with imperial
    /// units, "a.xml" becomes root + "\Imperial\a.xml". Any other display unit gives root +
    /// "\Metric\a.xml".
    /// </summary>
    public static string GetPathToMetricImperial(string fileName)
    {
        var pathRoot = ApplicationData.GetApplicationDataAndToolFolder();
        var pathToMetric = pathRoot + "\\Metric\\" + fileName;
        if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
        {
            var pathToImperial = pathRoot + "\\Imperial\\" + fileName;            
            pathToMetric = pathToImperial;
        }
        return pathToMetric;
    }

    /// <summary>
    ///    @return AssemblyViewConfig, it tries to read the saved configuration file, when fail return default!
    /// </summary>
    /// <param name="doc"> </param>
    /// <returns> </returns>
    public static AssemblyViewConfig GetConfig(Document doc)
    {
        try
        {
            AssemblyViewConfig fromXml = null;
            if (ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                var pathRoot = ApplicationData.GetApplicationDataAndToolFolder();
                var pathToMetric = pathRoot + "\\Metric\\"+_configFileName;
                if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                {
                    var pathToImperial = pathRoot + "\\Imperial\\" + _configFileName;
                    pathToMetric = pathToImperial;
                }
                fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), pathToMetric) as AssemblyViewConfig;
                // The fallback with separate unit folders reads the file straight under the
                // configured library path, with no unit subfolder.
                if (fromXml == null)
                {
                    try
                    {
                        pathToMetric = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.4MG.LibraryPathFull") + "\\"+_configFileName;
                        fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), pathToMetric) as AssemblyViewConfig;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), _configFileName) as AssemblyViewConfig;
                // The fallback without separate unit folders appends "Metric\" to the configured
                // library path, whatever the current display unit is.
                if (fromXml == null)
                {
                    try
                    {
                        var pathToMetric = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.4MG.LibraryPath")+"Metric\\"+ _configFileName;                        
                        fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), pathToMetric) as AssemblyViewConfig;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (fromXml != null)
            {
                // SetDoc failures are ignored here, so PostGet and the template refresh still run
                // on a partly prepared config.
                try
                {                
                    fromXml.AssemblyViewConfigItems.ForEach(x => x.SetDoc(doc));
                }
                catch
                {
                }
                PostGet(fromXml);
                fromXml.SetAllViewTemplates(doc);
                return fromXml;
            }
        }
        catch
        {
            //No file there or no saved configuration
        }

        var assemblyViewConfig = new AssemblyViewConfig();
        assemblyViewConfig.InitDefault(doc);
        PostGet(assemblyViewConfig);
        assemblyViewConfig.SetAllViewTemplates(doc);
        return assemblyViewConfig;
    }

    /// <summary>
    ///    Organizes/Modifies items after deserialization from xml persisted in AppData.
    /// </summary>
    /// <param name="fromXml"> </param>
    public static void PostGet(AssemblyViewConfig fromXml)
    {
        try
        {
            var sheets = fromXml.AssemblyViewConfigItems.FindAll(x => x is AssemblyViewSheetConfigItem);
            fromXml.AssemblyViewConfigItems.RemoveAll(x => x is AssemblyViewSheetConfigItem);
            fromXml.AssemblyViewConfigItems.AddRange(sheets);

            fromXml.AssemblyViewConfigItems.ForEach(x =>
            {
                // A null ViewName makes Trim throw. The outer catch absorbs it, and items after it
                // keep their untrimmed names.
                if (x != null)
                    x.ViewName = x.ViewName.Trim();
            });
        }
        catch { }
    }

    #endregion

    #region Properties

    /// <summary>
    /// GroupName and TAG always return "Assembly". Their setters discard the value, and XmlIgnore
    /// keeps both out of the file.
    /// </summary>
    [XmlIgnore]
    public string GroupName
    {
        get => "Assembly";
        set { }
    }

    [XmlIgnore]
    public bool IsVisible
    {
        get => _isVisible;
        set => _isVisible = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [XmlIgnore]
    public string TAG
    {
        get => GroupName;
        set { }
    }

    /// <summary>
    /// Part of the persisted XML, since it has no XmlIgnore.
    /// </summary>
    public string DisplayName { get; set; }
    /// <summary>
    ///    Used internally to know what stud type creates assembly
    /// </summary>
    public StudType StudsType
    {
        get => _studsType;
        set => _studsType = value;
    }
    public AssemblyViewSheetConfigItem SheetConfig
    {
        get => _sheetConfig;
        set => _sheetConfig = value;
    }

    public List<AssemblyViewConfigItem> AssemblyViewConfigItems
    {
        get => _assemblyViewConfigItems;
        set => _assemblyViewConfigItems = value;
    }

    /// <summary>
    /// Each assignment, including the one made by XML deserialization, calls
    /// SynchronizeSelectedWithAvailabale on the new model. Assigning null throws there.
    /// </summary>
    public DetailViewNameModel DetailViewNameSettings
    {
        get
        {
            return _detailViewNameSettings;
        }
        set
        {
            _detailViewNameSettings = value;
            _detailViewNameSettings.SynchronizeSelectedWithAvailabale();
        }
    }
    /// <summary>
    /// Turning this on clears LeaveAssemblyOriginAsItIs, since the two options exclude each other.
    /// That setter receives false, so it does not clear this flag back.
    /// </summary>
    public bool FlipFrontView
    {
        get => _flipFrontView;
        set
        {
            _flipFrontView = value;
            if (_flipFrontView)
                if (LeaveAssemblyOriginAsItIs)
                {
                    LeaveAssemblyOriginAsItIs = false;
                    OnPropertyChanged("LeaveAssemblyOriginAsItIs");
                }
        }
    }
    public bool AlwaysCalculateRebarMass
    {
        get => _alwaysCalculateRebarMass;
        set => _alwaysCalculateRebarMass = value;
    }

    public bool CreateRebarImages { get; set; }

    public bool InsertGravityPoint
    {
        get => _insertGravityPoint;
        set => _insertGravityPoint = value;
    }
    /// <summary>
    /// Excludes LeaveAssemblyOriginAsItIs in the same way as FlipFrontView. The nested setter call
    /// ends there because false triggers no further clearing.
    /// </summary>
    public bool ReverseFrontBackViews
    {
        get => _reverseFrontBackViews;
        set
        {
            _reverseFrontBackViews = value;
            if (_reverseFrontBackViews)
                if (LeaveAssemblyOriginAsItIs)
                {
                    LeaveAssemblyOriginAsItIs = false;
                    OnPropertyChanged("LeaveAssemblyOriginAsItIs");
                }
            OnPropertyChanged(nameof(ReverseFrontBackViews));
        }
    }

    /// <summary>
    /// Turning this on clears both ReverseFrontBackViews and FlipFrontView. Their setters then
    /// receive false and do not touch this flag again, so the calls do not loop.
    /// </summary>
    public bool LeaveAssemblyOriginAsItIs
    {
        get => _leaveAssemblyOriginAsItIs;
        set
        {
            _leaveAssemblyOriginAsItIs = value;
            if (_leaveAssemblyOriginAsItIs)
                if (ReverseFrontBackViews || FlipFrontView)
                {
                    ReverseFrontBackViews = false;
                    FlipFrontView = false;
                    OnPropertyChanged("ReverseFrontBackViews");
                    OnPropertyChanged("FlipFrontView");
                }

            OnPropertyChanged(nameof(LeaveAssemblyOriginAsItIs));
        }
    }
    public bool ReverseFloorTopBottomViews
    {
        get => _reverseFloorTopBottomViews;
        set
        {
            _reverseFloorTopBottomViews = value;
            OnPropertyChanged(nameof(ReverseFloorTopBottomViews));
        }
    }

    public bool ReverseGenericModelTopBottomViews
    {
        get => _reverseGenericModelTopBottomViews;
        set
        {
            _reverseGenericModelTopBottomViews = value;
            OnPropertyChanged(nameof(ReverseGenericModelTopBottomViews));
        }
    }

    /// <summary>
    /// Not persisted, so every load returns the field default of 1.5.
    /// </summary>
    [XmlIgnore]
    public double CropViewExtensionFactor
    {
        get => _cropViewExtensionFactor;
        set => _cropViewExtensionFactor = value;
    }

    /// <summary>
    /// Not persisted either, so every load returns the field default of 2.
    /// </summary>
    [XmlIgnore]
    public int CropViewNumberOfDiemnsions
    {
        get => _cropViewNumberOfDiemnsions;
        set => _cropViewNumberOfDiemnsions = value;
    }

    public bool TagWithLeaders
    {
        get => _tagWithLeaders;
        set => _tagWithLeaders = value;
    }
    public bool AvoidTagOverlap { get; set; }
    public bool TransferAnnotationsFromTemplateSheet { get; set; }
    /// <summary>
    /// ExtendViewers and ShrinkViewers exclude each other. Setting one to true sets the other to
    /// false through its setter, which stops there because its value is false.
    /// </summary>
    public bool ExtendViewers
    {
        get => _extendViewers;
        set
        {
            _extendViewers = value;
            if (value)
                if (ShrinkViewers)
                    ShrinkViewers = false;
            OnPropertyChanged("ExtendViewers");
        }
    }
    public bool ShrinkViewers
    {
        get => _shrinkViewers;
        set
        {
            _shrinkViewers = value;
            if (value)
                if (ExtendViewers)
                    ExtendViewers = false;
            OnPropertyChanged("ShrinkViewers");
        }
    }
    public bool RotateViews90
    {
        get => _rotateViews90;
        set => _rotateViews90 = value;
    }
    /// <summary>
    /// The incoming value is first passed through MigrateMinusRotate180IfNeeded. Any result other
    /// than None then resets every item's own rotation to None, so the config-wide rotation
    /// replaces per-item rotations. This assumes the item list is already set; a null list makes
    /// ForEach throw.
    /// </summary>
    public ViewSectionRotation ViewSectionRotationType
    {
        get => _viewSectionRotationType;
        set
        {
            _viewSectionRotationType = value;
            _viewSectionRotationType = _viewSectionRotationType.MigrateMinusRotate180IfNeeded();
            OnPropertyChanged("ViewSectionRotationType");
            if (_viewSectionRotationType != ViewSectionRotation.None)
            {
                _assemblyViewConfigItems.ForEach(x => x.ViewSectionRotationType = ViewSectionRotation.None);
            }
            
        }
    }
    public bool CreateDetailViewsOnlyForPrimaryAssembly
    {
        get => _createDetailViewsOnlyForPrimaryAssembly;
        set => _createDetailViewsOnlyForPrimaryAssembly = value;
    }
    public bool CreateDetailViewsLaterWithOtherCommand
    {
        get => _createDetailViewsLaterWithOtherCommand;
        set => _createDetailViewsLaterWithOtherCommand = value;
    }
    public bool PersistConfigurationAssemblyWasCreatedWith
    {
        get => _persistConfigurationAssemblyWasCreatedWith;
        set => _persistConfigurationAssemblyWasCreatedWith = value;
    }

    /// <summary>
    /// UI-facing view of IncludeOpeningsToAssembly. It reads true only while the option is enabled
    /// for the current include type, but keeps the stored value. For example, with
    /// NestedAndHostedFamilies selected, it reads false even if IncludeOpeningsToAssembly is true.
    /// </summary>
    [XmlIgnore]
    public bool IncludeOpeningsToAssemblyXaml
    {
        get => _includeOpeningsToAssembly && IncludeOpeningsToAssemblyIsEnabled;
        set => _includeOpeningsToAssembly = value;
    }

    public bool IncludeOpeningsToAssembly
    {
        get => _includeOpeningsToAssembly;
        set => _includeOpeningsToAssembly = value;
    }
    public IncludeInAssemblyType IncludeInAssembly
    {
        get => _includeInAssemblyType;
        set
        {
            // Enablement is recomputed only on an actual change of include type. Re-assigning the
            // same value leaves IncludeOpeningsToAssemblyIsEnabled as it is.
            if (_includeInAssemblyType != value)
            {
                if (DontIncludeOpeningsToAssembly(value))
                {
                    if (IncludeOpeningsToAssemblyIsEnabled)
                        IncludeOpeningsToAssemblyIsEnabled = false;
                }
                else
                {
                    if (!IncludeOpeningsToAssemblyIsEnabled)
                        IncludeOpeningsToAssemblyIsEnabled = true;
                }
                OnPropertyChanged(nameof(IncludeOpeningsToAssemblyIsEnabled));
            }
            _includeInAssemblyType = value;
            // The Xaml property's value depends on the enable flag, so its change is raised
            // together with IncludeInAssembly.
            OnPropertyChanged(nameof(IncludeOpeningsToAssemblyXaml));
            OnPropertyChanged(nameof(IncludeInAssembly));
        }
    }

    /// <summary>
    /// True for NestedAndHostedFamilies and LeaveAsItIs. These two types disable the openings
    /// option in IncludeInAssembly's setter.
    /// </summary>
    public bool DontIncludeOpeningsToAssembly(IncludeInAssemblyType value)
    {
        return value == IncludeInAssemblyType.NestedAndHostedFamilies || value == IncludeInAssemblyType.LeaveAsItIs;
    }

    public bool Lock3DViews { get; set; }
    public bool Sync3DViewsOrientationFromTemplate { get; set; }
    public bool MoveSectionsBetweenAssemblieAndFirstDiemnsionInFrontView { get; set; }
    public bool PlaceSpotDimensionsInFrontView { get; set; }

    #endregion

    #region public methods

    public void OnPropertyChanged(string name)
    {
        // Copying the handler to a local means a subscriber removed between the null check and the
        // call cannot cause a null invocation.
        var handler = PropertyChanged;
        if (handler != null)
            handler(this, new PropertyChangedEventArgs(name));
    }

    #endregion

    #region Other

    /// <summary>
    /// In the framing tool, the match uses the view's persisted AssemblyViewInfo and may return
    /// null. Otherwise, the first item UniqueComparer considers equal to the view is returned. When
    /// none matches, First throws and the catch turns that into null.
    /// </summary>
    public AssemblyViewConfigItem GetViewParameters(View v)
    {
        try
        {
            if (UniqueComparer.IsFramingTool && v != null)
            {
                var viewInfo = AssemblyViewInfo.GetPersisted(v);
                return GetViewParameters(viewInfo, v);
            }

            return AssemblyViewConfigItems.First(x => UniqueComparer.IsEqual(x, v));
        }
        catch
        {
        }

        return null;
    }

    public IViewConfigItem GetIViewParameters(View v)
    {
        return GetViewParameters(v);
    }

    /// <summary>
    /// Finds the config item for a view, using the persisted info to decide between several
    /// candidates. One match is returned directly. With several, the first whose view template id
    /// equals viewInfo.ViewTemplateId wins. For example, two front elevations with templates A and
    /// B, and a view saved with B, resolve to the B item. Returns null for no match, no template
    /// match, or missing viewInfo.
    /// </summary>
    private AssemblyViewConfigItem GetViewParameters(AssemblyViewInfo viewInfo, View v)
    {
        try
        {
            if (viewInfo != null)
            {
                var viewConfigs = AssemblyViewConfigItems.FindAll(x => UniqueComparer.IsEqual(x, v));
                if (viewConfigs.Any())
                {
                    if (viewConfigs.Count == 1)
                        return viewConfigs.First();

                    var templateMatches = viewConfigs.FindAll(x =>
                        x.ViewTemplate != null && x.ViewTemplate.ViewTemplateID == viewInfo.ViewTemplateId);
                    if (templateMatches.Any())
                        return templateMatches.First();
                }
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Gives every clone after the first a free view number, so only clones[0] keeps its number.
    /// The list passed as allItemsOfSameViewType holds the same objects. Each new number is
    /// therefore visible to the next GetFreeViewNumber call, and no two clones get the same value.
    /// </summary>
    private void FixEqualViewConfigItems(List<AssemblyViewConfigItem> clones, List<AssemblyViewConfigItem> allItemsOfSameViewType)
    {
        if (clones.Count>1)
        {
            // While this flag is set, IsAllItemsUniquelyComparable skips duplicate detection and
            // goes straight to the sheet template check. The finally block clears the flag even if
            // an assignment throws.
            FixingViewNumbersActive = true;
            try
            {
                for (var i = 1; i < clones.Count; i++)
                {
                    clones[i].ViewNumber = GetFreeViewNumber(allItemsOfSameViewType);
                }
            }
            finally 
            {
                FixingViewNumbersActive = false;
            }
        }
    }

    /// <summary>
    /// Walks the enum values in order and returns the first that no item in the group uses. When
    /// all values are taken, it returns One, which then duplicates an existing number.
    /// </summary>
    private static AssemblyViewViewNumberId GetFreeViewNumber(List<AssemblyViewConfigItem> allItemsOfSameViewType)
    {
        foreach (AssemblyViewViewNumberId number in Enum.GetValues(typeof(AssemblyViewViewNumberId)))
        {
            if (allItemsOfSameViewType.All(x=>x.ViewNumber != number))                
                return number;

        }
        return AssemblyViewViewNumberId.One;

    }

    private bool FixingViewNumbersActive = false;

    /// <summary>
    /// Checks every active item, apart from Invalid and Legend, for duplicates within its view
    /// type. Clones get fresh view numbers first, and only items still equal after that are flagged
    /// and reported. Sheets get their own rules based on templates and number prefix and postfix.
    /// Returns false after showing a warning. If none are found, or anything throws, or renumbering
    /// is in progress, the result comes from CheckSheetTemplates.
    /// </summary>
    public bool IsAllItemsUniquelyComparable(Document doc, string currentConfigName)
    {
        try
        {
            if (!FixingViewNumbersActive)
            {
                var equalityComparer = UniqueComparer.GetComparer();
                // Shallow copy used as the search pool. Reported duplicate groups are removed from
                // it, so a later item of the same group does not report that group again.
                var assemblyViewConfigItemsClone = new List<AssemblyViewConfigItem>(AssemblyViewConfigItems);

                AssemblyViewConfigItems.ForEach(x =>
                {
                    // Duplicate flags are reset on every check, so flags from an earlier run do
                    // not carry over.
                    x.IsDuplicateConfigItem = false;
                    x.IsDuplicateSheetNameConfigItem = false;
                });

                var viewTypeGroups = AssemblyViewConfigItems
                    .Where(item => item.IsCreateViewOrCreateFreeView())
                    .Where(item => item.AssemblieViewType != RevitAssemblyViewType.Invalid && item.AssemblieViewType != RevitAssemblyViewType.Legend)
                    .GroupBy(item => item.AssemblieViewType)
                    .Select(g => g);

                var onlySheet = false;
                var alDuplicatedConfigs = new List<List<AssemblyViewConfigItem>>();
                foreach (var viewTypeGroup in viewTypeGroups)
                {
                    foreach (var item in viewTypeGroup)
                    {
                        // The pool includes the item itself, so a count above 1 means at least one
                        // other item is equal to it.
                        var equalItems = assemblyViewConfigItemsClone.FindAll(x => equalityComparer(item, x, doc));
                        if (equalItems.Count > 1)
                        {
                            if (item.AssemblieViewType == RevitAssemblyViewType.Sheet)
                                try
                                {
                                    // Sheets that all lack a template can still be told apart by
                                    // prefix or postfix. If no sheet template tagged with
                                    // currentConfigName exists and none of them has an empty
                                    // prefix and postfix, the group is accepted as distinct.
                                    if (equalItems.All(x => x.ViewTemplate.ViewTemplateId ==
                                                      ElementId.InvalidElementId))
                                        if (equalItems[0].ViewTemplate.AllViewTemplates
                                                .FindAll(x => x.Elem is ViewSheet)
                                                .Where(x => x.AditionalData == currentConfigName)
                                                .ToList().Count == 0)
                                            if (!equalItems.Any(
                                                    UniqueComparer.IsSheetNumberPrefixAndPostfixEmpty))
                                                continue;

                                    // Otherwise, only sheets with no template and an empty prefix
                                    // and postfix count as sheet-name duplicates, and the group
                                    // shrinks to them. If none remain, the group is accepted.
                                    equalItems.Where(UniqueComparer.IsNoTemplateAndSheetNumberPrefixAndPostfixEmpty)
                                        .ForEachExt(x => x.IsDuplicateSheetNameConfigItem = true);

                                    equalItems.RemoveAll(x => !x.IsDuplicateSheetNameConfigItem);

                                    if (equalItems.Count == 0)
                                        continue;
                                }
                                catch
                                {
                                }
                            // After renumbering, the equality search runs again, and only items
                            // that still compare equal are flagged and reported.
                            FixEqualViewConfigItems(equalItems, viewTypeGroup.ToList());
                            equalItems = assemblyViewConfigItemsClone.FindAll(x => equalityComparer(item, x, doc));
                            if (equalItems.Count > 1)
                            {
                                AssemblyViewConfigItems.FindAll(x => equalityComparer(item, x, doc))
                                    .ForEach(x => x.IsDuplicateConfigItem = true);
                                // Sheet-name duplicates have IsDuplicateConfigItem cleared again,
                                // so they carry only the sheet-specific flag.
                                AssemblyViewConfigItems.Where(x => x.IsDuplicateSheetNameConfigItem)
                                    .ForEachExt(x => x.IsDuplicateConfigItem = false);
                                alDuplicatedConfigs.Add(equalItems);                                
                                equalItems.ForEach(x => assemblyViewConfigItemsClone.Remove(x));
                            }
                        }
                    }
                }

                // The sheet-specific message is chosen only when there is exactly one duplicate
                // group, it is a sheet group, and at least one of its items has an empty number
                // prefix and postfix.
                onlySheet = alDuplicatedConfigs.Count == 1 && alDuplicatedConfigs[0].Any() &&
                    alDuplicatedConfigs[0][0].AssemblieViewType == RevitAssemblyViewType.Sheet &&
                    alDuplicatedConfigs[0].Any(UniqueComparer.IsSheetNumberPrefixAndPostfixEmpty);

                if (alDuplicatedConfigs.Count > 0)
                {
                    var str = Localization.GetString("messageConfigurationContainsDuplicateItems",
                        "Configuration contains duplicate items!\n\nSame assembly views must have different View templates.");
                    if (onlySheet)
                        str = Localization.GetString("messageConfigurationContainsDuplicateItemsSheets",
                            "Configuration contains duplicate items!\n\nSheet Number Postfix must be set.");
                    MessageBoxUtilities.ShowMessage1(str, MessageBoxIcon.Warning, true);
                    return false;
                }
            }
        }
        catch
        {
        }

        return CheckSheetTemplates(doc);
    }

    /// <summary>
    /// Runs only when more than one sheet item is active. Each item's template is resolved to a
    /// ViewSheet, and items whose template is missing or not a sheet are left out of the clash
    /// check.
    /// </summary>
    private bool CheckSheetTemplates(Document doc)
    {
        try
        {
            // Clears the flags again before the sheet clash check sets its own, because this
            // method is also reached directly while renumbering is in progress.
            AssemblyViewConfigItems.ForEach(x =>
            {
                x.IsDuplicateConfigItem = false;
                x.IsDuplicateSheetNameConfigItem = false;
            });

            var activeSheetItems = AssemblyViewConfigItems
                .Where(item => item.IsCreateViewOrCreateFreeView())
                .Where(item => item.AssemblieViewType == RevitAssemblyViewType.Sheet);


            if (activeSheetItems.Count() > 1)
            {
                var allSheetTemplates = new List<Tuple<AssemblyViewConfigItem, ViewSheet>>();
                foreach (var viewConfigItem in activeSheetItems)
                    if (viewConfigItem != null && viewConfigItem.ViewTemplate != null)
                    {
                        var sht = viewConfigItem.ViewTemplate.GetViewTemplate(doc) as ViewSheet;
                        if (sht != null)
                            allSheetTemplates.Add(new Tuple<AssemblyViewConfigItem, ViewSheet>(viewConfigItem, sht));
                    }

                return CheckSheetTemplates(allSheetTemplates);
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Two sheet templates clash when a section view on one equals a section view on the other. The
    /// framing tool compares by extended data; otherwise UniqueComparer.IsEqual is used. Only the
    /// first clashing pair is marked as duplicate before both loops stop. Returns true when no
    /// clash is found.
    /// </summary>
    private static bool CheckSheetTemplates(List<Tuple<AssemblyViewConfigItem, ViewSheet>> allSheetTemplates)
    {
        var clashFound = false;
        try
        {
            if (allSheetTemplates.Count > 0)
            {
                var alTemplateViews = new List<Tuple<AssemblyViewConfigItem, List<View>>>();
                foreach (var sht in allSheetTemplates)
                {
                    var items = SheetUtilities.GetViewsOnSheet(sht.Item2);
                    if (items != null && items.Count > 0)
                    {
                        // Only section views take part. Non-section views on a sheet are never
                        // compared.
                        items.RemoveAll(x =>
                            !AssemblyViewTypeUtiltes.IsSectionView(AssemblyViewConfigItem.GetViewType(x)));
                        if (items.Count > 0)
                            alTemplateViews.Add(new Tuple<AssemblyViewConfigItem, List<View>>(sht.Item1, items));
                    }
                }

                for (var i = 0; i < alTemplateViews.Count - 1; i++)
                {
                    for (var k = i + 1; k < alTemplateViews.Count; k++)
                    {
                        // clashFound is overwritten for each pair, but the break right after a
                        // true result keeps it true once any clash is found.
                        if (UniqueComparer.IsFramingTool)
                        {
                            clashFound = alTemplateViews[k].Item2.Any(x =>
                                alTemplateViews[i].Item2.Any(y => UniqueComparer.IsEqualExtendedData(x, y)));
                        }
                        else
                        {
                            clashFound = alTemplateViews[k].Item2.Any(x =>
                                alTemplateViews[i].Item2.Any(y => UniqueComparer.IsEqual(x, y)));
                        }

                        if (clashFound)
                        {
                            alTemplateViews[i].Item1.IsDuplicateConfigItem = true;
                            alTemplateViews[k].Item1.IsDuplicateConfigItem = true;
                            break;
                        }
                    }

                    if (clashFound)
                        break;
                }

                if (clashFound)
                {
                    var str = Localization.GetString("globalMessageSheetContainsDuplicateViews");
                    var progressBarShown = false;
                    // The progress bar is hidden while the warning is shown and shown again
                    // afterwards, only if it was visible before.
                    if (Progress.IsShown)
                    {
                        progressBarShown = true;
                        Progress.Hide();
                    }

                    MessageBoxUtilities.ShowMessage1(str, MessageBoxIcon.Warning);
                    if (progressBarShown)
                        Progress.Show();
                }
            }
        }
        catch
        {
        }

        return !clashFound;
    }

    /// <summary>
    /// Checks a plain list of sheets by pairing each with one shared placeholder item. The result
    /// is the inverse of the private overload: true means a clash was found. It also returns false
    /// if building the list throws.
    /// </summary>
    public static bool CheckSheetTemplates(Document doc, List<ViewSheet> sheetTemplates)
    {
        var clashFound = false;
        try
        {
            var placeholderItem = new AssemblyViewConfigItem();
            var allSheetTemplates = new List<Tuple<AssemblyViewConfigItem, ViewSheet>>();
            sheetTemplates.ForEach(x => allSheetTemplates.Add(new Tuple<AssemblyViewConfigItem, ViewSheet>(placeholderItem, x)));
            return !CheckSheetTemplates(allSheetTemplates);
        }
        catch
        {
        }

        return clashFound;
    }

    /// <summary>
    /// Resolves the view of each active legend item configured for assembly views. Items whose
    /// template cannot be resolved are skipped. If an exception occurs, the legends collected so
    /// far are returned.
    /// </summary>
    public List<View> GetLegendViewsTemplates(Document currentDocument)
    {
        var legendsViews = new List<View>();
        try
        {
            var legendsConfigs = AssemblyViewConfigItems.FindAll(x =>
                x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView) &&
                x.AssemblieViewType == RevitAssemblyViewType.Legend);
            foreach (var item in legendsConfigs)
                if (item.ViewTemplate != null)
                {
                    var vw = item.ViewTemplate.GetViewTemplate(currentDocument, null, item, null);
                    if (vw != null)
                        legendsViews.Add(vw);
                }
        }
        catch
        {
            //different ex-s, could be that some of legends/views don't exist anymore but are still selected in config                
        }

        return legendsViews;
    }

    /// <summary>
    /// Returns each item's dimensioning GUID once, in first-seen order. For example, items with
    /// GUIDs A, B, A give [A, B]. An item with a null DimensioningTemplate throws.
    /// </summary>
    public IEnumerable<GuidAndName> GetDistinctDimensionConfigItems()
    {
        var ls = new List<GuidAndName>();

        foreach (var item in AssemblyViewConfigItems)
        {
            var id = item.DimensioningTemplate.DimensioningGUID;
            if (ls.All(i => i.GUID != id.GUID))
                ls.Add(id);
        }

        return ls;
    }

    /// <summary>
    /// Maps each dimensionable item's dimensioning GUID to the matching settings VM, keeping each
    /// VM once by reference in first-seen order. GUIDs with no matching VM are skipped.
    /// </summary>
    public List<SmartAssembliesSettingsVM> GetDistinctDimensionConfigs(
        IEnumerable<SmartAssembliesSettingsVM> dimensionConfigs)
    {
        var ls = new List<SmartAssembliesSettingsVM>();

        foreach (var item in AssemblyViewConfigItems.Where(v => v.IsViewDimensionable()))
        {
            var id = item.DimensioningTemplate.DimensioningGUID;
            var dimensionConfig = dimensionConfigs.FirstOrDefault(dc => dc.GUID == id.GUID);

            if (dimensionConfig != null)
                if (ls.All(dc => dc != dimensionConfig))
                    ls.Add(dimensionConfig);
        }

        return ls;
    }

    #endregion

    #region Reverse front/back views

    /// <summary>
    /// For a framing host, the decision is made on its ParentHost. A null frameHost gives false.
    /// </summary>
    public bool GetReverseFrontBackViews(FramingHost frameHost)
    {
        if (frameHost != null)
            return GetReverseFrontBackViews(frameHost.ParentHost);
        return false;
    }

    /// <summary>
    /// True only when ReverseFrontBackViews is on and the element is a Wall. A null element is not
    /// a Wall, so it gives false.
    /// </summary>
    public bool GetReverseFrontBackViews(Element frameHost)
    {
        return ReverseFrontBackViews && frameHost is Wall;
    }

    #endregion
}
