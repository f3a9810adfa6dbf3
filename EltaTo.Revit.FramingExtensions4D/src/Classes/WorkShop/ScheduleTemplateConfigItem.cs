/*
 * Keeps the choice of a Revit schedule view used as a template and finds it again in a document.
 * The choice is stored as numeric ID, unique ID and name. GetConfig loads the XML, or builds a
 * default, then Init stores the document, fills AllTemplates from the cache and resolves the
 * template. GetTemplate tries the unique ID, then the name among AllTemplates, then the numeric
 * ID; reassigning SheetTemplateId refreshes the UID and name and raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.ElementUtils;
using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class ScheduleTemplateConfigItem : INotifyPropertyChanged
{
    /// <summary>
    /// Public but XmlIgnore; set by Init and SetAllTemplates and used by the SheetTemplateId
    /// setter.
    /// </summary>
    [XmlIgnore]
    public Document _doc;

    private List<ElementAndIdAndName> _allTeplates;

    public event PropertyChangedEventHandler? PropertyChanged;

    public void Persist(string fileName = "PartListTemplate.xml")
    {
        try
        {
            if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                ApplicationData.SerializeXmlWithPath(this, AssemblyViewConfig.GetPathToMetricImperial(fileName));
            }
            else
            {
                ApplicationData.SerializeXml(this, fileName);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// When the flag is set, the metric/imperial file replaces the plain file's result even if that
    /// yields null, so a missing file there leads to the default rather than to the plain file.
    /// </summary>
    public static ScheduleTemplateConfigItem GetConfig(Document doc, string fileName = "PartListTemplate.xml")
    {
        try
        {
            ScheduleTemplateConfigItem? pc = ApplicationData.DeserializeXml(typeof(ScheduleTemplateConfigItem), fileName) as ScheduleTemplateConfigItem;
            if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                string saveToPath = AssemblyViewConfig.GetPathToMetricImperial(fileName);
                pc = ApplicationData.DeserializeXml(typeof(ScheduleTemplateConfigItem), saveToPath) as ScheduleTemplateConfigItem;
            }

            if (pc != null)
            {
                pc.Init(doc);
                return pc;
            }
        }
        catch
        {
        }

        ScheduleTemplateConfigItem config = new ScheduleTemplateConfigItem();
        config.InitDefault();
        config.Init(doc);
        return config;
    }

    /// <summary>
    /// Only the name is set, and the ID stays -1, so GetTemplate can only find the template by
    /// name; the name is compared with exact equality, spacing included.
    /// </summary>
    public void InitDefault()
    {
        SheetTemplateName = "Framing Assembly  -  extended schedule";
    }

    public string SheetTemplateUID
    {
        get
        {
            return _sheetTemplateUID;
        }

        set
        {
            _sheetTemplateUID = value;
        }
    }

    public long SheetTemplateID
    {
        get
        {
            return _sheetTemplateID;
        }

        set
        {
            _sheetTemplateID = value;
        }
    }

    /// <summary>
    /// The setter ignores null, refreshes UID and name through UpdateTypeInfo with _doc, and is the
    /// only member here that raises PropertyChanged.
    /// </summary>
    [XmlIgnore]
    public ElementId SheetTemplateId
    {
        get
        {
            return (SheetTemplateID).Create();
        }

        set
        {
            if (value != null)
            {
                SheetTemplateID = value.IntOrLong();
                UpdateTypeInfo(_doc);
                OnPropertyChanged(nameof(SheetTemplateId));
            }
        }
    }

    public string SheetTemplateName
    {
        get
        {
            return _sheetTemplateName;
        }

        set
        {
            _sheetTemplateName = value;
        }
    }

    private string _sheetTemplateUID = "";
    private long _sheetTemplateID = -1;
    private string _sheetTemplateName = "";

    public ScheduleTemplateConfigItem()
    {
    }

    /// <summary>
    /// _doc is still null here, so the refresh inside the setter has no document.
    /// </summary>
    public ScheduleTemplateConfigItem(ElementId sheetTemplateTypeId)
    {
        SheetTemplateId = sheetTemplateTypeId;
    }

    /// <summary>
    /// A resolved schedule copies its data in, and InvalidElementId (the no-template choice) clears
    /// UID and name. Any other unresolved ID keeps the old UID and name.
    /// </summary>
    public void UpdateTypeInfo(Document doc)
    {
        try
        {
            if (CollectorUtils.GetElement(doc, SheetTemplateId) is ViewSchedule scheduleTemplate)
            {
                SetElementData(scheduleTemplate);
            }
            else if (SheetTemplateId == ElementId.InvalidElementId)
            {
                SheetTemplateUID = "";
                SheetTemplateName = "";
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Writes the ID field directly, so no PropertyChanged is raised.
    /// </summary>
    private void SetElementData(ViewSchedule scheduleTemplate)
    {
        SheetTemplateUID = scheduleTemplate.UniqueId;
        SheetTemplateName = scheduleTemplate.Name;
        _sheetTemplateID = scheduleTemplate.Id.IntOrLong();
    }

    [XmlIgnore]
    public List<ElementAndIdAndName> AllTemplates
    {
        get { return _allTeplates; }
        set { _allTeplates = value; }
    }

    /// <summary>
    /// Example: if the UID is not found in doc, the template is looked up by name in AllTemplates;
    /// only if neither matches is the numeric ID tried.
    /// </summary>
    public ViewSchedule? GetTemplate(Document doc)
    {
        try
        {
            if (CollectorUtils.GetElement(doc, SheetTemplateUID) is ViewSchedule scheduleTemplate)
            {
                return scheduleTemplate;
            }

            if (!string.IsNullOrWhiteSpace(SheetTemplateName) && !CollectionUtils.IsNullOrEmptyIList(AllTemplates))
            {
                ElementAndIdAndName? templateByName = AllTemplates.Find((x) => x.Name == SheetTemplateName);
                if (templateByName != null)
                {
                    return CollectorUtils.GetElement(doc, templateByName.ElementID) as ViewSchedule;
                }
            }

            scheduleTemplate = CollectorUtils.GetElement(doc, SheetTemplateId) as ViewSchedule;
            if (scheduleTemplate != null)
            {
                return scheduleTemplate;
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// AllTemplates has to be filled before GetTemplate, or the name fallback has nothing to
    /// search; reassigning SheetTemplateId afterwards refreshes UID and name with _doc already set.
    /// </summary>
    public void Init(Document doc)
    {
        this._doc = doc;
        AllTemplates = GetAllTemplatesInProject(doc);
        ViewSchedule? template = GetTemplate(doc);
        if (template != null)
        {
            SheetTemplateId = template.Id;
        }
    }

    /// <summary>
    /// The cache key does not include doc or addNone, so these only shape the list when the factory
    /// runs.
    /// </summary>
    public static List<ElementAndIdAndName> GetAllTemplatesInProject(Document doc, bool addNone = true)
    {
        return CacheManager.Get<List<ElementAndIdAndName>>(WorkshopCache.AllScheduleViewTemplatesKey, () =>
        {
            return GetAllTemplatesInProjectInner(doc, addNone);
        });
    }

    /// <summary>
    /// Keeps named schedules that have an object-type element and no associated assembly, skipping
    /// revision schedules by their view-name prefix. A failed cast leaves the list empty. The
    /// no-template entry is sorted in with the rest, so where it lands depends on its localized
    /// text.
    /// </summary>
    public static List<ElementAndIdAndName> GetAllTemplatesInProjectInner(Document doc, bool addNone = true)
    {
        List<Element> vtsHelper = CollectorUtils.GetElementsOfClass(doc, typeof(ViewSchedule));

        List<ViewSchedule> vts = new List<ViewSchedule>();
        if (vtsHelper != null && vtsHelper.Count > 0)
        {
            try
            {
                vts = vtsHelper.Cast<ViewSchedule>().ToList();
            }
            catch
            {
            }
        }

        List<ElementAndIdAndName> names = new List<ElementAndIdAndName>();
        foreach (ViewSchedule vt in vts)
        {
            if (!string.IsNullOrWhiteSpace(vt.Name) && !vt.GetViewName().StartsWith("<Revision Schedule>"))
            {
                if (vt.GetObjectTypeAsElement() != null && vt.AssociatedAssemblyInstanceId == ElementId.InvalidElementId)
                {
                    names.Add(new ElementAndIdAndName(vt, vt.Id, vt.Name));
                }
            }
        }

        if (addNone)
        {
            names.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
        }

        names = names.OrderBy(x => x.Name).ToList();

        return names;
    }

    /// <summary>
    /// Stores the list and, when given, the document. If no template resolves, only the ID is set
    /// to InvalidElementId's value and the UID and name are kept.
    /// </summary>
    public void SetAllTemplates(List<ElementAndIdAndName> allTemplates, Document doc = null)
    {
        _allTeplates = allTemplates;
        if (doc is not null)
        {
            _doc = doc;
        }

        try
        {
            ViewSchedule? template = GetTemplate(_doc);
            if (template != null)
            {
                SetElementData(template);
            }
            else
            {
                _sheetTemplateID = ElementId.InvalidElementId.IntOrLong();
            }
        }
        catch
        {
        }
    }

    protected void OnPropertyChanged(string name)
    {
        PropertyChangedEventHandler? handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
