/*
 * Stores a chosen element type as a serializable long ID, unique ID and name, and resolves it back
 * to an element in the current document. The lookup tries the ID, then the unique ID, then a name
 * match in a supplied list of candidates. SetAllTemplates stores the document and the candidate
 * list that the Id setter and the name lookup depend on, so it should run before those are used.
 * The static helpers build those candidate lists for linear dimension types and text note types,
 * each with a default entry. The document, the list and the ElementId view are kept out of XML.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using EltaTo.Revit.FramingExtensions4D.Resources.ML;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    public class DimensionTypeConfigItem
    {
        /// <summary>
        /// ID -1 and empty strings mean no type is chosen until a lookup fills them.
        /// </summary>
        private string _UID = "";
        private long _ID = -1;
        private string _Name = "";

        public DimensionTypeConfigItem() { }

        public string UID
        {
            get
            {
                return _UID;
            }

            set
            {
                _UID = value;
            }
        }

        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [XmlIgnore]
        public ElementId Id
        {
            get
            {
                return ElementIdWrapper.Create(ID);
            }
            // Setting Id also refreshes UID and Name from the element through UpdateTypeInfo,
            // using the document stored by SetAllTemplates; a null value is ignored.
            set
            {
                if (value != null)
                {
                    ID = value.IntOrLong();
                    UpdateTypeInfo(_doc);
                }
            }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public void UpdateTypeInfo(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                //get the fs from doc
                var typeWithSameUID = CollectorUtils.GetElement(doc, Id);

                if (typeWithSameUID != null)
                {
                    //set data members to found type
                    UID = typeWithSameUID.UniqueId;
                    ID = typeWithSameUID.Id.IntOrLong();
                    Name = typeWithSameUID.Name;
                }
                else
                {
                    //didnt find valid fs
                    //set all fieldsto invalid
                    if (Id == ElementId.InvalidElementId)
                    {
                        // This branch is reached when the lookup finds nothing. UID and Name are
                        // cleared only for the invalid id, so a stale id keeps its name for the
                        // name-based fallback.
                        UID = "";
                        Name = "";
                    }
                }
            }
            catch { }
        }

        [XmlIgnore]
        public List<ElementAndIdAndName> Templates
        {
            get => _Templates;
            set => _Templates = value;
        }

        [XmlIgnore]
        public Autodesk.Revit.DB.Document _doc;
        private List<ElementAndIdAndName> _Templates;

        public void SetAllTemplates<T>(Autodesk.Revit.DB.Document doc, List<ElementAndIdAndName> templates) where T : Element
        {
            _doc = doc;
            _Templates = templates;
            try
            {
                //seting data from
                var type = (Element)GetSavedType<T>(_doc, false);
                // Resolves the saved type without logging and writes the backing field directly,
                // bypassing the Id setter so UID and Name stay as loaded. For example, if saved ID
                // 1200 is missing but the UID matches element 3400, ID becomes 3400.
                if (type != null)
                {
                    _ID = type.Id.IntOrLong();
                }
                else
                {
                    _ID = ElementId.InvalidElementId.IntOrLong();
                }
            }
            catch { }
        }

        public T GetSavedType<T>(Autodesk.Revit.DB.Document doc, bool logTextNoteTypesMissing = true) where T : Element
        {
            try
            {

                // The lookup order is saved id, then unique id, then a same-named entry in
                // Templates resolved through its element id. A match by id or unique id is
                // returned only if it is a T.
                T type = CollectorUtils.GetElement(doc, Id) as T;
                if (type != null)
                {
                    return type;
                }
                if (type == null)
                {
                    type = CollectorUtils.GetElement(doc, UID) as T;
                    if (type != null)
                    {
                        return type;
                    }
                }

                //***********else {template is not in project of smart tag***********

                //search by name in project
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    var tp = Templates.Find(x => x.Name == Name);
                    if (tp != null)
                    {
                        return CollectorUtils.GetElement(doc, tp.ElementID) as T;
                    }
                }

                // A missing type is reported only for TextNoteType, and only when logging is on
                // and a name was saved; other cases return null silently.
                if (logTextNoteTypesMissing && !string.IsNullOrWhiteSpace(Name) && typeof(T) == typeof(TextNoteType))
                {
                    AssemblyErrorLoger.Log(ReportItemType.TextNoteTypeNotFoundInCurrentProject, string.Format(SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnTextNoteTypeNotFoundInCurrentProject), Name));
                }
            }
            catch { }
            return default(T);
        }

        public DimensionType GetDimensionType(Autodesk.Revit.DB.Document doc)
        {
            try
            {

                // Uses the same order as GetSavedType, fixed to DimensionType. Here the name step
                // also requires a non-empty Templates list, and a miss is logged whenever a name
                // was saved.
                DimensionType type = CollectorUtils.GetElement(doc, Id) as DimensionType;
                if (type != null)
                {
                    return type;
                }
                if (type == null)
                {
                    type = CollectorUtils.GetElement(doc, UID) as DimensionType;
                    if (type != null)
                    {
                        return type;
                    }
                }

                //***********else {template is not in project of smart tag***********

                //search by name in project
                if (!string.IsNullOrWhiteSpace(Name) && !CollectionUtils.IsNullOrEmptyIList(Templates))
                {
                    var tp = Templates.Find(x => x.Name == Name);
                    if (tp != null)
                    {
                        return CollectorUtils.GetElement(doc, tp.ElementID) as DimensionType;
                    }
                }

                if (!string.IsNullOrWhiteSpace(Name))
                {
                    AssemblyErrorLoger.Log(ReportItemType.DimensonTypeNotFoundnCurrentProject, string.Format(SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnDimensonTypeNotFoundnCurrentProject), Name));
                }
            }
            catch { }
            return null;
        }

        public static List<ElementAndIdAndName> GetAllDimensionTypesInProject(Autodesk.Revit.DB.Document doc)
        {
            List<ElementAndIdAndName> templates = new List<ElementAndIdAndName>();
            try
            {
                if (doc != null)
                {
                    // Only linear dimension types are listed; a null document yields an empty
                    // list.
                    List<DimensionType> tmpls = DimensionUtils.GetLinearDimensionTypesInProject(doc);
                    if (tmpls != null && tmpls.Count > 0)
                    {
                        foreach (var item in tmpls)
                        {
                            templates.Add(new ElementAndIdAndName(item, item.Id, item.Name));
                        }
                    }


                    // The entry with a null element and the invalid id stands for the default
                    // type. Giving its id to the Id setter clears UID and Name when no element is
                    // found for it.
                    templates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId,"-- Default Dimension Type --"));

                    // The default entry is sorted by name along with the rest rather than kept at
                    // a fixed position.
                    templates = templates.OrderBy(x => x.Name).ToList();
                }
            }
            catch { }
            return templates;
        }

        public static List<ElementAndIdAndName> GetAllTextNoteTypesInProject(Autodesk.Revit.DB.Document doc)
        {
            List<ElementAndIdAndName> templates = new List<ElementAndIdAndName>();
            try
            {
                if (doc != null)
                {
                    List<TextNoteType> tmpls = TextNoteUtils.GetAllTextNoteTypes(doc);
                    if (tmpls != null && tmpls.Count > 0)
                    {
                        foreach (var item in tmpls)
                        {
                            templates.Add(new ElementAndIdAndName(item, item.Id, item.Name));
                        }
                    }


                    // As with dimension types, a default entry with the invalid id is added before
                    // sorting by name.
                    templates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, "-- Default Text Note Type --"));

                    templates = templates.OrderBy(x => x.Name).ToList();
                }
            }
            catch { }
            return templates;
        }


        public DimensionTypeConfigItem GetCopy()
        {
            // The copy is shallow: it shares the Templates list and the stored document with the
            // original.
            return (DimensionTypeConfigItem)this.MemberwiseClone();
        }
    }
}
