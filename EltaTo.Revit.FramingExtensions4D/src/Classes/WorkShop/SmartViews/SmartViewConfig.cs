/*
 * Holds the smart-view configuration for assemblies and exposes it to a bound UI through
 * INotifyPropertyChanged. The configuration has a sheet item, a list of per-view items,
 * view-naming settings and many option flags. GetConfig reads it from XML; if nothing loads, it
 * builds defaults with InitDefault. It then runs PostGet and SetAllViewTemplates, which give each
 * item its view template, view type, crop-settings views and document. Persist writes it back to
 * the same location. GetViewConfigItem matches a Revit view to an item through UniqueComparer, and
 * IsAllItemsUniquelyComparable flags items that would match the same view with the same template.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using EltaTo.Wpf.Extensions.ObservableCollections;

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// Registers AssemblyViewSheetConfigItem as a known type for the XmlSerializer-based reading
    /// and writing done in Persist and GetConfig.
    /// </summary>
    [XmlInclude(typeof(AssemblyViewSheetConfigItem))]
    public class SmartViewConfig : IRuleParameterExtendedProvider, INotifyPropertyChanged, IViewConfig
    {
        #region

        /// <summary>
        /// Static switch shared by every instance. When true, Persist and GetConfig use a Metric or
        /// Imperial subfolder chosen by GLOBAL_PARAMETERS.DUT. When false, they use one file named
        /// by _configFileName.
        /// </summary>
        public static bool ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;

        /// <summary>
        /// Not serialized; the items receive the document separately through SetDoc.
        /// </summary>
        [XmlIgnore] public Document Doc { get; set; }

        /// <summary>
        /// Initialized here, at declaration, so the constructor can filter its AvailableItems.
        /// </summary>
        DetailViewNameModel _detailViewNameSettings = new DetailViewNameModel();
        private ObservableCollection<SmartViewConfigItem> _assemblyViewConfigItems;
        private bool _createDetailViewsLaterWithOtherCommand = true;
        private bool _persistConfigurationAssemblyWasCreatedWith = true;
        private bool _isVisible = true;
        private StudType _studsType = StudType.INVALID;
        /// <summary>
        /// File name used by Persist and GetConfig in both modes; the library fallback in the
        /// single-file mode spells the same name as a literal.
        /// </summary>
        private static string _configFileName = "AssemblyViewsConfig.xml";

        /// <summary>
        /// XmlSerializer also calls this parameterless constructor before it assigns stored
        /// properties, so the default naming model is filtered first and a deserialized one is
        /// filtered again by the DetailViewNameSettings setter.
        /// </summary>
        public SmartViewConfig()
        {
            var availableItems = _detailViewNameSettings.AvailableItems;
            RemoveNonSmartViewDetailViewAvailableItems(ref availableItems);
            _detailViewNameSettings.AvailableItems = availableItems;          
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift the entries still to be visited; e.g. with 5
        /// entries, removing index 3 leaves indices 0 to 2 where they were. The collection is
        /// changed in place, and both callers write it back.
        /// </summary>
        private static void RemoveNonSmartViewDetailViewAvailableItems(ref TrulyObservableCollection<DetailViewNameParameterItem> availableItems)
        {
            for (var i = availableItems.Count - 1; i >= 0; i--)
            {
                if (availableItems[i].Parameter == DetailViewNameParameterItemType.AssemblyMark ||
                    availableItems[i].Parameter == DetailViewNameParameterItemType.AssemblyName)
                {
                    availableItems.RemoveAt(i);
                }
            }
        }

        private AssemblyViewSheetConfigItem _sheetConfig;
        /// <summary>
        /// Created by InitDefault for a default configuration; for a loaded one it comes from the
        /// XML.
        /// </summary>
        public AssemblyViewSheetConfigItem SheetConfig
        {
            get { return _sheetConfig; }
            set
            {
                _sheetConfig = value;
            }
        }

        /// <summary>
        /// Null until InitDefault or deserialization assigns it; the methods below iterate it
        /// inside try blocks.
        /// </summary>
        public ObservableCollection<SmartViewConfigItem> AssemblyViewConfigItems
        {
            get { return _assemblyViewConfigItems; }
            set
            {
                _assemblyViewConfigItems = value;
            }
        }
        /// <summary>
        /// The same collection seen as IList for IViewConfig; it is not serialized and edits
        /// through it change the same items.
        /// </summary>
        [XmlIgnore] public IList<SmartViewConfigItem> IListViewConfigItems => _assemblyViewConfigItems;

        /// <summary>
        /// The value must not be null, because it is dereferenced at once.
        /// </summary>
        public DetailViewNameModel DetailViewNameSettings
        {
            get => _detailViewNameSettings;
            set
            {
                var availableItems = value.AvailableItems;
                RemoveNonSmartViewDetailViewAvailableItems(ref availableItems);
                value.AvailableItems = availableItems;
                _detailViewNameSettings = value;
                // Runs after the filtering, so the synchronization works against the reduced list
                // of available items.
                _detailViewNameSettings.SynchronizeSelectedWithAvailabale();
            }
        }

        #endregion
        #region Init stuff

        /// <summary>
        /// Replaces the item list with seven defaults: 3D ortho, plan detail, section A, section B,
        /// and front, back and top elevations. Each default uses its enum description as its name
        /// and has CreateFreeView set. It also builds a new sheet item bound to doc.
        /// </summary>
        public void InitDefault(Document doc)
        {
            _assemblyViewConfigItems = new ObservableCollection<SmartViewConfigItem>();

            _sheetConfig = new AssemblyViewSheetConfigItem(null,
                    RevitAssemblyViewType.Sheet, true, RevitAssemblyViewType.Sheet.GetDescription(),
                    doc);

            bool createFreeView = true;

            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                        RevitAssemblyViewType.TreeDOrtho, createFreeView, RevitAssemblyViewType.TreeDOrtho.GetDescription()));

            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                        RevitAssemblyViewType.PlanDetail, createFreeView, RevitAssemblyViewType.PlanDetail.GetDescription()));

            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                        RevitAssemblyViewType.DetailSectionA, createFreeView, RevitAssemblyViewType.DetailSectionA.GetDescription()));

            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                        RevitAssemblyViewType.DetailSectionB, createFreeView, RevitAssemblyViewType.DetailSectionB.GetDescription()));

            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                         RevitAssemblyViewType.ElevationFront, createFreeView, RevitAssemblyViewType.ElevationFront.GetDescription()));

            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                        RevitAssemblyViewType.ElevationBack, createFreeView, RevitAssemblyViewType.ElevationBack.GetDescription()));


            _assemblyViewConfigItems.Add(new SmartViewConfigItem(
                       RevitAssemblyViewType.ElevationTop, createFreeView, RevitAssemblyViewType.ElevationTop.GetDescription()));


            // Every default item starts with no section rotation.
            _assemblyViewConfigItems.ForEachExt(x =>
            {
                x.ViewSectionRotationType = ViewSectionRotation.None;
            });             
        }

        /// <summary>
        /// View templates go first: that step creates missing ViewTemplate objects and calls
        /// SetDoc. Each step swallows its own exceptions, so a failure in the first does not stop
        /// the second.
        /// </summary>
        public void SetAllViewTemplates(Document doc)
        {
            GetViewTemplates(doc);
            GetViewTypeTemplates(doc);
        }

        /// <summary>
        /// Get all view templates and crop settings views for the view configuration items
        /// </summary>
        void GetViewTemplates(Document doc)
        {
            // Any exception ends the step silently, which can leave later items without templates,
            // crop views or document.
            try
            {
                //Get all templates
                var allTemplates = InitAllViewTemplates(doc);

                var cfgItems = _assemblyViewConfigItems.Where(x => x != null && x.ViewTemplate == null);
                if (cfgItems != null)
                {
                    // Gives each item that lacks a ViewTemplate a new one for its view type, so
                    // the calls below can dereference ViewTemplate on every item.
                    foreach (var a in cfgItems)
                    {
                        a.ViewTemplate = new ViewTemplateConfigItem(a.AssemblieViewType);
                    }
                }

                // Every item receives the same project-wide template list, filtered by its own
                // view type inside SetAllViewTemplates.
                _assemblyViewConfigItems.ForEachExt(x => x.ViewTemplate.SetAllViewTemplates(doc, allTemplates, x.AssemblieViewType));

                // Crop-settings views are queried once and shared by all items.
                var allCropSettingsTemplates = Utils.GetViewsForCropSettings(doc);
                _assemblyViewConfigItems.ForEachExt(x => x.SetAllCropSettingsTemplates(allCropSettingsTemplates));

                _assemblyViewConfigItems.ForEachExt(x => x.SetDoc(doc));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles view family types. Plan detail, plan detail up, top elevation and bottom
        /// elevation items without a valid type get the first "Detail View" family type. Other
        /// items without one get the first type in the project. The plan and top/bottom items are
        /// then offered only detail-view types when any exist; every other item, and any item still
        /// with an empty list, is offered all types.
        /// </summary>
        void GetViewTypeTemplates(Document doc)
        {
            try
            {
                var allTemplates = ViewTypeConfigItem.GetAllTemplatesInProject(doc, false);
                List<ElementAndIdAndName> customDetailViewTemplates = null;

                // Deferred query: it is re-evaluated at each foreach, so the second loop sees the
                // state left by the first loop's assignments.
                var cfgItems = _assemblyViewConfigItems.Where(x => x != null && (x.ViewTypeTemplate == null || x.ViewTypeTemplate.Id == -1));

                var detailViewTemplates = allTemplates.Where(x => x.Elem is ViewFamilyType && (x.Elem as ViewFamilyType).FamilyName == "Detail View").ToList();
                if (detailViewTemplates != null && detailViewTemplates.Count > 0)
                {
                    // The first matching detail-view type is used for all four plan and top/bottom
                    // view types.
                    var viewFamilyTypeId = detailViewTemplates.FirstOrDefault().ElementID;

                    foreach (var a in cfgItems)
                    {
                        if (a.AssemblieViewType == RevitAssemblyViewType.PlanDetail ||
                            a.AssemblieViewType == RevitAssemblyViewType.PlanDetailUp ||
                            a.AssemblieViewType == RevitAssemblyViewType.ElevationTop ||
                            a.AssemblieViewType == RevitAssemblyViewType.ElevationBottom)
                        {
                            a.ViewTypeTemplate = new ViewTypeConfigItem(viewFamilyTypeId);
                        }
                    }

                    customDetailViewTemplates = detailViewTemplates;
                }

                foreach (var a in cfgItems)
                {
                    if (a != null)
                    {
                        if (a.ViewTypeTemplate == null || a.ViewTypeTemplate.Id == -1)
                        {
                            // If the project yields no types, FirstOrDefault returns null, the
                            // access throws, and the catch ends the method.
                            a.ViewTypeTemplate = new ViewTypeConfigItem(allTemplates.FirstOrDefault().ElementID);
                        }
                    }
                }

                // customDetailViewTemplates stays null when no detail-view type exists, so these
                // items then fall back to the full list.
                _assemblyViewConfigItems.Where(x => x.AssemblieViewType == RevitAssemblyViewType.PlanDetail ||
                                                    x.AssemblieViewType == RevitAssemblyViewType.PlanDetailUp ||
                                                    x.AssemblieViewType == RevitAssemblyViewType.ElevationTop ||
                                                    x.AssemblieViewType == RevitAssemblyViewType.ElevationBottom ).ForEachExt(
                                                                                    x => x.ViewTypeTemplate.SetTemplates(customDetailViewTemplates ?? allTemplates, doc));
                // Catches items whose list is still empty, including all view types outside the
                // four handled above.
                _assemblyViewConfigItems.Where(x => x.ViewTypeTemplate.AllTemplates == null || x.ViewTypeTemplate.AllTemplates.Count == 0).
                                                                            ForEachExt(x => x.ViewTypeTemplate.SetTemplates(allTemplates, doc));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get all templates for dimensions and tagging
        /// </summary>
        public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> allTemplates, Document doc)
        {
            try
            {
                _assemblyViewConfigItems.ForEachExt(x => x.SetDoc(doc));

                var cfgItems = _assemblyViewConfigItems.Where(x => x != null && x.DimensioningTemplateUnitDependent == null);
                if (cfgItems != null)
                {
                    foreach (var a in cfgItems)
                    {
                        // Gives each item missing a dimensioning item a new one, so the next line
                        // can dereference it on every item.
                        a.DimensioningTemplateUnitDependent = new DimensioningConfigItem();
                    }
                }

                _assemblyViewConfigItems.ForEachExt(x => x.DimensioningTemplateUnitDependent.SetAllTemplates(allTemplates));

                // Only the local parameter is reassigned; from here it holds the tagging
                // configurations, and the caller's list is untouched.
                allTemplates = TaggingRepository.GetAllTaggingConfigs();
                _assemblyViewConfigItems.ForEachExt(x => x.SetDoc(doc));
                _assemblyViewConfigItems.ForEachExt(x => x.SetTaggingConfigurations(allTemplates));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Init complete list of view templates from the project
        /// </summary>
        public static List<ElementAndIdAndName> InitAllViewTemplates(Document doc)
        {
            return InitAllViewTemplatesInner(doc);
        }


        /// <summary>
        /// Keeps only named, non-schedule templates, drops any with an invalid id, adds a "no
        /// template" entry and sorts everything by name.
        /// </summary>
        public static List<ElementAndIdAndName> InitAllViewTemplatesInner(Document doc)
        {
            var allTemplates = new List<ElementAndIdAndName>();

            var viewTemplatesInDoc = ViewUtils.GetViewTemplatesInDocument(doc);
            if (viewTemplatesInDoc != null && viewTemplatesInDoc.Count > 0)
            {
                foreach (var a in viewTemplatesInDoc)
                {
                    if (!string.IsNullOrWhiteSpace(a.Name) && !(a is ViewSchedule))    //we don't want schedules as templates
                    {
                        allTemplates.Add(new ElementAndIdAndName(a));
                    }
                }
            }

            // Runs before the placeholder is added, so the placeholder, which also uses
            // InvalidElementId, is not removed.
            allTemplates.RemoveAll(x => x.ElementID == ElementId.InvalidElementId);

            allTemplates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));

            allTemplates = allTemplates.OrderBy(x => x.Name).ToList();

            return allTemplates;
        }


        #endregion

        #region    Smart Views

        /// <summary>
        /// Builds the application data folder plus a Metric subfolder, or an Imperial one when DUT
        /// is IMPERIAL; e.g. "X.xml" gives the folder + "\Imperial\X.xml" for imperial units.
        /// Persist and GetConfig repeat this rule inline.
        /// </summary>
        public static string GetPathToMetricImperial(string fileName)
        {
            var recommendedPath = ApplicationData.GetApplicationDataAndToolFolder() +
                                  $@"\Metric\{fileName}";

            if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
            {
                recommendedPath = ApplicationData.GetApplicationDataAndToolFolder() +
                                  $@"\Imperial\{fileName}";
            }

            return recommendedPath;
        }
        /// <summary>
        /// Returns false if serialization throws and true otherwise. In the single-file mode only
        /// the file name is passed, and ApplicationData picks the folder.
        /// </summary>
        public bool Persist()
        {
            try
            {
                if (ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    var pth = ApplicationData.GetApplicationDataAndToolFolder() +
                                  $@"\Metric\{_configFileName}";
                    if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                    {
                        pth = ApplicationData.GetApplicationDataAndToolFolder() +
                                      $@"\Imperial\{_configFileName}";
                    }
                    ApplicationData.SerializeXmlWithPath(this, pth);

                }
                else
                {
                    ApplicationData.SerializeXml(this, _configFileName);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries up to two sources, then falls back to defaults. Per-unit mode reads the unit
        /// subfolder file, then the file under a library path read from ConfigAppDomain.
        /// Single-file mode reads the file by name, then a Metric file under another library path.
        /// If nothing loads or anything throws, a new InitDefault configuration is used. Either
        /// result gets PostGet and SetAllViewTemplates before it is returned.
        /// </summary>
        public static SmartViewConfig GetConfig(Document doc)
        {
            try
            {
                SmartViewConfig loadedConfig=null;

                if (ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    var pth = ApplicationData.GetApplicationDataAndToolFolder() + $@"\Metric\{_configFileName}";

                    if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                    {
                        pth = ApplicationData.GetApplicationDataAndToolFolder() + $@"\Imperial\{_configFileName}";
                    }

                    loadedConfig = ApplicationData.DeserializeXml(typeof(SmartViewConfig), pth) as SmartViewConfig;

                    if (loadedConfig == null)
                    {
                        try
                        {
                            // The configured path has an empty default; when it is empty the path
                            // becomes just the separator and file name.
                            pth = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.4MG.LibraryPathFull",
                                                       "") + $@"\{_configFileName}";
                            loadedConfig = ApplicationData.DeserializeXml(typeof(SmartViewConfig), pth) as SmartViewConfig;
                        }
                        catch 
                        { 
                        }
                    }
                }
                else
                {
                    loadedConfig = ApplicationData.DeserializeXml(typeof(SmartViewConfig), _configFileName) as SmartViewConfig;
                                     

                    if (loadedConfig == null)
                    {
                        try
                        {
                            // The configured value is joined with no separator, so it must already
                            // end with one for the path to be well formed.
                            var pth = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.4MG.LibraryPath",
                                                       "") + @"Metric\AssemblyViewsConfig.xml";
                            loadedConfig = ApplicationData.DeserializeXml(typeof(SmartViewConfig), pth) as SmartViewConfig;
                        }
                        catch 
                        { 
                        }
                    }
                }
                if (loadedConfig != null)
                {
                    try
                    {
                        // Has its own try so that a loaded file with no item list is still
                        // returned; the later steps catch their own exceptions.
                        loadedConfig.AssemblyViewConfigItems.ForEachExt(x => x.SetDoc(doc));
                    }
                    catch
                    {
                    }
                    PostGet(loadedConfig, doc);
                    loadedConfig.SetAllViewTemplates(doc);
                    return loadedConfig;
                }

            }
            catch
            {
            }


            // Reached when no file loaded or any step above threw.
            var defaultConfig = new SmartViewConfig();
            defaultConfig.InitDefault(doc);
            PostGet(defaultConfig, doc);
            defaultConfig.SetAllViewTemplates(doc);
            return defaultConfig;
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Trims each item's ViewName, so names from the XML compare without surrounding spaces. An
        /// item with a null ViewName throws, and the catch then skips the remaining items.
        /// </summary>
        public static void PostGet(SmartViewConfig fromXml, Document doc)
        {
            try
            {
                var itemsToSwipe = fromXml.AssemblyViewConfigItems.ToList().FindAll(x => false);

                foreach (var a in fromXml.AssemblyViewConfigItems)
                {
                }

                foreach (var a in itemsToSwipe)
                {
                    fromXml.AssemblyViewConfigItems.Add(a);
                }
                fromXml.AssemblyViewConfigItems.ForEachExt(x =>
                {
                    if (x != null)
                    {
                        x.ViewName = x.ViewName.Trim();
                    }
                });
            }
            catch
            {
            }

        }

        /// <summary>
        /// Constant group name. The setter ignores its value, and the property is not serialized.
        /// </summary>
        [XmlIgnore]
        public string GroupName
        {
            get { return "Assembly"; }
            set { }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
            }
        }

        [XmlIgnore]
        public string TAG
        {
            // Mirrors GroupName, so it is always "Assembly".
            get
            {
                return GroupName;
            }

            set { }
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// Starts as StudType.INVALID until a value is set or loaded.
        /// </summary>
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }
        #endregion

        private bool _flipFrontView = false;
        /// <summary>
        /// Front view can be normal and then you need to flip it, or flip it in tha UI if detail is fliped
        /// </summary>
        public bool FlipFrontView
        {
            get { return _flipFrontView; }
            set
            {
                _flipFrontView = value;
            }
        }

        private bool _insertGravityPoint = false;
        public bool InsertGravityPoint
        {
            get { return _insertGravityPoint; }
            set
            {
                _insertGravityPoint = value;
            }
        }

        private bool _reverseFrontBackViews;
        public bool ReverseFrontBackViews
        {
            get { return _reverseFrontBackViews; }
            set
            {
                _reverseFrontBackViews = value;
                // Only some setters raise PropertyChanged; flags such as FlipFrontView or
                // InsertGravityPoint do not update a bound view when changed from code.
                OnPropertyChanged(nameof(ReverseFrontBackViews));
            }
        }



        private bool _reverseFloorTopBottomViews;
        public bool ReverseFloorTopBottomViews
        {
            get { return _reverseFloorTopBottomViews; }
            set
            {
                _reverseFloorTopBottomViews = value;
                OnPropertyChanged(nameof(ReverseFloorTopBottomViews));
            }
        }

        private bool _reverseGenericModelTopBottomViews;
        public bool ReverseGenericModelTopBottomViews
        {
            get { return _reverseGenericModelTopBottomViews; }
            set
            {
                _reverseGenericModelTopBottomViews = value;
                OnPropertyChanged(nameof(ReverseGenericModelTopBottomViews));
            }
        }

        /// <summary>
        /// Not serialized, so every load starts at 1.5 unless code sets it.
        /// </summary>
        private double _cropViewExtensionFactor = 1.5;
        [XmlIgnore]
        public double CropViewExtensionFactor
        {
            get { return _cropViewExtensionFactor; }
            set
            {
                _cropViewExtensionFactor = value;
            }
        }

        /// <summary>
        /// Not serialized; every load starts at 2.
        /// </summary>
        private int _cropViewNumberOfDiemnsions = 2;
        [XmlIgnore]
        public int CropViewNumberOfDiemnsions
        {
            get { return _cropViewNumberOfDiemnsions; }
            set
            {
                _cropViewNumberOfDiemnsions = value;
            }
        }




        private bool _tagWithLeaders = false;
        public bool TagWithLeaders
        {
            get { return _tagWithLeaders; }
            set
            {
                _tagWithLeaders = value;
            }
        }

        /// <summary>
        /// Turning isolation off also clears DimensionIsolatedElement. Each change re-announces
        /// DimensionIsolatedElementVisibility, but no event is raised for IsolateSelected itself.
        /// </summary>
        private bool _isolateSelected;
        public bool IsolateSelected
        {
            get { return _isolateSelected; }
            set
            {
                _isolateSelected = value;

                if (!_isolateSelected)
                {
                    DimensionIsolatedElement = false;
                    OnPropertyChanged(nameof(DimensionIsolatedElement));
                }
                
                OnPropertyChanged(nameof(DimensionIsolatedElementVisibility));
            }
        }

        private bool _isolateSelectedCategories = false;
        public bool IsolateSelectedCategories
        {
            get { return _isolateSelectedCategories; }
            set
            {
                // Turning category isolation on clears DimensionIsolatedElement; e.g. with
                // IsolateSelected true, setting this true makes the visibility flag false and the
                // dimension option false.
                _isolateSelectedCategories = value;
                if (_isolateSelectedCategories)
                {
                    DimensionIsolatedElement = false;
                    OnPropertyChanged(nameof(DimensionIsolatedElement));
                }

                OnPropertyChanged(nameof(DimensionIsolatedElementVisibility));
            }
        }


        private bool _includeHostedElements = false;
        public bool IncludeHostedElements
        {
            get { return _includeHostedElements; }
            set
            {
                _includeHostedElements = value;
            }
        }


        private bool _cropRegionVisible = false;
        public bool CropRegionVisible
        {
            get { return _cropRegionVisible; }
            set
            {
                _cropRegionVisible = value;
            }
        }
       
        public bool IgnoreIdentical { get; set; }
        public bool DimensionIsolatedElement { get; set; }

        [XmlIgnore]
        public bool DimensionIsolatedElementVisibility
        {
            // True only when single-element isolation is on and category isolation is off, the one
            // case where DimensionIsolatedElement is kept.
            get
            {
                return IsolateSelected && !IsolateSelectedCategories;
            }
        }

        /// <summary>
        /// extend hosts to dimension points
        /// </summary>
        private bool _extendViewers;
        /// <summary>
        /// ExtendViewers and ShrinkViewers exclude each other. Setting one true sets the other
        /// false through its property, and that call stops there because it passes false. For
        /// example, with ShrinkViewers on, setting ExtendViewers true raises a ShrinkViewers change
        /// first, then an ExtendViewers change.
        /// </summary>
        public bool ExtendViewers
        {
            get { return _extendViewers; }
            set
            {
                _extendViewers = value;
                if (value && ShrinkViewers)
                {
                    ShrinkViewers = false;
                }
                OnPropertyChanged(nameof(ExtendViewers));
            }
        }

        private bool _shrinkViewers = false;
        public bool ShrinkViewers
        {
            get { return _shrinkViewers; }
            set
            {
                _shrinkViewers = value;
                if (value && ExtendViewers)
                {
                    ExtendViewers = false;
                }
                OnPropertyChanged(nameof(ShrinkViewers));
            }
        }

        private bool _rotateViews90 = false;
        public bool RotateViews90
        {
            get { return _rotateViews90; }
            set
            {
                _rotateViews90 = value;
            }
        }

        /// <summary>
        /// The assigned value is passed through MigrateMinusRotate180IfNeeded, so the stored
        /// rotation can differ from what was assigned, also when read from XML.
        /// </summary>
        private ViewSectionRotation _viewSectionRotationType;
        public ViewSectionRotation ViewSectionRotationType
        {
            get { return _viewSectionRotationType; }
            set
            {
                _viewSectionRotationType = value;
                _viewSectionRotationType = _viewSectionRotationType.MigrateMinusRotate180IfNeeded();
                OnPropertyChanged(nameof(ViewSectionRotationType));
            }
        }

        private bool _createDetailViewsOnlyForPrimaryAssembly;
        public bool CreateDetailViewsOnlyForPrimaryAssembly
        {
            get { return _createDetailViewsOnlyForPrimaryAssembly; }
            set
            {
                _createDetailViewsOnlyForPrimaryAssembly = value;
            }
        }

        /// <summary>
        /// Defaults to true for new and default configurations.
        /// </summary>
        public bool CreateDetailViewsLaterWithOtherCommand
        {
            get { return _createDetailViewsLaterWithOtherCommand; }
            set
            {
                _createDetailViewsLaterWithOtherCommand = value;
            }
        }

        /// <summary>
        /// Defaults to true for new and default configurations.
        /// </summary>
        public bool PersistConfigurationAssemblyWasCreatedWith
        {
            get { return _persistConfigurationAssemblyWasCreatedWith; }
            set
            {
                _persistConfigurationAssemblyWasCreatedWith = value;
            }
        }

        private bool _includeOpeningsToAssembly;
        public bool IncludeOpeningsToAssembly
        {
            get { return _includeOpeningsToAssembly; }
            set
            {
                _includeOpeningsToAssembly = value;
            }
        }

        public bool Lock3DViews { get; set; }
        public bool Sync3DViewsOrientationFromTemplate { get; set; }

        public bool MoveSectionsBetweenAssemblieAndFirstDiemnsionInFrontView { get; set; }
        public bool PlaceSpotDimensionsInFrontView { get; set; }

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #region GetViewParameters
        /// <summary>
        /// Has two modes, chosen by UniqueComparer.IsFramingTool. When it is set and a view is
        /// given, the view's persisted AssemblyViewInfo drives the match. Otherwise the result is
        /// the first item the comparer matches to the view, and only if that item has
        /// CreateFreeView set. Any exception gives null.
        /// </summary>
        public SmartViewConfigItem GetViewConfigItem(View v)
        {
            try
            {
                if (UniqueComparer.IsFramingTool && v != null)
                {
                    var viewInfo = AssemblyViewInfo.GetPersisted(v);
                   return GetViewParameters(viewInfo, v);
                }
                else
                {

                    foreach (var a in AssemblyViewConfigItems)
                    {
                        if (UniqueComparer.IsEqual(a,v))
                        {
                            if (a.CreateFreeView)
                            {
                                return a;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Same lookup, typed through the IViewConfig interface.
        /// </summary>
        public IViewConfigItem GetIViewParameters(View v)
        {
            return GetViewConfigItem(v);
        }

        /// <summary>
        /// Returns null when viewInfo is null or nothing matches. A single match is returned
        /// without checking its template. With several matches, the first whose template id equals
        /// the persisted one wins; e.g. two matching items with templates T1 and T2 and a view
        /// stored with T2 return the second. If none has that template, the result is null.
        /// </summary>
        private SmartViewConfigItem GetViewParameters(AssemblyViewInfo viewInfo, View v)
        {
            try
            {
                if (viewInfo != null)
                {
                    var items = AssemblyViewConfigItems.ToList().FindAll(x => UniqueComparer.IsEqual(x, v));
                    if (items.Any())
                    {
                        if (items.Count == 1)
                        {
                            return items.First();
                        }
                        else
                        {
                            var sameTemplate = items.FindAll(x => x.ViewTemplate != null && x.ViewTemplate.ViewTemplateID == viewInfo.ViewTemplateId);
                            if (sameTemplate.Any())
                            {
                                return sameTemplate.First();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        #endregion

        #region IsAllItemsUniquelyComparable

        /// <summary>
        /// Resets every duplicate flag, then compares each pair of items that create free views and
        /// are neither Invalid nor Legend. Pairs the comparer matches and that share a view
        /// template are both flagged. On any duplicate it shows a warning and returns false;
        /// otherwise, or after an exception, it returns true.
        /// </summary>
        public bool IsAllItemsUniquelyComparable()
        {
            try
            {
                var comp = UniqueComparer.GetComparer();

                var items = new List<SmartViewConfigItem>(AssemblyViewConfigItems);

                AssemblyViewConfigItems.ForEachExt(x => { x.IsDuplicateConfigItem = false; });

                var duplicateFound = false;

                for (var i = 0; i < AssemblyViewConfigItems.Count; i++)
                {
                    var a = AssemblyViewConfigItems[i];
                    // An item already flagged is not used as the left side again, but it can still
                    // be compared as the right side; e.g. with three identical items, i = 0 flags
                    // items 1 and 2, and the later passes are skipped.
                    if (!a.IsDuplicateConfigItem)
                    {
                        if (a.CreateFreeView && a.AssemblieViewType != RevitAssemblyViewType.Invalid && a.AssemblieViewType != RevitAssemblyViewType.Legend)
                        {
                            for (var j = i + 1; j < AssemblyViewConfigItems.Count; j++)
                            {
                                var b = AssemblyViewConfigItems[j];
                                if (b.CreateFreeView && b.AssemblieViewType != RevitAssemblyViewType.Invalid && b.AssemblieViewType != RevitAssemblyViewType.Legend)
                                {
                                    // The comparer gets the later item first and no third
                                    // argument.
                                    if (comp(b, a, null))
                                    {
                                        if (a.ViewTemplate.ViewTemplateID == b.ViewTemplate.ViewTemplateID)
                                        {
                                            duplicateFound = true;
                                            b.IsDuplicateConfigItem = true;
                                            a.IsDuplicateConfigItem = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // When at least one duplicate pair was found, the warning is shown and the method
                // returns false.
                if (duplicateFound)
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageConfigurationContainsDuplicateItemsSmartViews", "Configuration contains duplicate items!\n\nSame views must have different View templates."),
                   System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }
        #endregion

        #region helpers

        /// <summary>
        /// False for a null host; otherwise the answer depends on the host's parent element.
        /// </summary>
        public bool GetReverseFrontBackViews(FramingHost frameHost)
        {
            return frameHost != null &&  GetReverseFrontBackViews(frameHost.ParentHost);
        }

        /// <summary>
        /// True only when the option is set and the element is a Wall; e.g. with the option on and
        /// a Floor parent, the views are not reversed.
        /// </summary>
        public bool GetReverseFrontBackViews(Element frameHost)
        {
            return ReverseFrontBackViews && frameHost is Wall;
        }

        #endregion
    }
}
