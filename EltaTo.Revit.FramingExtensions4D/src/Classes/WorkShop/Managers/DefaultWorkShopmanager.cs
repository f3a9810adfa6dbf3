/*
 * Workshop manager that holds every template configuration used for one Revit document: sheet,
 * tag, material takeoff, part list schedule, single schedule and assembly views. The document
 * constructor loads each of these from the document and then hands itself to the repository
 * refresh. The class is serializable, and members marked XmlIgnore are left out of the XML.
 * OnItemPropertyChanged reruns the assembly view uniqueness check when a relevant item property
 * changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using EltaTo.Repository;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

[Serializable]
public class DefaultWorkShopmanager : WorkShopmanagerBase, IWorkShopmanager
{
    #region Attributes
    private Document _doc;
    private SheetTemplateConfigItem _sheetConfig;
    private TagTemplateConfigItem _tagConfig;
    private MaterialTakeOffTemplateConfigItem _takeOffConfig;
    private ScheduleTemplateConfigItem _scheduleConfig;
    private ScheduleTemplateConfigItem _singleScheduleConfig;
    private AssemblyViewConfig _assemblyViewsConfig;
    #endregion

    #region Constructors
    /// <summary>
    /// Leaves every field null; XmlSerializer needs a public parameterless constructor to create
    /// the type.
    /// </summary>
    public DefaultWorkShopmanager()
    {
    }

    public DefaultWorkShopmanager(Document doc)
    {
        Doc = doc;
        _sheetConfig = SheetTemplateConfigItem.GetConfig(Doc);
        _tagConfig = TagTemplateConfigItem.GetConfig(Doc);
        _takeOffConfig = MaterialTakeOffTemplateConfigItem.GetConfig(Doc);
        // Both schedule configs share one type, and the XML file name alone tells the part list
        // template apart from the single schedule template.
        _scheduleConfig = ScheduleTemplateConfigItem.GetConfig(Doc, "PartListTemplate.xml");
        _singleScheduleConfig = ScheduleTemplateConfigItem.GetConfig(Doc, "ScheduleTemplate.xml");
        _assemblyViewsConfig = AssemblyViewConfig.GetConfig(doc);
        // Runs after every config is loaded because it receives this manager and the document.
        AssemblyViewConfigRepository.RefreshConfigValuesAfterReadFromFile(doc, this, null);
    }
    public ScheduleTemplateConfigItem SingleScheduleConfig
    {
        get => _singleScheduleConfig;
        set => _singleScheduleConfig = value;
    }

    public AssemblyViewConfig AssemblyViewsConfig
    {
        get => _assemblyViewsConfig;
        set => _assemblyViewsConfig = value;
    }

    /// <summary>
    /// Same object as AssemblyViewsConfig, exposed through IViewConfig and ignored by XML so it is
    /// not written twice.
    /// </summary>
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

    /// <summary>
    /// Always null for this manager.
    /// </summary>
    [XmlIgnore]
    public SmartAssembliesSettingsVM Settings => null;

    /// <summary>
    /// Not serialized, so a deserialized manager has no document until Doc is set.
    /// </summary>
    [XmlIgnore]
    public Document Doc
    {
        get => _doc;
        set => _doc = value;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Only the listed property names trigger the uniqueness check, and any exception it throws is
    /// swallowed so it does not reach the code that raised the event.
    /// </summary>
    public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (e.PropertyName == "AssemblieViewType" || e.PropertyName == "ViewTemplateId" ||
                e.PropertyName == "CreateView" || e.PropertyName == "LayerType" || e.PropertyName == "ViewNumber" ||
                e.PropertyName == "SheetNumberPostfix" || e.PropertyName == "SheetNumberPrefix")
                AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, ConfigurationName);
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
