/*
 * Holds one row of the assembly view settings and applies it to a Revit view. The row records
 * which view type to produce, whether to create a normal or free section view, names, templates,
 * tagging, dimensioning and crop choices. Setters raise PropertyChanged, and through
 * EnableDisableChanged they refresh the computed flags that a bound grid reads to enable or
 * collapse cells. Changing AssemblieViewType cascades into the names, those flags and the filtered
 * crop list, except while the item is still marked as deserializing. SetViewByConfig renames a
 * view through the inherited SetViewName, sets its detail level, persists assembly info, applies
 * templates and then rotates it. The static helpers read persisted view info back or copy single
 * view parameters, swallowing any failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

using EltaTo.ElementUtils;


using Ac.Mui;


using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// XmlInclude lets the XML serializer write and read AssemblyViewSheetConfigItem instances
    /// wherever this type is declared.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(AssemblyViewSheetConfigItem))]
    public class AssemblyViewConfigItem : ViewConfigItem, INotifyPropertyChanged, IDataErrorInfo, IViewConfigItem
    {
        //12.02.2014 BS: View type doesn't  works correct on first item in list. View template setting doesn't  works correct on first item in view
        private  RevitAssemblyViewType _assemblieViewType = RevitAssemblyViewType.ElevationTop;
        private bool _createView = true;
        private string _viewName = "";
        private int _viewScale = 20;
        private SmartViews.ViewTemplateConfigItem _viewTemplate;
        private ViewTypeConfigItem _viewTypeTemplate;
        private TagTemplateConfigItem _tagTemplate;
        private TagTemplateConfigItem _tagTemplateSecond;
        private TagTemplateConfigItem _tagTemplateThird;
        private CategoryConfigItem _filterCategory;
        private DimensioningConfigItem _dimensioningTemplate;
        private bool _tagOtherCategories;
        private bool _createFreeView = false;
        private FrameLayerType _layerType;
        private AssemblyViewViewNumberId _viewNumber;
        private ScheduleViewTemplateType _scheduleViewTemplateType;
        private string _scheduleName = "";
        public int NumberOfVisibleLayers { get; set; } = 2;
        private bool _isDuplicateConfigItem;
        private bool _isDuplicateSheetNameConfigItem;
        private SmartTags.TaggingConfigItem _taggingTemplate;
        private bool _isSelected;
        private bool IsDeserializing;
        private int _layerNumber;
        private ViewSectionRotation _viewSectionRotationType;

        public string ScheduleName
        {
            // A blank stored name is replaced on read by the view type's description, a space and
            // the localized text for enumValueSingleCategorySchedule. The result is stored, so
            // later reads keep it even after the type changes, and this fill raises no
            // notification.
            get
            {
                //Added a new if-clause for SETTING ITEMS saved on older import version
                if (string.IsNullOrWhiteSpace(_scheduleName))
                {
                    _scheduleName = EnumHellper.GetDescription((Enum)this._assemblieViewType) + " " + Localization.GetString("enumValueSingleCategorySchedule", "Schedule"); ;
                }

                return _scheduleName;
            }
            set
            {
                _scheduleName = value;
                OnPropertyChanged("ScheduleName");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsViewTemplateEnabled
        {
            // View templates are offered only for a valid view type and only when the row creates
            // a normal or a free view.
            get { return AssemblieViewType != RevitAssemblyViewType.Invalid && IsCreateViewOrCreateFreeView(); }
        }

        //13032015 OZ!! Add field for mark duplicate config items in the list
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDuplicateConfigItem
        {
            get
            {
                return _isDuplicateConfigItem;
            }
            set
            {
                // The notification fires only on a real change, so reassigning the same value
                // raises nothing.
                bool isChange = !(_isDuplicateConfigItem == value);
                _isDuplicateConfigItem = value;
                if (isChange)
                {
                    OnPropertyChanged("IsDuplicateConfigItem");
                }
            }
        }


        //200915 IF: new feature has been added - when 'view name settings' are equal to each other - warning icon will show near them
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDuplicateSheetNameConfigItem
        {
            get
            {
                return _isDuplicateSheetNameConfigItem;
            }
            set
            {
                // Same change-only notification as IsDuplicateConfigItem.
                bool isChange = !(_isDuplicateSheetNameConfigItem == value);
                _isDuplicateSheetNameConfigItem = value;
                if (isChange)
                {
                    OnPropertyChanged("IsDuplicateSheetNameConfigItem");
                }
            }
        }



        private bool TaggingTemplateIsSet()
        {
            // A tagging template counts as set only when one exists and its GUID text is not "-1".
            return TaggingTemplate != null
                && TaggingTemplate.TaggingGUID.GUID != "-1";
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsDimensioningTemplateEnabled
        {
            get
            {
                // Dimensioning is offered only for types accepted by IsViewDimensionable, and only
                // when a view or free view will be created.
                return IsViewDimensionable()
                    && IsCreateViewOrCreateFreeView();
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public bool IsTagTemplateEnabled
        {
            get
            {
                // Tag template enabling follows exactly the dimensioning rule.
                return IsDimensioningTemplateEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsTagTemplateEnabledCheckBox
        {
            get
            {
                // The check box is also disabled as soon as a tagging template is set.
                return IsDimensioningTemplateEnabled
                    && !TaggingTemplateIsSet();
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public bool IsTaggingTemplateEnabled
        {
            get
            {
                // This is the inverse of the tag template's CreateTag flag. Reading it requires
                // TagTemplate to be assigned, because the getter dereferences it directly.
                return !TagTemplate.CreateTag;
            }
        }


        /// <summary>
        /// Returns true for every type except Invalid, the three schedule kinds, Sheet, TreeDOrtho
        /// and Legend.
        /// </summary>
        public bool IsViewDimensionable()
        {
            //13.05.2016 BS: Settings Dialog setting "Detail dimensions" turns false on changing assemblyview type 'Invalid' or 'Schedule'
            if (AssemblieViewType != RevitAssemblyViewType.Invalid &&
                AssemblieViewType != RevitAssemblyViewType.ScheduleMaterialakeoff &&
                AssemblieViewType != RevitAssemblyViewType.SchedulePartList &&
                AssemblieViewType != RevitAssemblyViewType.SingleCategorySchedule &&
                AssemblieViewType != RevitAssemblyViewType.Sheet &&
                AssemblieViewType != RevitAssemblyViewType.TreeDOrtho &&
                AssemblieViewType != RevitAssemblyViewType.Legend
                )
                return true;
            else
                return false;
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsViewNameEnabled
        {
            get
            {
                try
                {
                    // Legend views get no editable name even when created. Any exception in the
                    // checks leaves the name disabled through the final return false.
                    if (this.IsCreateViewOrCreateFreeView() && AssemblieViewType != RevitAssemblyViewType.Invalid)
                    {
                        if (AssemblieViewType == RevitAssemblyViewType.Legend)
                        {
                            return false;
                        }

                        return true;
                    }
                }
                catch
                {
                }
                return false;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsCreateFreeViewEnabled
        {
            get
            {
                try
                {
                    // For section views the free view option is enabled. For any other type,
                    // reading this getter also clears a set free view flag through the field,
                    // bypassing the CreateFreeView setter, and raises EnableDisableChanged. The
                    // notification that follows for this property finds the flag already cleared,
                    // so the reset does not repeat.
                    if (AssemblyViewTypeUtiltes.IsSectionView(AssemblieViewType))
                        return true;
                    else
                    {
                        if (CreateFreeView)
                        {
                            _createFreeView = false;
                            EnableDisableChanged();
                        }
                    }
                }
                catch
                {
                }
                return false;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public String VisibilityOfRow
        {
            get
            {
                // Sheets and schedules collapse the general row cells by returning the text of
                // Visibility.Collapsed; other types return an empty string instead.
                if (this.AssemblieViewType == RevitAssemblyViewType.Sheet ||
                    AssemblyViewTypeUtiltes.IsSchedule(AssemblieViewType)
                )
                    return System.Windows.Visibility.Collapsed.ToString();
                else
                    return "";
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public String VisibilityOfRowForSheetGrid
        {
            get
            {
                // The sheet-only cells are the mirror case: collapsed for every type other than
                // Sheet.
                if (this.AssemblieViewType != RevitAssemblyViewType.Sheet)
                    return System.Windows.Visibility.Collapsed.ToString();
                else
                    return "";
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public String VisibilityOfRowForScheduleGrid
        {
            get
            {
                // Schedule-only cells are collapsed unless IsSchedule accepts the current view
                // type.
                if (!AssemblyViewTypeUtiltes.IsSchedule(AssemblieViewType))
                    return System.Windows.Visibility.Collapsed.ToString();
                else
                    return "";
            }
        }


        //02122014: BS  Layer type Initialized in constructor. A setter has been added instead of the field.
        public FrameLayerType LayerType
        {
            get { return _layerType; }
            set
            {
                _layerType = value;
                OnPropertyChanged("LayerType");
            }
        }

        public bool CreateView
        {
            get { return _createView; }
            // CreateView and CreateFreeView exclude each other, so turning this on switches the
            // free view off through its setter. That setter clears CreateView only when given
            // true, so the call does not come back here.
            set
            {
                // cannot be create view and create free view in the same time
                if (value && CreateFreeView)
                {
                    CreateFreeView = false;
                }

                _createView = value;
                OnPropertyChanged("CreateView");
                EnableDisableChanged();
            }
        }

        public bool CreateFreeView
        {
            get { return _createFreeView; }
            set
            {
                // Free views are allowed only for section view types. For any other type the value
                // is discarded and the flag forced to false, yet the notification below still
                // fires so bindings reread false.
                if (AssemblyViewTypeUtiltes.IsSectionView(AssemblieViewType))
                {
                    // cannot be create view and create free view in the same time
                    if (value && CreateView)
                    {
                        // Turning on a free view clears CreateView through its setter, which
                        // touches CreateFreeView only when given true, so there is no recursion.
                        CreateView = false;
                    }

                    _createFreeView = value;
                }
                else
                {
                    _createFreeView = false;
                }

                OnPropertyChanged("CreateFreeView");
                EnableDisableChanged();
            }
        }

        public string ViewName
        {
            // As with ScheduleName, a blank name is filled on read from the view type description
            // and kept. The setter raises no notification; the AssemblieViewType setter raises
            // ViewName itself.
            get
            {
                //Added a new if-clause for SETTING ITEMS saved on older import version
                if (string.IsNullOrWhiteSpace(_viewName))
                {
                    _viewName = EnumHellper.GetDescription((Enum)this._assemblieViewType);
                }
                return _viewName;

            }
            set { _viewName = value; }
        }
        /// <summary>
        /// Excluded from XML, so a deserialized item keeps the default scale of 20.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int ViewScale
        {
            get { return _viewScale; }
            set { _viewScale = value; }
        }


        public SmartViews.ViewTemplateConfigItem ViewTemplate
        {
            get { return _viewTemplate; }
            set { _viewTemplate = value; OnPropertyChanged("ViewTemplate"); }
        }

        public ViewTypeConfigItem ViewTypeTemplate
        {
            get { return _viewTypeTemplate; }
            set { _viewTypeTemplate = value; }
        }

        /// <summary>
        /// Excluded from XML; the setter raises no notification.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CategoryConfigItem FilterCategory
        {
            get { return _filterCategory; }
            set { _filterCategory = value; }
        }

        public DimensioningConfigItem DimensioningTemplate
        {
            get { return _dimensioningTemplate; }
            set
            {
                _dimensioningTemplate = value;
                OnPropertyChanged("DimensioningTemplate");
            }
        }

        /// <summary>
        /// This is a second binding path onto the same dimensioning field. It is excluded from XML
        /// so the value is serialized once, and its setter routes through DimensioningTemplate to
        /// raise that property's notification.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DimensioningConfigItem DimensioningTemplateUnitDependent
        {
            get { return _dimensioningTemplate; }
            set { DimensioningTemplate = value; }
        }


        public void SetTaggingConfigurations(List<GuidAndName> allTemplates)
        {
            // Going through the TaggingTemplate getter creates the item if it is missing, so the
            // configurations and the host back-reference land on the instance this row keeps.
            TaggingTemplate.SetTaggingConfigurations(allTemplates);
            TaggingTemplate.TaggingGUID.MyHost = this;
        }

        /// <summary>
        /// Returns the raw field without the lazy creation TaggingTemplate performs, so it yields
        /// null until a template is created or assigned.
        /// </summary>
        public TaggingConfigItem TaggingTemplateUnitDependent
        {
            get { return _taggingTemplate; }
        }
        public TaggingConfigItem TaggingTemplate
        {
            get
            {
                // A null field is replaced by an empty TaggingConfigItem on read; assigning null
                // through the setter makes the next read create a fresh one.
                if (_taggingTemplate == null)
                {
                    _taggingTemplate = new TaggingConfigItem();
                }

                return _taggingTemplate;
            }
            set
            {
                _taggingTemplate = value;
                OnPropertyChanged("TaggingTemplate");
            }
        }


        /// <summary>
        /// Refreshes the two flags that depend on the tagging template and on
        /// TagTemplate.CreateTag. EnableDisableChanged covers the check box flag but not
        /// IsTaggingTemplateEnabled.
        /// </summary>
        public void NotifyTaggingPropertyChanged()
        {
            OnPropertyChanged("IsTagTemplateEnabledCheckBox");
            OnPropertyChanged("IsTaggingTemplateEnabled");
        }

        public TagTemplateConfigItem TagTemplate
        {
            get
            {
                return _tagTemplate;
            }
            set
            {
                // The host back-reference is set only on a non-null assignment made while the
                // field is still null. Later replacements keep whatever host they already carry.
                if (_tagTemplate == null && value != null)
                {
                    value.MyHost = this;
                }

                _tagTemplate = value;
                OnPropertyChanged("TagTemplate");
            }
        }

        //2015-01-30 OZ Added second tag template per configuration
        public TagTemplateConfigItem TagTemplateSecond
        {
            get
            {
                return _tagTemplateSecond;
            }
            set
            {
                _tagTemplateSecond = value;
                OnPropertyChanged("TagTemplateSecond");
            }
        }

        //2015-01-30 OZ Added third tag template per configuration
        public TagTemplateConfigItem TagTemplateThird
        {
            get
            {
                return _tagTemplateThird;
            }
            set
            {
                _tagTemplateThird = value;
                OnPropertyChanged("TagTemplateThird");
            }
        }

        public ViewSectionRotation ViewSectionRotationType
        {
            get
            {
                return _viewSectionRotationType;
            }
            set
            {
                _viewSectionRotationType = value;
                //2020-10-20 OZ Migration from old value type to nearest allowed but only JIGHT
                _viewSectionRotationType = _viewSectionRotationType.MigrateMinusRotate180IfNeeded();
                OnPropertyChanged("ViewSectionRotationType");
            }
        }

        public int LayerNumber
        {
            get
            {
                return _layerNumber;
            }
            set
            {
                _layerNumber = value;
                OnPropertyChanged("LayerNumber");
            }
        }

        /// <summary>
        /// Excluded from XML and raises no notification.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }

        public RevitAssemblyViewType AssemblieViewType
        {
            get
            {
                return _assemblieViewType;
            }
            set
            {
                // Assigning the current type does nothing, so names, flags and the crop selection
                // stay untouched.
                if (this._assemblieViewType != value)
                {
                    this._assemblieViewType = value;
                    // When this global setting is off, existing names are kept and only a blank
                    // name is filled from the new type.
                    if (!GLOBAL_SETTINGS.ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED)
                    {
                        //28122014: BS Assembly view name must also been updated on view type changed 
                        if (string.IsNullOrWhiteSpace(this.ViewName))
                        {
                            this.ViewName = EnumHellper.GetDescription((Enum)this._assemblieViewType);
                        }
                    }
                    else
                    {
                        // When the setting is on, every type except Sheet overwrites both the
                        // schedule name and the view name with defaults from the new type, unless
                        // the item is still marked as deserializing.
                        if (this.AssemblieViewType != RevitAssemblyViewType.Sheet) //022022 BS new new schedule table: lock assemency name but don't lock schedule name
                        {
                            // While the mark is set, names loaded from XML survive the type
                            // assignment. The mark is cleared below after the first real change.
                            // If the loaded type equals the default ElevationTop, this setter does
                            // nothing and the mark stays set until a later change.
                            if (!IsDeserializing)
                            {
                                //28122014: BS Assembly view name must also been updated on view type changed 
                                string viewTypeString = EnumHellper.GetDescription((Enum)this._assemblieViewType);
                                // For a type whose description is D, the schedule name becomes D,
                                // a space and the localized schedule text, and the view name
                                // becomes D.
                                this.ScheduleName = viewTypeString + " " + Localization.GetString("enumValueSingleCategorySchedule", "Schedule"); ;
                                this.ViewName = viewTypeString;
                            }
                        }
                    }

                    // ViewName is announced here because its own setter raises nothing.
                    OnPropertyChanged("ViewName");
                    IsDeserializing = false;
                    EnableDisableChanged();
                    // The crop list is filtered by view type, so it is re-announced and its
                    // selection reset.
                    RefreshCropSettingsViews();
                    OnPropertyChanged("AssemblieViewType");
                }
            }
        }

        private void RefreshCropSettingsViews()
        {
            OnPropertyChanged(nameof(CropSettingsViews));
            // FirstOrDefault gives null on an empty filtered list. The SelectedCropSettingsView
            // getter then substitutes a "none" entry on its next read.
            SelectedCropSettingsView = CropSettingsViews.FirstOrDefault();
        }

        /// <summary>
        /// Event for update lists of visible fields, which are depend one from fields in the table 
        /// </summary>
        private void EnableDisableChanged()
        {
            // Raises every computed flag that depends on the view type or the create flags. When a
            // binding rereads IsCreateFreeViewEnabled, it may clear the free view flag as a side
            // effect.
            OnPropertyChanged(nameof(IsDimensioningTemplateEnabled));
            OnPropertyChanged("IsTagTemplateEnabled");
            OnPropertyChanged("IsTagTemplateEnabledCheckBox");
            OnPropertyChanged(nameof(IsViewTemplateEnabled));
            OnPropertyChanged(nameof(IsViewNameEnabled));
            OnPropertyChanged(nameof(IsCreateFreeViewEnabled));
            OnPropertyChanged(nameof(IsCropSettingsViewsEnabled));
        }


        //08.10.2014: BS Constructor without parameters for XML deserialisation purposes is needed
        public AssemblyViewConfigItem()
        {
            // Marks the item as deserializing, so the first AssemblieViewType change made by the
            // XML reader keeps the stored names.
            IsDeserializing = true;
        }

        //08.10.2014: BS  // For Tests only
        public AssemblyViewConfigItem(RevitAssemblyViewType viewType,
                                      bool createView, string viewName,
                                      bool createFreeView = false)
            : this()
        {
            // The mark is cleared first so the type assignment below may rename the item. The
            // fields written afterwards override that, so the passed view name wins.
            IsDeserializing = false;
            AssemblieViewType = viewType;
            // These are written directly to the fields, so the mutual exclusion and the
            // section-only rule of the setters are not applied, and both create flags can end up
            // true.
            _createView = createView;
            _viewName = viewName;
            _viewTemplate = new SmartViews.ViewTemplateConfigItem(viewType);
            _viewTypeTemplate = new ViewTypeConfigItem(ElementId.InvalidElementId);
            _createFreeView = createFreeView;
        }


        /// <summary>
        /// Excluded from XML; assigned through SetDoc.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Document _doc { get; set; }


        public void SetDoc(Document doc)
        {
            _doc = doc;
        }


        /// <summary>
        /// Applies this row to an existing view in a fixed order: name, Fine detail level,
        /// persisted assembly info, view type template, view template, optional 180 degree flip,
        /// rotation and finally the 3D lock. An exception at any step ends the method silently and
        /// skips every later step.
        /// </summary>
        public void SetViewByConfig(View view,
                                    AssemblyViewConfig config,
                                    AssemblyData assemblyData,
                                    bool isUpdate = false,
                                    bool allowRotateOfNotRevitViews = true,
                                    string viewNamePrefix = "",
                                    bool isMakeshifAssembly = false,
                                    bool setViewName = true)
        {
            try
            {
                if (setViewName)
                {
                    // Renaming runs with retry enabled, so a taken name falls back to numbered
                    // alternatives. With setViewName false, the current name is kept.
                    this.SetViewName(view, this.ViewName, viewNamePrefix, true, true);
                }
                SetViewDetail(view, ViewDetailLevel.Fine);

                // delta 24122013 BS: Every view should contain Information about its assembly type 
                FillAssemblyViewTypeParameter(view, isMakeshifAssembly);

                //Re-implemented ViewTemplate
                if (ViewTypeTemplate != null)
                {
                    ViewTypeTemplate.ApplyTo(view);
                }
                if (ViewTemplate != null)
                {
                    ViewTemplate.ApplyTo(view);
                }

                AssemblyViewRotater rotater
                    = new AssemblyViewRotater(AssemblieViewType, this);

                // The flip happens only when creating rather than updating, when allowed, and only
                // for flippable section types. The single & gives the same result as && here
                // because both sides are plain bools.
                if (!isUpdate & allowRotateOfNotRevitViews && AssemblyViewTypeUtiltes.IsFlipableSection(AssemblieViewType))
                {
                    // The cast yields null for views that are not ViewSection instances.
                    rotater.FlipSectionViewer180(view as Autodesk.Revit.DB.ViewSection);
                }

                // Rotation runs for both creation and update; isUpdate and the makeshift flag are
                // passed through unchanged.
                rotater.RotateViewSection(view, config, assemblyData, isUpdate, isMakeshifAssembly);


                // Only 3D views receive the lock setting from the config.
                if (view is View3D asView3d)
                {
                    var viewLocker = new ViewLocker();
                    viewLocker.Set3DViewLock(asView3d, config.Lock3DViews);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Registers the assembly view and smart tags shared parameters in the view's document
        /// before writing this row's AssemblyViewInfo onto the view. Failures are swallowed, so the
        /// view can end up without info.
        /// </summary>
        private void FillAssemblyViewTypeParameter(View view, bool isMakeshifAssembly = false)
        {
            try
            {
                if (view != null)
                {
                    AssemblyViewSharedParameters.Create(view.Document);
                    SmartTagsSharedParameters.Create(view.Document);

                    AssemblyViewInfo info = new AssemblyViewInfo(this, isMakeshifAssembly);
                    info.PersistOn(view);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns INVALID when the view is null, carries no persisted AssemblyViewInfo, or reading
        /// it throws.
        /// </summary>
        public static FrameLayerType GetLayerType(View view)
        {
            FrameLayerType layerType = FrameLayerType.INVALID;
            try
            {
                if (view != null)
                {
                    AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view);
                    if (info != null)
                    {
                        return info.LayerType;
                    }
                }
            }
            catch
            {
            }
            return layerType;
        }


        public static RevitAssemblyViewType GetViewType(View view)
        {
            RevitAssemblyViewType assemblyViewType = RevitAssemblyViewType.Invalid;
            try
            {
                // 09.02.2015 BS: Also smart views must be checked
                AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view);
                // Assembly info takes precedence, and smart view info is read only when none is
                // persisted. When neither exists, the call below receives null and yields Invalid.
                if (info == null)
                {
                    // Check if it is a smart view or not
                    SmartViewInfo<SmartViews.SmartViewConfigItem> smartViewInfo;
                    smartViewInfo = SmartViewInfo<SmartViews.SmartViewConfigItem>.GetPersisted(view);
                    if (smartViewInfo != null)
                    {
                        return smartViewInfo.AssemblieViewType;
                    }
                }
                return GetViewType(info);
            }
            catch
            {
            }
            return assemblyViewType;
        }

        /// <summary>
        /// Returns Invalid for null info or when reading it throws.
        /// </summary>
        public static RevitAssemblyViewType GetViewType(AssemblyViewInfo info)
        {
            RevitAssemblyViewType assemblyViewType = RevitAssemblyViewType.Invalid;
            try
            {
                if (info != null)
                {
                    return info.AssemblieViewType;
                }
            }
            catch
            {
            }
            return assemblyViewType;
        }

        public static void CopyDetailLevel(View viewCopyTo,
                                           View viewCopyFrom)
        {
            try
            {
                if (viewCopyFrom != null && viewCopyTo != null)
                {
                    // Both views must be non-null, otherwise nothing changes. Fine is the default
                    // passed for reading the source value.
                    viewCopyTo.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL,
                                              viewCopyFrom.GetParameterValueAsInteger(BuiltInParameter.VIEW_DETAIL_LEVEL,
                                              (int)ViewDetailLevel.Fine));
                }
            }
            catch
            {
            }
        }

        public static void CopyFarClipOffset(View viewCopyTo, View viewCopyFrom)
        {
            try
            {
                if (viewCopyFrom != null && viewCopyTo != null)
                {
                    // The far clip offset is copied with 3.0 passed as the default for the read.
                    viewCopyTo.SetParameterValue(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR,
                                              viewCopyFrom.GetParameterValueAsDouble(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR, 3.0));
                }
            }
            catch
            {
            }
        }

        public static void CopyHideAtScalesCoarserThatParameter(View viewCopyTo, View viewCopyFrom)
        {
            try
            {
                if (viewCopyFrom != null && viewCopyTo != null)
                {
                    // Reads with 100 passed as the default and delegates the write to
                    // SetHideAtScalesCoarserThatParameter.
                    SetHideAtScalesCoarserThatParameter(viewCopyTo,
                                                        viewCopyFrom.GetParameterValueAsInteger(BuiltInParameter.SECTION_COARSER_SCALE_PULLDOWN_METRIC,
                                                        100));
                }
            }
            catch
            {
            }
        }

        public static void SetHideAtScalesCoarserThatParameter(View view, int value)
        {
            try
            {
                if (view != null)
                {
                    view.SetParameterValue(BuiltInParameter.SECTION_COARSER_SCALE_PULLDOWN_METRIC,
                                              value);
                }
            }
            catch
            {
            }
        }

        public static void SetViewDetail(View view, ViewDetailLevel detailLevels)
        {
            try
            {
                if (view != null)
                {
                    view.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL,
                                                   (int)detailLevels);
                }
            }
            catch
            {
            }
        }

        public static void HideViewsOnView(View view)
        {
            try
            {
                if (view != null)
                {
                    // BS 06.01.2015: Elements which will be hidden
                    List<Element> list;

                    // Collects the views that CollectorUtils reports as belonging to this view and
                    // hides them in it. Any exception is swallowed.
                    list = CollectorUtils.GetViewsBelongingToView(view);
                    view.HideElements(list);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses no instance state. It hides the given elements without a null check and swallows
        /// any exception.
        /// </summary>
        internal void HideViewsInView(List<Element> list, View view)
        {
            try
            {
                view.HideElements(list);
            }
            catch
            {
            }
        }

        internal static void CopyDetailNumber(View neededView, View templateView)
        {
            try
            {
                // Copies the detail number as text; any failure, including a null view, is
                // swallowed.
                neededView.SetParameterValue(BuiltInParameter.VIEWER_DETAIL_NUMBER,
                                           templateView.GetParameterValueString(BuiltInParameter.VIEWER_DETAIL_NUMBER));
            }
            catch
            { }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
        }


        /// <summary>
        /// Together with the indexer below, IDataErrorInfo reports no errors: Error is empty and
        /// every column returns null.
        /// </summary>
        public string Error { get { return string.Empty; } }


        public bool TagOtherCategories
        {
            get { return _tagOtherCategories; }
            set
            {
                _tagOtherCategories = value;
                OnPropertyChanged("TagOtherCategories");
            }
        }

        private bool _insertGrids = false;
        public bool InsertGrids
        {
            get { return _insertGrids; }
            set
            {
                _insertGrids = value;
                OnPropertyChanged("InsertGrids");
            }
        }

        public bool IsGridsInsertable()
        {
            // Grids are inserted only when enabled and GLOBAL_STATE.IsFloorRoof() returns false.
            return InsertGrids
                && !GLOBAL_STATE.IsFloorRoof();
        }


        private bool _gravityPointIsVisible = false;
        public bool GravityPointIsVisible
        {
            get { return _gravityPointIsVisible; }
            set
            {
                _gravityPointIsVisible = value;
                OnPropertyChanged("GravityPointIsVisible");
            }
        }


        private bool _viewsAreVisible;
        public bool ViewsAreVisible
        {
            get { return _viewsAreVisible; }
            set
            {
                _viewsAreVisible = value;
                OnPropertyChanged("ViewsAreVisible");
            }
        }

        private bool _updateView = true;
        public bool UpdateView
        {
            get { return _updateView; }
            set
            {
                _updateView = value;
                OnPropertyChanged("UpdateView");
            }
        }

        public AssemblyViewViewNumberId ViewNumber
        {
            get { return _viewNumber; }
            set
            {
                _viewNumber = value;
                OnPropertyChanged("ViewNumber");
            }
        }

        public ScheduleViewTemplateType ScheduleViewTemplateType
        {
            get { return _scheduleViewTemplateType; }
            set
            {
                // When the type actually changes, the saved view template id is reset to invalid,
                // but only if a view template exists and a PropertyChanged handler is attached. A
                // freshly built item filled by the XML reader has no handler yet, so its loaded id
                // is kept.
                if (_scheduleViewTemplateType != value)
                {
                    if (ViewTemplate != null && PropertyChanged != null)
                    {
                        // OZ: If value changed - reset saved view template
                        ViewTemplate.ViewTemplateId = ElementId.InvalidElementId;
                    }
                }

                _scheduleViewTemplateType = value;
                OnPropertyChanged(nameof(ScheduleViewTemplateType));
            }
        }

        public string this[string columnName]
        {
            get
            {
                return null;
            }
        }


        #region Help Methods

        public bool IsCreateViewOrCreateFreeView()
        {
            return (CreateView || CreateFreeView);
        }

        public bool IsCreateViewOrCreateFreeView(CustomViews.WorkshopViewType workshopViewType)
        {
            // Free section views check CreateFreeView only; every other workshop view type checks
            // CreateView.
            var isFreeView = (workshopViewType == CustomViews.WorkshopViewType.FreeSectionView);
            if (isFreeView)
            {
                return this.CreateFreeView;
            }

            return this.CreateView;
        }

        public bool IsCropSettingsViewsEnabled
        {
            get
            {
                // Crop settings apply to every type except Invalid and Legend.
                return AssemblieViewType != RevitAssemblyViewType.Invalid
                    && AssemblieViewType != RevitAssemblyViewType.Legend;
            }
        }

        private List<CropSettingsView> _allCropSettingsViews;
        [System.Xml.Serialization.XmlIgnore]
        public List<CropSettingsView> CropSettingsViews
        {
            // Builds a new filtered list on every read from the full list set below. Invalid keeps
            // entries whose IsApplicable is false, TreeDOrtho keeps groups containing "3D" or with
            // no group name, and all other types keep groups without "3D". For example, groups
            // "3D", "" and "Sections" give "3D" and "" for TreeDOrtho, and "" and "Sections"
            // otherwise. The match is case-sensitive.
            get
            {
                List<CropSettingsView> result = new List<CropSettingsView>();
                if (_allCropSettingsViews == null)
                    result = new List<CropSettingsView>();
                else if (AssemblieViewType == RevitAssemblyViewType.Invalid)
                    result = _allCropSettingsViews.Where(it => !it.IsApplicable()).ToList();
                else if (AssemblieViewType == RevitAssemblyViewType.TreeDOrtho)
                    result = _allCropSettingsViews.Where(it => it.ViewGroupName.Contains("3D") || string.IsNullOrEmpty(it.ViewGroupName)).ToList();
                else
                    result = _allCropSettingsViews.Where(it => !it.ViewGroupName.Contains("3D")).ToList();

                return result;
            }
            // Stores the full list without notification; bindings see the new filtered list only
            // after RefreshCropSettingsViews runs.
            set
            {
                _allCropSettingsViews = value;
            }
        }
        private CropSettingsView _selectedCropSettingsView;
        public CropSettingsView SelectedCropSettingsView
        {
            get
            {
                // A null selection is replaced by a "none" entry with the invalid element id, and
                // so is one whose ViewId matches no entry of a non-empty filtered list. With an
                // empty filtered list the stored selection is kept. The replacement raises no
                // notification.
                if (_selectedCropSettingsView == null
                    || (CropSettingsViews.Count > 0 && CropSettingsViews.All(x => x.ViewId != _selectedCropSettingsView.ViewId)))
                {
                    _selectedCropSettingsView = new CropSettingsView(Localization.GetString("cNone"), "", ElementId.InvalidElementId.ToString());
                }
                return _selectedCropSettingsView;
            }
            set
            {
                _selectedCropSettingsView = value;
                OnPropertyChanged(nameof(SelectedCropSettingsView));
            }
        }

        #endregion
    }
}
