/*
 * Stores which sheet serves as the template for generated assembly sheets, keeping its element id,
 * unique id, sheet number and display name, and saves that choice as XML in application data.
 * GetConfig loads the saved choice or a default one and then calls Init. Init records the
 * document, fills the candidate list from a global cache and resolves the template again, first by
 * the stored element id and then by the stored sheet number. Every assignment to SheetTemplateId
 * refreshes the other fields through UpdateTypeInfo, so Init must run first for that refresh to
 * see a document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using System.Xml.Serialization;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System.ComponentModel;
using EltaTo.ElementUtils;
using EltaTo.CollectionExtensions;
using System.Xml;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.Cache;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class SheetTemplateConfigItem
    {
        /////////////////////////////////////////////////

        public static bool ONLY_TEMPLATE_SHEETS = true;

        private string _sheetTemplateUID = "";
        /// <summary>
        /// -1 marks no template; this is the serialized number behind SheetTemplateId.
        /// </summary>
        private long _sheetTemplateID = -1;
        private string _sheetTemplateName = "";
        private string _sheetNumber = "";

        private List<ElementAndIdAndName> _allTeplates;

        /// <summary>
        /// Set by Init; until then, SheetTemplateId assignments call UpdateTypeInfo without a
        /// document.
        /// </summary>
        private Document _doc;

        /////////////////////////////////////////////////

        public SheetTemplateConfigItem() { }
        public SheetTemplateConfigItem(ElementId sheetTemplateTypeId)
        {
            SheetTemplateId = sheetTemplateTypeId;
        }

        /////////////////////////////////////////////////


        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                // An invalid id clears the unique id and the number but leaves SheetTemplateName
                // as it was.
                if (SheetTemplateId == ElementId.InvalidElementId)
                {
                    SheetTemplateUID = "";
                    SheetNumber = "";
                    return;
                }
                var type = CollectorUtils.GetElement(doc, SheetTemplateId) as ViewSheet;
                if (type != null)
                {
                    SheetTemplateUID = type.UniqueId;
                    SheetNumber = type.SheetNumber;
                    // Joins number and name with " - ", so sheet A101 named Panel gives "A101 -
                    // Panel".
                    SheetTemplateName = type.SheetNumber + " - " + type.Name;
                }
            }
            catch { }
        }
        public void Persist()
        {
            try
            {
                // With separate metric and imperial configs the file is written to a unit-specific
                // path, otherwise to the shared SheetTemplate.xml. Errors are swallowed, so a
                // failed save goes unnoticed.
                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, AssemblyViewConfig.GetPathToMetricImperial("SheetTemplate.xml"));
                }
                else AppDomainUtils.ApplicationData.SerializeXml(this, "SheetTemplate.xml");
            }
            catch { }
        }

        /////////////////////////////////////////////////

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get => _allTeplates; set => _allTeplates = value; }

        /////////////////////////////////////////////////

        public static SheetTemplateConfigItem GetConfig(Document doc)
        {
            try
            {
                // The shared file is read first and then replaced by the unit-specific one
                // whenever separate configs are on, so with that flag set the shared file's
                // content is never returned.
                var cnf = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SheetTemplateConfigItem), "SheetTemplate.xml") as SheetTemplateConfigItem;

                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    var p = AssemblyViewConfig.GetPathToMetricImperial("SheetTemplate.xml");
                    cnf = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SheetTemplateConfigItem), p) as SheetTemplateConfigItem;
                }

                if (cnf != null)
                {
                    cnf.Init(doc);
                    return cnf;
                }
            }
            catch { }
            // Reached when nothing loaded or loading threw; a default item is built and
            // initialised in the same way.
            var newCnf = new SheetTemplateConfigItem();


            newCnf.InitDefault();
            newCnf.Init(doc);

            return newCnf;
        }
        public void InitDefault()
        {
            // Only the display name is set; the id and the sheet number keep their empty defaults.
            SheetTemplateName = "Framing Assembly  -  extended schedule";

        }

        /////////////////////////////////////////////////

        public string SheetNumber { get => _sheetNumber; set => _sheetNumber = value; }
        public string SheetTemplateUID { get => _sheetTemplateUID; set => _sheetTemplateUID = value; }

        /// <summary>
        /// Deserialization assigns this number directly, which does not trigger UpdateTypeInfo,
        /// unlike SheetTemplateId.
        /// </summary>
        public long SheetTemplateID { get => _sheetTemplateID; set => _sheetTemplateID = value; }


        [XmlIgnore]
        public ElementId SheetTemplateId
        {
            get { return ElementIdWrapper.Create(SheetTemplateID); }
            set
            {
                if (value != null)
                {
                    SheetTemplateID = value.IntOrLong();
                    UpdateTypeInfo(_doc);
                }
            }
        }
        public string SheetTemplateName { get => _sheetTemplateName; set => _sheetTemplateName = value; }



        internal ViewSheet GetTemplate(Document doc)
        {
            try
            {
                var sheetTemplate = CollectorUtils.GetElement(doc, SheetTemplateId) as ViewSheet;
                if (sheetTemplate != null) return sheetTemplate;
                else
                {
                    // Used when the id no longer resolves, for example in another document: the
                    // first candidate with the same sheet number is taken. AllTemplates has to be
                    // filled, and Init fills it before calling this.
                    if (!AllTemplates.IsNullOrEmptyIList() && AllTemplates.Any(x => x.Number == SheetNumber))
                    {
                        return CollectorUtils.GetElement(doc, AllTemplates.Find(x => x.Number == SheetNumber).ElementID) as ViewSheet;
                    }
                }
            }
            catch { }
            return null;
        }


        /////////////////////////////////////////////////

        public void Init(Document doc, bool addNoTemplate = true)
        {
            // The document and the candidate list are set first because GetTemplate's fallback
            // reads AllTemplates and the SheetTemplateId setter reads _doc.
            _doc = doc;
            AllTemplates = GetAllSheetTemplates(doc, addNoTemplate);
            try
            {
                var sheetTemplate = GetTemplate(doc);
                if (sheetTemplate != null)
                {
                    SheetTemplateId = sheetTemplate.Id;
                }
            }
            catch { }
        }
        private static List<ElementAndIdAndName> GetAllSheetTemplates(Document doc, bool addNoTemplate = true)
        {
            // The cache key includes neither doc nor addNoTemplate, so those arguments shape the
            // list only when the factory builds it.
            return GlobalCache.CacheManager.Get(WorkshopCache.AllSheetViewTemplatesKey, () => GetAllSheetTemplatesInner(doc, addNoTemplate));
        }
        private static List<ElementAndIdAndName> GetAllSheetTemplatesInner(Document doc, bool addNoTemplate = true)
        {
            var views = doc.GetElementsOfClass(typeof(ViewSheet));
            List<ViewSheet> sheets = new List<ViewSheet>();
            if (views != null && views.Count > 0)
            {
                // If the cast fails the list stays empty, and only the optional no-template entry
                // is returned.
                try { sheets = views.Cast<ViewSheet>().ToList(); }
                catch { }
            }

            var allSheets = new List<ElementAndIdAndName>();
            if (sheets.Count > 0)
            {
                foreach (var sheet in sheets)
                {
                    if (!ONLY_TEMPLATE_SHEETS)
                    {
                        if (AssemblyViewConfigItem.GetViewType(sheet) == RevitAssemblyViewType.Sheet)
                        {
                            allSheets.Add(new ElementAndIdAndName(sheet));
                        }
                    }
                    else
                    {
                        var assembly = sheet.GetAssemblyInstance();
                        if (assembly != null)
                        {
                            var extendedAssemblyData = ExtendedData.AssemblyInfo.Get(assembly);
                            if (extendedAssemblyData != null)
                            {
                                if (!string.IsNullOrWhiteSpace(extendedAssemblyData.ConfigurationName))
                                {
                                    var item = new ElementAndIdAndName(sheet);
                                    item.AditionalData = extendedAssemblyData.ConfigurationName;
                                    // Each item carries the configuration name and the assembly
                                    // name alongside the sheet.
                                    item.AssemblyName= assembly.Name;

                                    allSheets.Add(item);
                                }
                            }
                        }
                    }



                }

            }
            if (addNoTemplate)
            {
                // The no-template entry uses InvalidElementId, and UpdateTypeInfo treats that id
                // as clearing the unique id and the number.
                allSheets.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }


            // Sorting by DisplayName places the no-template entry among the sheets according to
            // its text.
            return allSheets.OrderBy(x => x.DisplayName).ToList();

        }


    }
}
