using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The tag type that the elements of a configured view are tagged with, kept by unique id, id
    /// and name so it can be found again in another project. CreateTag switches tagging by this
    /// type on; it excludes tagging by a tagging configuration.
    /// </summary>
    public class TagTemplateConfigItem
    {
        private const string ConfigFileName = "TagTemplate.xml";

        private string _tagTemplateUID = "";
        private long _tagTemplateID = -1;
        private string _tagTemplateName = "";
        private bool _createTag;

        [XmlIgnore]
        public Document _doc;

        public TagTemplateConfigItem()
        {
        }

        public TagTemplateConfigItem(ElementId tagTemplateId)
        {
            TagTemplateId = tagTemplateId;
        }

        /// <summary>
        /// The configured view the tag type belongs to; told when CreateTag changes.
        /// </summary>
        [XmlIgnore]
        public AssemblyViewConfigItem MyHost { get; set; }

        public bool CreateTag
        {
            get => _createTag;
            set
            {
                _createTag = value;
                MyHost?.NotifyTaggingPropertyChanged();
            }
        }

        public string TagTemplateUID
        {
            get => _tagTemplateUID;
            set => _tagTemplateUID = value;
        }

        public long TagTemplateID
        {
            get => _tagTemplateID;
            set => _tagTemplateID = value;
        }

        public string TagTemplateName
        {
            get => _tagTemplateName;
            set => _tagTemplateName = value;
        }

        /// <summary>
        /// Setting the id takes the unique id and name of the type from the document; the invalid
        /// id clears them.
        /// </summary>
        [XmlIgnore]
        public ElementId TagTemplateId
        {
            get => ElementIdWrapper.Create(TagTemplateID);
            set
            {
                if (value != null)
                {
                    TagTemplateID = value.IntOrLong();
                    UpdateTypeInfo(_doc);
                }
            }
        }

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; }

        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                if (TagTemplateId == ElementId.InvalidElementId)
                {
                    TagTemplateUID = "";
                    TagTemplateName = "";
                    return;
                }

                if (CollectorUtils.GetElement(doc, TagTemplateId) is FamilySymbol type)
                {
                    TagTemplateUID = type.UniqueId;
                    TagTemplateName = type.Name;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Binds the document and the tag types to choose from, and finds the saved type in them:
        /// by id, then by unique id, then by name. A type not found leaves the invalid id.
        /// </summary>
        public void SetAllTemplates(List<ElementAndIdAndName> allTemplates, Document doc)
        {
            _doc = doc;
            AllTemplates = allTemplates;
            try
            {
                var type = GetTagType(doc);
                _tagTemplateID = type != null ? type.Id.IntOrLong() : ElementId.InvalidElementId.IntOrLong();
            }
            catch
            {
            }
        }

        private Element GetTagType(Document doc)
        {
            if (CollectorUtils.GetElement(doc, TagTemplateId) is FamilySymbol byId)
            {
                return byId;
            }

            if (!string.IsNullOrWhiteSpace(TagTemplateUID) && CollectorUtils.GetElement(doc, TagTemplateUID) is FamilySymbol byUid)
            {
                return byUid;
            }

            var byName = AllTemplates?.Find(x => x.ElementID != ElementId.InvalidElementId && x.Name == TagTemplateName);
            return byName != null ? CollectorUtils.GetElement(doc, byName.ElementID) : null;
        }

        /// <summary>
        /// The tag types of the document (the types of the tag categories) and a "no tag" entry
        /// with the invalid id, sorted by name.
        /// </summary>
        public static List<ElementAndIdAndName> GetAllTagTemplatesInDocument(Document doc)
        {
            var templates = new List<ElementAndIdAndName>();
            try
            {
                templates.AddRange(new FilteredElementCollector(doc)
                    .OfClass(typeof(FamilySymbol))
                    .Where(x => x.Category != null && x.Category.IsTagCategory)
                    .Select(x => new ElementAndIdAndName(x, x.Id, x.Name)));
            }
            catch
            {
            }

            templates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId,
                Localization.GetString("globalListItemNone", "-- None --")));
            return templates.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// The tag type saved in the user's settings (the metric or imperial file where these are
        /// kept apart), bound to the document; a missing or unreadable file gives no tag type.
        /// </summary>
        public static TagTemplateConfigItem GetConfig(Document doc)
        {
            TagTemplateConfigItem config = null;
            try
            {
                config = AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL
                    ? AppDomainUtils.ApplicationData.DeserializeXml(typeof(TagTemplateConfigItem),
                        AssemblyViewConfig.GetPathToMetricImperial(ConfigFileName)) as TagTemplateConfigItem
                    : AppDomainUtils.ApplicationData.DeserializeXml(typeof(TagTemplateConfigItem), ConfigFileName) as TagTemplateConfigItem;
            }
            catch
            {
            }

            config = config ?? new TagTemplateConfigItem(ElementId.InvalidElementId);
            config.SetAllTemplates(GetAllTagTemplatesInDocument(doc), doc);
            return config;
        }
    }
}
