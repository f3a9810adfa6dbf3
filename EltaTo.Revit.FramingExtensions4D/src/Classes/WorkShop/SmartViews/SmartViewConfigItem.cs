/*
 * Holds the settings for one generated Revit view: type, name, crop, view-type and view templates,
 * dimensioning, tagging and rotation. It is XML-serializable and raises change notifications for
 * binding. Setting AssemblieViewType triggers follow-on updates: the crop choices are rebuilt when
 * the type moves into or out of 3D ortho, the view name may be reset from the type's description,
 * and the view-type template list is narrowed or reloaded. The unit-dependent properties pick the
 * metric or imperial field from the document's display units, so SetDoc must run before they are
 * read. SetViewByConfig writes the name, crop flags, detail level, persisted smart-view info and
 * templates onto a view, ignoring any exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
  [XmlInclude( typeof( SmartViewConfigItem ) ) ]
  public class SmartViewConfigItem : ViewConfigItem, INotifyPropertyChanged, IDataErrorInfo, IViewConfigItem
  {
    #region Properties
    ViewTypeConfigItem _viewTypeTemplate;
    public ViewTypeConfigItem ViewTypeTemplate
    {
      get { return _viewTypeTemplate; }
      set { _viewTypeTemplate = value; }
    }

    [XmlIgnore]
    public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; }

    GuidAndName _cropSettings;
    public GuidAndName CropSettings
    {
      get
      {
        if( _cropSettings == null )
        {
          // The "-1" GUID stands for the localized "none" entry; creating it lazily means readers
          // of CropSettings never get null.
          _cropSettings = new GuidAndName( "-1", Localization.GetString( "cNone" ) );
        }

        return _cropSettings;
      }
      set
      {
        _cropSettings = value;
        // The combo box view model is built on first assignment. When it already exists and value
        // is null, the CropSettings getter call below supplies the "-1" default instead.
        if( ComboBoxRevitVMDataContext == null )
        {
          ComboBoxRevitVMDataContext = new ComboBoxRevitVM( Localization.GetString( "globalCaptionCmbBoxMostRecentlyUsedViews" ) );
          if( _cropSettings == null || _cropSettings.GUID == null )
          {
            _cropSettings = new GuidAndName( "-1", Localization.GetString( "cNone" ) );
          }
        }
        ComboBoxRevitVMDataContext.SetSelectedItem( CropSettings.GUID );
        OnPropertyChanged( "CropSettings" );
      }
    }

    /// <summary>
    /// ComboBoxRevitVMDataContext.SetItems(list);
    /// </summary>
    /// <param name="allTemplates"></param>
    public void SetAllCropSettingsTemplates( List<CropSettingsView> allTemplates )
    {
      // 3D ortho keeps only templates whose group name contains "3D" or is empty; every other type
      // keeps those without "3D". For example, a template in group "3D Views" is offered only for
      // TreeDOrtho.
      if( AssemblieViewType == RevitAssemblyViewType.TreeDOrtho )
      {
        allTemplates = allTemplates.Where( x => x.ViewGroupName.Contains( "3D" ) || string.IsNullOrEmpty( x.ViewGroupName ) ).ToList();
      }
      else
      {
        allTemplates = allTemplates.Where( x => !x.ViewGroupName.Contains( "3D" ) ).ToList();
      }

      // Each call replaces the view model, so bound controls must be notified again; the
      // AssemblieViewType setter raises "ComboBoxRevitVMDataContext" for this. The tuple order is
      // name, group, id.
      ComboBoxRevitVMDataContext = new ComboBoxRevitVM( Localization.GetString( "globalCaptionCmbBoxMostRecentlyUsedViews" ) );

      ComboBoxRevitVMDataContext.SetItems( allTemplates.Select( x => 
            new Tuple<string, string, string>( 
                  x.ViewName, 
                  x.ViewGroupName,
                  x.ViewId )).ToList() );
    }
    #endregion

    [XmlIgnore]
    public Document _doc { get; set; }

    public void SetDoc( Document doc )
    {
      _doc = doc;
    }

    bool _isSelected;
    [XmlIgnore]
    public bool IsSelected
    {
      get { return _isSelected; }
      set { _isSelected = value; }
    }

    FrameLayerType _layerType;
    public FrameLayerType LayerType
    {
      get { return _layerType; }
      set { _layerType = value; OnPropertyChanged( "LayerType" ); }
    }

    [XmlIgnore]
    public bool CropViewEnabled{ get; set; } = true;
    [XmlIgnore]
    public bool CropRegionVisible { get; set; } = true;

    /// <summary>
    /// ElevationTop is the default for the parameterless constructor used by deserialization.
    /// </summary>
    RevitAssemblyViewType _assemblieViewType = RevitAssemblyViewType.ElevationTop;
    bool _createFreeView = true;
    string _viewName = "";

    public SmartViewConfigItem()
    {

    }

    public SmartViewConfigItem( RevitAssemblyViewType viewType, bool createView, string viewName )
    {
      // Assigned through the property, but _doc and ViewTypeTemplate are still null, so only the
      // name logic runs. If viewType is ElevationTop, which equals the default, the setter does
      // nothing. Either way, the next line overwrites any derived name with the name passed in.
      AssemblieViewType = viewType;
      _viewName = viewName;
      _viewTemplate = new ViewTemplateConfigItem( viewType, null );
      _viewTypeTemplate = new ViewTypeConfigItem( ElementId.InvalidElementId );
      // Assigned to the field directly, so the rule in the CreateFreeView setter is not applied
      // here.
      _createFreeView = createView;
    }

    /// <summary>
    /// used in XAML
    /// </summary>
    [XmlIgnore]
    public bool IsViewTypeVisible
    {
      get
      {
        // The view-type selector is hidden for 3D ortho views only.
        return AssemblieViewType != RevitAssemblyViewType.TreeDOrtho;
      }
    }

    /// <summary>
    /// Type de schéma qui sera créé.
    /// </summary>
    public RevitAssemblyViewType AssemblieViewType
    {
      get
      {
        return _assemblieViewType;
      }
      set
      {
        // Nothing runs when the same type is assigned again, so no notifications fire.
        if( _assemblieViewType != value )
        {
          //dans le cas ou le view type change de 3d vers non-3d. Il faut alors changer aussi le "CropSettings"    
          if( _doc != null )
          {
            //the crop property much be update, the newly selected items migth be not appropriate
            if( ( (_assemblieViewType == RevitAssemblyViewType.TreeDOrtho && value != RevitAssemblyViewType.TreeDOrtho) ||
                (_assemblieViewType != RevitAssemblyViewType.TreeDOrtho && value == RevitAssemblyViewType.TreeDOrtho) ) )
            {
              // The field is updated before the refresh because SetAllCropSettingsTemplates
              // filters by AssemblieViewType and must see the new type.
              _assemblieViewType = value;
              var items = Utils.GetViewsForCropSettings( _doc );
              SetAllCropSettingsTemplates( items );

              OnPropertyChanged( "ComboBoxRevitVMDataContext" );

              // The previous crop view may have been filtered out of the new list, so it is
              // cleared and the getter falls back to "none".
              _cropSettings = null;

              OnPropertyChanged( "CropSettings" );
            }
          }

          _assemblieViewType = value;

          // With the global flag on, the name follows the type's description for every type except
          // Sheet, overwriting any custom name. With it off, a name is derived only when it is
          // blank.
          if( !GLOBAL_SETTINGS.ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED )
          {
            if( string.IsNullOrWhiteSpace( ViewName ) )
            {
              ViewName = _assemblieViewType.GetDescription();
            }
          }
          else
          {
            if( AssemblieViewType != RevitAssemblyViewType.Sheet )
            {
              string viewName = _assemblieViewType.GetDescription();

              ViewName = viewName;
            }
          }

          if( ViewTypeTemplate != null
            && ViewTypeTemplate.AllTemplates != null )
          {
            // For plan and elevation types, the list is narrowed to view family types of family
            // "Detail View" and the first one is selected. If the project has none, the list and
            // selection stay unchanged.
            if( AssemblieViewType == RevitAssemblyViewType.PlanDetail
              || AssemblieViewType == RevitAssemblyViewType.PlanDetailUp
              || AssemblieViewType == RevitAssemblyViewType.ElevationTop
              || AssemblieViewType == RevitAssemblyViewType.ElevationBottom )
            {

              var detailViewTypes = ViewTypeTemplate.AllTemplates.Where( x => x.Elem is ViewFamilyType vft && vft.FamilyName == "Detail View" ).ToList();

              if( detailViewTypes != null && detailViewTypes.Count > 0 )
              {
                ViewTypeTemplate.RevitElementId = detailViewTypes.FirstOrDefault().ElementID;
                ViewTypeTemplate.AllTemplates = null;
                ViewTypeTemplate.AllTemplates = detailViewTypes;
              }
            }
            else
            {
              // A list holding a single entry, for example after an earlier narrowing to one
              // detail view, is reloaded with every view type in the project.
              if( ViewTypeTemplate.AllTemplates.Count == 1 )
              {
                //Actualiser la liste des templats  : 
                var all = ViewTypeConfigItem.GetAllTemplatesInProject( _doc );
                ViewTypeTemplate.AllTemplates = all;
              }
            }
          }

          // Notifications are raised only after all dependent values are updated, so bound
          // controls read a consistent state.
          OnPropertyChanged( "ViewName" );
          OnPropertyChanged( "AssemblieViewType" );
          OnPropertyChanged( "IsViewTypeVisible" );
          OnPropertyChanged( "ViewTypeTemplate" );
        }
      }
    }

    /// <summary>
    /// Créer une copie de
    /// </summary>
    public bool CreateFreeView
    {
      get
      {
        return _createFreeView;
      }
      set
      {
        // The requested value is kept only for section views and 3D ortho; for any other type the
        // flag is forced to false.
        if( AssemblyViewTypeUtiltes.IsSectionView( AssemblieViewType ) || AssemblieViewType == RevitAssemblyViewType.TreeDOrtho )
        {
          _createFreeView = value;
        }
        else
        {
          _createFreeView = false;
        }

        OnPropertyChanged( "CreateFreeView" );
      }
    }

    AssemblyViewViewNumberId _viewNumber;
    public AssemblyViewViewNumberId ViewNumber
    {
      get
      {
        return _viewNumber;
      }
      set
      {
        _viewNumber = value;
        OnPropertyChanged( "ViewNumber" );
      }
    }

    public string ViewName
    {
      get
      {
        // A blank name is replaced with the current type's description and stored, so ViewName
        // never returns an empty or whitespace string.
        if( string.IsNullOrWhiteSpace( _viewName ) )
        {
          _viewName = _assemblieViewType.GetDescription();
        }

        return _viewName;
      }
      set
      {
        _viewName = value;
      }
    }

    ViewTemplateConfigItem _viewTemplate;
    public ViewTemplateConfigItem ViewTemplate
    {
      get
      {
        return _viewTemplate;
      }
      set
      {
        _viewTemplate = value;
        OnPropertyChanged( "ViewTemplate" );
      }
    }

    DimensioningConfigItem _dimensioningTemplate;
    public DimensioningConfigItem DimensioningTemplate
    {
      get
      {
        return _dimensioningTemplate;
      }
      set
      {
        _dimensioningTemplate = value;
        OnPropertyChanged( "DimensioningTemplate" );
      }
    }

    DimensioningConfigItem _dimensioningTemplateImper;
    public DimensioningConfigItem DimensioningTemplateImper
    {
      get
      {
        return _dimensioningTemplateImper;
      }
      set
      {
        _dimensioningTemplateImper = value;
        OnPropertyChanged( "DimensioningTemplateImper" );
      }
    }

    /// <summary>
    /// get/set la configuration de cote qui dépend de l'unité revit (imperial or metric)
    /// </summary>
    [XmlIgnore]
    public DimensioningConfigItem DimensioningTemplateUnitDependent
    {
      get
      {
        // METRIC selects the metric field and any other display unit selects the imperial one.
        // This throws if SetDoc was not called.
        if( _doc.DisplayUnitSystem == DisplayUnit.METRIC ) return _dimensioningTemplate;
        else return _dimensioningTemplateImper;
      }
      set
      {
        if( _doc.DisplayUnitSystem == DisplayUnit.METRIC ) DimensioningTemplate = value;
        else DimensioningTemplateImper = value;
      }
    }

    public bool TagOtherCategories
    {
      get
      {
        // Reads only the metric tagging field, whatever the document units. It is true when a
        // tagging configuration other than the "-1" entry is chosen.
        return _taggingTemplate != null
          && _taggingTemplate.TaggingGUID != null
          && _taggingTemplate.TaggingGUID.GUID != "-1";
      }
    }

    public TaggingConfigItem TaggingTemplateUnitDependent
    {
      get
      {
        // Unlike TaggingTemplateXaml, this can return null because it reads the fields without
        // creating them.
        if( _doc.DisplayUnitSystem == DisplayUnit.METRIC ) return _taggingTemplate;
        else return _taggingTemplateImper;
      }
    }

    [XmlIgnore]
    public TaggingConfigItem TaggingTemplateXaml
    {
      get
      {
        // Creates the missing template for the active unit system, so the bound UI always gets an
        // object.
        if( _doc.DisplayUnitSystem == DisplayUnit.METRIC )
        {
          if( _taggingTemplate == null ) _taggingTemplate = new TaggingConfigItem();
          return _taggingTemplate;
        }
        else
        {
          if( _taggingTemplateImper == null ) _taggingTemplateImper = new TaggingConfigItem();
          return _taggingTemplateImper;
        }
      }
      set
      {
        if( _doc.DisplayUnitSystem == DisplayUnit.METRIC )
        {
          _taggingTemplate = value;
          // The notification names the underlying property, not TaggingTemplateXaml.
          OnPropertyChanged( "TaggingTemplate" );
        }
        else
        {
          _taggingTemplateImper = value;
          OnPropertyChanged( "TaggingTemplateImper" );
        }
      }
    }

    TaggingConfigItem _taggingTemplate;
    public TaggingConfigItem TaggingTemplate
    {
      get
      {
        if( _taggingTemplate == null )
        {
          _taggingTemplate = new TaggingConfigItem();
        }

        return _taggingTemplate;
      }
      set
      {
        _taggingTemplate = value;
        OnPropertyChanged( "TaggingTemplate" );
      }
    }

    TaggingConfigItem _taggingTemplateImper;
    public TaggingConfigItem TaggingTemplateImper
    {
      get
      {
        if( _taggingTemplateImper == null )
        {
          _taggingTemplateImper = new TaggingConfigItem();
        }
        return _taggingTemplateImper;
      }
      set
      {
        _taggingTemplateImper = value;
        OnPropertyChanged( "TaggingTemplateImper" );
      }
    }

    /// <summary>
    /// Objet comparant la liste 
    /// </summary>
    /// <param name="allTemplates"></param>
    public void SetTaggingConfigurations( List<GuidAndName> allTemplates )
    {
      // The list goes to the template of the document's unit system, so this needs _doc.
      TaggingTemplateXaml.SetTaggingConfigurations( allTemplates );
    }

    bool _isDuplicateConfigItem;

    #region IDataErrorInfo Membres

    public string Error
    {
      // No validation errors are reported, for the whole item or for any column.
      get { return string.Empty; }
    }

    public string this[ string columnName ]
    {
      get { return null; }
    }
    #endregion

    #region INotifyPropertyChanged Membres

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged( string name )
    {
      // The delegate is copied first, so an unsubscribe between the null check and the call cannot
      // cause a null invocation.
      PropertyChangedEventHandler Handler = PropertyChanged;
      if( Handler != null )
      {
        Handler( this, new PropertyChangedEventArgs( name ) );
      }
    }
    #endregion


    public bool IsCreateViewOrCreateFreeView()
    {
      return CreateFreeView;
    }

    public bool IsCreateViewOrCreateFreeView( WorkshopViewType workshopViewType )
    {
      // Only free section views depend on the flag; every other workshop view type counts as
      // created.
      if( workshopViewType == WorkshopViewType.FreeSectionView ) return CreateFreeView;
      return true;
    }

    /// <summary>
    /// The name, view type, template and persisted info come from this instance, while the crop
    /// flags are read from viewConfigItem. Steps run in order and the first exception stops the
    /// rest silently. For example, a failure while persisting the smart-view info leaves both
    /// templates unapplied.
    /// </summary>
    public void SetViewByConfig( View view, SmartViewConfig config,
        AssemblyData assemblyData, SmartViewConfigItem viewConfigItem, bool isUpdate = false,
        bool allowRotateOfNotrevitViews = true, string viewNamePrefix = "", bool setViewName = true )
    {
      try
      {
        if( setViewName )
        {
          SetViewName( view, ViewName, viewNamePrefix );
        }

        ParameterUtilsAc.SetParameterValue( view.get_Parameter( BuiltInParameter.VIEWER_CROP_REGION_VISIBLE ), viewConfigItem.CropRegionVisible );
        ParameterUtilsAc.SetParameterValue( view.get_Parameter( BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE ), viewConfigItem.CropViewEnabled );

        SetViewDetail( view, ViewDetailLevel.Fine );

        FillSmartViewTypeParameter( view );

        // The view template list is read from _doc, so SetDoc must have been called; otherwise the
        // catch ends the method here.
        List<ElementAndIdAndName> allViewTemplates = SmartViewConfig.InitAllViewTemplatesInner( _doc );

        ViewTypeTemplate?.ApplyTo( view );
        ViewTemplate?.ApplyTo( view, allViewTemplates );

        if( view is View3D v )
        {
          // The lock state of 3D views comes from the shared config, not from this item.
          new ViewLocker().Set3DViewLock( view as View3D, config.Lock3DViews );
        }
      }
      catch { }
    }
    public static void SetViewDetail( View view, ViewDetailLevel detailLevels )
    {
      try
      {
        if( view != null )
        {
          // The detail level is written as the enum's integer value. A null view is skipped and
          // any failure is ignored.
          ParameterUtilsAc.SetParameterValue( view, BuiltInParameter.VIEW_DETAIL_LEVEL, ( int )detailLevels );
        }
      }
      catch
      {
        
      }
    }

    private void FillSmartViewTypeParameter( View view, bool isMakeshifAssembly = false )
    {
      
      try
      {
        if( view != null )
        {
          // The shared parameters are ensured in the view's own document before this item is
          // persisted on the view through SmartViewInfo.
          SmartTagsSharedParameters.Create( view.Document );
          SmartViewInfo<SmartViewConfigItem> si = new SmartViewInfo<SmartViewConfigItem>( this, isMakeshifAssembly );
          si.PersistOn( view );
        }
      }
      catch
      {

      }
    }

    [XmlIgnore] public bool IsDuplicateConfigItem
    {
      get
      {
        return _isDuplicateConfigItem;
      }
      set
      {
        // The notification fires only on a real change, so setting the same value twice raises
        // nothing.
        bool change = _isDuplicateConfigItem != value;
        _isDuplicateConfigItem = value;

        if( change )
        {
          OnPropertyChanged( "IsDuplicateConfigItem" );
        }
      }
    }

    /// <summary>
    /// Cette methode retourne true si la vue currente est a dimensionee
    /// enCompareant la vue de destination avec tous les autres type de vue.
    /// Comme ca seul les vues valide seront a dimensionner.
    /// </summary>
    /// <returns></returns>
    public bool IsViewDimensionable()
    {
      // Schedules, sheets, 3D ortho, legends and the invalid type are excluded; every other type
      // can be dimensioned.
      if( AssemblieViewType != RevitAssemblyViewType.Invalid &&
                AssemblieViewType != RevitAssemblyViewType.ScheduleMaterialakeoff &&
                AssemblieViewType != RevitAssemblyViewType.SchedulePartList &&
                AssemblieViewType != RevitAssemblyViewType.SingleCategorySchedule &&
                AssemblieViewType != RevitAssemblyViewType.Sheet &&
                AssemblieViewType != RevitAssemblyViewType.TreeDOrtho &&
                AssemblieViewType != RevitAssemblyViewType.Legend
              )
      { return true; }
      return false;
    }

    /// <summary>
    /// Rotation du schéma
    /// </summary>
    ViewSectionRotation _viewSectionRotationType;
    public ViewSectionRotation ViewSectionRotationType
    {
      get
      {
        return _viewSectionRotationType;
      }
      set
      {
        _viewSectionRotationType = value;
        // The assigned value passes through the migration before it is stored, so reading the
        // property can return a different value than was set.
        _viewSectionRotationType = _viewSectionRotationType.MigrateMinusRotate180IfNeeded();  
        OnPropertyChanged( "ViewSectionRotationType" );
      }
    }

    bool _rotateSlopedElements;
    public bool RotateSlopedElements
    {
      get
      {
        return _rotateSlopedElements;
      }
      set
      {
        _rotateSlopedElements = value; OnPropertyChanged( "RotateSlopedElements" );
      }
    }
  }
}
