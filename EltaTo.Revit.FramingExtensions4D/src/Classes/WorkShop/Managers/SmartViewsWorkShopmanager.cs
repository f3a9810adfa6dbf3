/*
 * Serializable workshop manager for smart views. It holds the same template configs as the default
 * manager, a SmartViewConfig for views and no document. Assigning SmartViewsConfig subscribes
 * OnItemPropertyChanged to each item and to each item's view template. The handler reruns the
 * uniqueness check when a relevant property changes. Persist refuses to save while items are not
 * uniquely comparable.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

[Serializable]
public class SmartViewsWorkShopmanager : WorkShopmanagerBase, IWorkShopmanager, IXmlConfiguration, IConfiguration,
    IXmlConfigurationWithPersistance<SmartViewsWorkShopmanager>
{
    #region Attributes
    private SheetTemplateConfigItem _sheetConfig;
    private TagTemplateConfigItem _tagConfig;
    private MaterialTakeOffTemplateConfigItem _takeOffConfig;
    private ScheduleTemplateConfigItem _scheduleConfig;
    private ScheduleTemplateConfigItem _singleScheduleConfig;
    private SmartViewConfig _assemblyViewsConfig;
    #endregion

    #region Constructors
    public SmartViewsWorkShopmanager()
    {
    }

    /// <summary>
    /// Hides the base Persist with new, so the uniqueness check runs only when called through this
    /// type. It returns false without saving when the check fails.
    /// </summary>
    public new bool Persist(string name = "")
    {
        
        bool r= SmartViewsConfig.IsAllItemsUniquelyComparable();
        if (!r)
        {
            return false;
        }
        return base.Persist(name);
    }

    private void RefreshConfigValuesAfterReadFromFile()
    {
        try
        {
            try
            {
                // Removing before adding keeps repeated calls from stacking duplicate handlers;
                // removing a handler that is not attached does nothing.
                foreach (SmartViewConfigItem item in SmartViewsConfig.AssemblyViewConfigItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }
            catch
            {
                // ignored
            }

            // Kept in its own try so a failure in the item loop does not skip the view template
            // subscriptions; a null config makes both loops throw and be ignored.
            try
            {
                foreach (SmartViewConfigItem item in SmartViewsConfig.AssemblyViewConfigItems)
                {
                    // Items without a view template get only their own subscription.
                    if (item.ViewTemplate != null)
                    {
                        item.ViewTemplate.PropertyChanged -= OnItemPropertyChanged;
                        item.ViewTemplate.PropertyChanged += OnItemPropertyChanged;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
        catch
        {
        }
    }
    public ScheduleTemplateConfigItem SingleScheduleConfig
    {
        get => _singleScheduleConfig;
        set => _singleScheduleConfig = value;
    }

    public SmartViewConfig SmartViewsConfig
    {
        get => _assemblyViewsConfig;
        set
        {
            // The field is set first because the refresh reads the items through SmartViewsConfig.
            _assemblyViewsConfig = value;
            RefreshConfigValuesAfterReadFromFile();
        }
    }

    [XmlIgnore]
    public IViewConfig ViewsConfig => _assemblyViewsConfig;

    public override ScheduleTemplateConfigItem ScheduleConfig
    {
        get => _scheduleConfig;
        set => _scheduleConfig = value;
    }

    public override MaterialTakeOffTemplateConfigItem TakeOffConfig
    {
        get => _takeOffConfig;
        set => _takeOffConfig = value;
    }

    public override TagTemplateConfigItem TagConfig
    {
        get => _tagConfig;
        set => _tagConfig = value;
    }

    public override SheetTemplateConfigItem SheetConfig
    {
        get => _sheetConfig;
        set => _sheetConfig = value;
    }



    
    #endregion

    #region Methods
    public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // Besides the item names, CreateFreeView and ViewTemplate are watched, and view
            // templates raise through this same handler. Exceptions from the check are swallowed.
            if (e.PropertyName == "AssemblieViewType" || e.PropertyName == "ViewTemplateId" ||
                e.PropertyName == "CreateView" || e.PropertyName == "CreateFreeView" || e.PropertyName == "ViewTemplate" ||
                e.PropertyName == "LayerType" || e.PropertyName == "ViewNumber" ||
                e.PropertyName == "SheetNumberPostfix" || e.PropertyName == "SheetNumberPrefix")
            {
                SmartViewsConfig.IsAllItemsUniquelyComparable();
            }
        }
        catch
        {
        }
    }


    /// <summary>
    /// GUID and ConfigurationName come from the base class.
    /// </summary>
    public GuidAndName GetConfigurationData()
    {
        return new GuidAndName(GUID,ConfigurationName);
    }
    #endregion
}
