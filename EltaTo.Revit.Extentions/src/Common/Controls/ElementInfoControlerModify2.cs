/*
 * Builds the catalog of columns and groups for an element information form and decides which of
 * them start out selected, keeping both choices in XML files named per category. GetFilter
 * assembles a fixed set of built-in fields under seven named groups and adds one field for each
 * parameter read from the selected-parameters file. It then loads the saved selection and falls
 * back to defaults when none is saved or the saved one has no fields. The default paths delegate
 * to DefaultConfiguration when it is set; otherwise they use FormDefaultParameters and
 * FormDefaultGrouping and write the result back to disk so later calls read it. The two file names
 * are the state the methods share; they are set through the constructor or Init before GetFilter
 * runs. GetCategorySelectedParameterXmlFile turns an element selection into a file name, and
 * GetAgregattedGroups turns that file into group flags for the form.
 */
using EltaTo.ElementExtentions;
using EltaTo.Global;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using ElementFilter = EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.ElementFilter;
using Group = EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.Group;
using ElementInfoControler = EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.ElementInfoController;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Controller that overrides GetFilter. All of its persistence goes through groupingFileName,
    /// which is handed to the filter as its SerializationName, and selectedParametersFileName, so
    /// both should point at the intended files before GetFilter is called.
    /// </summary>
    public class ElementInfoControlerModify2:ElementInfoControler
    {
        /// <summary>
        /// When set, this takes over both default-building steps, SetDefaultSelectedParameters and
        /// SetDefaultFilterSelected; the local defaults in this class are used only while it is
        /// null.
        /// </summary>
        public Modify2.Controllers.DefaultConfigurationControler? DefaultConfiguration;
        
        /// <summary>
        /// Путь до библиотеки
        /// </summary>
        public string? LibraryLocation;
        
        /// <summary>
        /// Параметры по умолчанию
        /// </summary>
        public List<ParameterInfo>? FormDefaultParameters;
        
        /// <summary>
        /// Параметры по умолчанию (группировка дефолтная)
        /// </summary>
        public Dictionary<string, List<string>?>? FormDefaultGrouping;

        /// <summary>
        /// Имя файла с информацией о группах
        /// </summary>
        public string groupingFileName = "grouping_Default.xml";
        /// <summary>
        /// Имя файла с выбранными параметрами
        /// </summary>
        public string selectedParametersFileName = "sp_Default.xml";

        /// <summary>
        /// Keeps the "grouping_Default.xml" and "sp_Default.xml" defaults; callers can switch to
        /// other files later through Init.
        /// </summary>
        public ElementInfoControlerModify2() { }

        /// <summary>
        /// Both file names go through Init, so a null or empty argument leaves the matching default
        /// in place.
        /// </summary>
        public ElementInfoControlerModify2(
           string serializationName,
           string selectedParametersFileName,
           List<ParameterInfo>? defaultParameters = null
           )
        {
            Init(serializationName, selectedParametersFileName);
            // Stored as given; DefaultColumnsInitialization serializes it when the
            // selected-parameters file yields nothing, and GetAgregattedGroups copies it onto the
            // controller it uses.
            FormDefaultParameters = defaultParameters;
        }

        /// <summary>
        /// Each name is replaced only when its argument is non-empty, so a repeated call with an
        /// empty string keeps the previous file rather than clearing it; for example Init("",
        /// "sp_Walls.xml") changes only selectedParametersFileName.
        /// </summary>
        public void Init(string serializationName, string selectedParametersFileName)
        {

            if (!string.IsNullOrEmpty(serializationName))
            {
                groupingFileName = serializationName;
            }
            if (!string.IsNullOrEmpty(selectedParametersFileName))
            {
                // The parameter has the same name as the field, so the this qualifier is what
                // makes this assign the field.
                this.selectedParametersFileName = selectedParametersFileName;
            }
        }
        /// <summary>
        /// Builds the full field catalog and the current selection. Both outputs start as null and
        /// the whole body sits inside a catch-all. An exception before the filter is assigned
        /// leaves both null, and one after it leaves filterSelected null, so callers need to check
        /// both.
        /// </summary>
        public override void GetFilter(out ElementFilter? filter, out ElementFilterSelected? filterSelected)
        {
            filter = null;
            filterSelected = null;
            try
            {
                // The saved selection is read and written through this filter object below, and it
                // carries groupingFileName as its SerializationName.
                ElementFilter newFilter = new ElementFilter();

                newFilter.Fields = new List<Field>();
                newFilter.Groups = new List<Group>();
                newFilter.SerializationName = groupingFileName;

                // Fields are tied to groups only through the group's Name string copied into each
                // field's GroupCollection. Renaming a group here changes which fields belong to
                // it, and the same names are matched literally in GetAgregattedGroups and in the
                // "Common" fallbacks.
                Group groupingArchConstruction = new Group();
                groupingArchConstruction.Name = "Architectural";
                groupingArchConstruction.mlCode = "globalCaptionArchitectural";
                newFilter.Groups.Add(groupingArchConstruction);

                Group groupingDefault = new Group();
                groupingDefault.Name = "Common";
                groupingDefault.mlCode = "globalCaptionCommon";
                newFilter.Groups.Add(groupingDefault);

                Group groupingMechConstruction = new Group();
                groupingMechConstruction.Name = "Mechanical";
                groupingMechConstruction.mlCode = "globalCaptionMechanical";
                newFilter.Groups.Add(groupingMechConstruction);

                Group groupingCosts = new Group();
                groupingCosts.Name = "Costs";
                groupingCosts.mlCode = "globalCaptionCosts";
                newFilter.Groups.Add(groupingCosts);

                Group groupingHost = new Group();
                groupingHost.Name = "Host";
                groupingHost.mlCode = "globalCaptionHost";
                newFilter.Groups.Add(groupingHost);

                Group groupingSP = new Group();
                groupingSP.Name = "Selected Parameters";
                groupingSP.mlCode = "globalCaptionSelectedParemeters";
                newFilter.Groups.Add(groupingSP);
                
                Group groupingAssembly = new Group();
                groupingAssembly.Name = "Assembly";
                groupingAssembly.mlCode = "globalCaptionAssembly";
                newFilter.Groups.Add(groupingAssembly);

                // Only the Document field gets a FieldOrderParameter, which places it at position
                // 0 within the Common group; the other fields get no fieldOrderIndex here.
                Field fieldDoc = new Field();
                fieldDoc.Name = "Document";
                fieldDoc.mlCode = "globalCaptionDocument";
                fieldDoc.GroupCollection = new List<string>();
                fieldDoc.GroupCollection.Add(groupingDefault.Name);
                fieldDoc.fieldOrderIndex = new List<FieldOrderParameter>();
                FieldOrderParameter docOrderParameter =
                   new FieldOrderParameter(fieldDoc.Name, groupingDefault.Name, 0);
                fieldDoc.fieldOrderIndex.Add(docOrderParameter);
                newFilter.Fields.Add(fieldDoc);


                // Level is the field name that both fallback selections below pick by string, and
                // it lives in the Common group with the fields that follow.
                Field fieldLevel = new Field();
                fieldLevel.Name = "Level";
                fieldLevel.mlCode = "globalCaptionLevel";
                fieldLevel.GroupCollection = new List<string>();
                fieldLevel.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldLevel);

                Field fieldCat = new Field();
                fieldCat.Name = "Category";
                fieldCat.mlCode = "globalCaptionCategory";
                fieldCat.GroupCollection = new List<string>();
                fieldCat.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldCat);

                Field fieldFam = new Field();
                fieldFam.Name = "Family";
                fieldFam.mlCode = "globalCaptionFamily";
                fieldFam.GroupCollection = new List<string>();
                fieldFam.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldFam);

                Field fieldType = new Field();
                fieldType.Name = "Type";
                fieldType.mlCode = "globalCaptionType";
                fieldType.GroupCollection = new List<string>();
                fieldType.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldType);

                Field fieldTypeMark = new Field();
                fieldTypeMark.Name = "Type Mark";
                fieldTypeMark.mlCode = "globalCaptionTypeMark";
                fieldTypeMark.GroupCollection = new List<string>();
                fieldTypeMark.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldTypeMark);

                Field fieldPhase = new Field();
                fieldPhase.Name = "Phase";
                fieldPhase.mlCode = "globalCaptionPhase";
                fieldPhase.GroupCollection = new List<string>();
                fieldPhase.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldPhase);

                Field fieldMark = new Field();
                fieldMark.Name = "Mark";
                fieldMark.mlCode = "globalCaptionMark";
                fieldMark.GroupCollection = new List<string>();
                fieldMark.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldMark);

                Field fieldID = new Field();
                fieldID.Name = "Id";
                fieldID.mlCode = "globalCaptionId";
                fieldID.GroupCollection = new List<string>();
                fieldID.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldID);


                Field fieldNestLevel = new Field();
                fieldNestLevel.Name = "NestLevel";
                fieldNestLevel.mlCode = "globalCaptionNestLevel";
                fieldNestLevel.GroupCollection = new List<string>();
                fieldNestLevel.GroupCollection.Add(groupingDefault.Name);
                newFilter.Fields.Add(fieldNestLevel);



                // Fields for the Mechanical group; GetAgregattedGroups maps that group name to the
                // MEP flag rather than a flag named Mechanical.
                Field fieldMechSys = new Field();
                fieldMechSys.Name = "System Type";
                fieldMechSys.mlCode = "globalCaptionSystemType";
                fieldMechSys.GroupCollection = new List<string>();
                fieldMechSys.GroupCollection.Add(groupingMechConstruction.Name);
                newFilter.Fields.Add(fieldMechSys);

                Field fieldMechSys1 = new Field();
                fieldMechSys1.Name = "System Name";
                fieldMechSys1.mlCode = "globalCaptionSystemName";
                fieldMechSys1.GroupCollection = new List<string>();
                fieldMechSys1.GroupCollection.Add(groupingMechConstruction.Name);
                newFilter.Fields.Add(fieldMechSys1);

                Field fieldMechSys2 = new Field();
                fieldMechSys2.Name = "Zone Name";
                fieldMechSys2.mlCode = "globalCaptionZoneName";
                fieldMechSys2.GroupCollection = new List<string>();
                fieldMechSys2.GroupCollection.Add(groupingMechConstruction.Name);
                newFilter.Fields.Add(fieldMechSys2);

                Field fieldMechSys3 = new Field();
                fieldMechSys3.Name = "Space Name";
                fieldMechSys3.mlCode = "globalCaptionSpaceName";
                fieldMechSys3.GroupCollection = new List<string>();
                fieldMechSys3.GroupCollection.Add(groupingMechConstruction.Name);
                newFilter.Fields.Add(fieldMechSys3);

                Field fieldMechSys4 = new Field();
                fieldMechSys4.Name = "Space Number";
                fieldMechSys4.mlCode = "globalCaptionSpaceNumber";
                fieldMechSys4.GroupCollection = new List<string>();
                fieldMechSys4.GroupCollection.Add(groupingMechConstruction.Name);
                newFilter.Fields.Add(fieldMechSys4);


                // Fields for the Architectural group.
                Field fieldArchSys = new Field();
                fieldArchSys.Name = "Department";
                fieldArchSys.mlCode = "globalCaptionDepartment";
                fieldArchSys.GroupCollection = new List<string>();
                fieldArchSys.GroupCollection.Add(groupingArchConstruction.Name);
                newFilter.Fields.Add(fieldArchSys);

                Field fieldArchSys1 = new Field();
                fieldArchSys1.Name = "Room Name";
                fieldArchSys1.mlCode = "globalCaptionRoomName";
                fieldArchSys1.GroupCollection = new List<string>();
                fieldArchSys1.GroupCollection.Add(groupingArchConstruction.Name);
                newFilter.Fields.Add(fieldArchSys1);

                Field fieldArchSys2 = new Field();
                fieldArchSys2.Name = "Room Number";
                fieldArchSys2.mlCode = "globalCaptionRoomNumber";
                fieldArchSys2.GroupCollection = new List<string>();
                fieldArchSys2.GroupCollection.Add(groupingArchConstruction.Name);
                newFilter.Fields.Add(fieldArchSys2);


                // Fields describing the element's host, all placed in the Host group.
                Field fieldHostCategory = new Field();
                fieldHostCategory.Name = "Host Category";
                fieldHostCategory.mlCode = "globalCaptionHostCategory";
                fieldHostCategory.GroupCollection = new List<string>();
                fieldHostCategory.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostCategory);

                Field fieldHostFamily = new Field();
                fieldHostFamily.Name = "Host Family";
                fieldHostFamily.mlCode = "globalCaptionHostFamily";
                fieldHostFamily.GroupCollection = new List<string>();
                fieldHostFamily.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostFamily);

                Field fieldHostType = new Field();
                fieldHostType.Name = "Host Type";
                fieldHostType.mlCode = "globalCaptionHostType";
                fieldHostType.GroupCollection = new List<string>();
                fieldHostType.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostType);

                Field fieldHostMark = new Field();
                fieldHostMark.Name = "Host Mark";
                fieldHostMark.mlCode = "globalCaptionHostMark";
                fieldHostMark.GroupCollection = new List<string>();
                fieldHostMark.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostMark);

                Field fieldHostKeynote = new Field();
                fieldHostKeynote.Name = "Host Keynote";
                fieldHostKeynote.mlCode = "globalCaptionHostKeynote";
                fieldHostKeynote.GroupCollection = new List<string>();
                fieldHostKeynote.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostKeynote);

                Field fieldHostTypeMark = new Field();
                fieldHostTypeMark.Name = "Host Type Mark";
                fieldHostTypeMark.mlCode = "globalCaptionHostTypeMark";
                fieldHostTypeMark.GroupCollection = new List<string>();
                fieldHostTypeMark.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostTypeMark);

                Field fieldHostTypeDescription = new Field();
                fieldHostTypeDescription.Name = "Host Type Description";
                fieldHostTypeDescription.mlCode = "globalCaptionHostTypeDescription";
                fieldHostTypeDescription.GroupCollection = new List<string>();
                fieldHostTypeDescription.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostTypeDescription);

                Field fieldHostTypeFireRating = new Field();
                fieldHostTypeFireRating.Name = "Host Type Fire Rating";
                fieldHostTypeFireRating.mlCode = "globalCaptionHostTypeFireRating";
                fieldHostTypeFireRating.GroupCollection = new List<string>();
                fieldHostTypeFireRating.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostTypeFireRating);

                Field fieldHostTypeAC = new Field();
                fieldHostTypeAC.Name = "Host Type Assembly Code";
                fieldHostTypeAC.mlCode = "globalCaptionHostTypeAssemblyCode";
                fieldHostTypeAC.GroupCollection = new List<string>();
                fieldHostTypeAC.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostTypeAC);

                Field fieldHostTypeACD = new Field();
                fieldHostTypeACD.Name = "Host Type Assembly Description";
                fieldHostTypeACD.mlCode = "globalCaptionAssemblyDescription";
                fieldHostTypeACD.GroupCollection = new List<string>();
                fieldHostTypeACD.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostTypeACD);

                Field fieldHostTypeManufacturer = new Field();
                fieldHostTypeManufacturer.Name = "Host Type Manufacturer";
                fieldHostTypeManufacturer.mlCode = "globalCaptionHostTypeManufacturer";
                fieldHostTypeManufacturer.GroupCollection = new List<string>();
                fieldHostTypeManufacturer.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostTypeManufacturer);

                Field fieldHostComments = new Field();
                fieldHostComments.Name = "Host Comments";
                fieldHostComments.mlCode = "globalCaptionHostComments";
                fieldHostComments.GroupCollection = new List<string>();
                fieldHostComments.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostComments);

                Field fieldHostId = new Field();
                fieldHostId.Name = "Host ID";
                fieldHostId.mlCode = "globalCaptionHostID";
                fieldHostId.GroupCollection = new List<string>();
                fieldHostId.GroupCollection.Add(groupingHost.Name);
                newFilter.Fields.Add(fieldHostId);

                
                //group Assembly
                Field fieldAssemblyCategory = new Field();
                // Fields for the Assembly group.
                fieldAssemblyCategory.Name = "Assembly Category";
                fieldAssemblyCategory.mlCode = "globalCaptionAssemblyCategory";
                fieldAssemblyCategory.GroupCollection = new List<string>();
                fieldAssemblyCategory.GroupCollection.Add(groupingAssembly.Name);
                newFilter.Fields.Add(fieldAssemblyCategory);

                Field fieldAssemblyFamily = new Field();
                fieldAssemblyFamily.Name = "Assembly Family";
                fieldAssemblyFamily.mlCode = "globalCaptionAssemblyFamily";
                fieldAssemblyFamily.GroupCollection = new List<string>();
                fieldAssemblyFamily.GroupCollection.Add(groupingAssembly.Name);
                newFilter.Fields.Add(fieldAssemblyFamily);

                Field fieldAssemblyType = new Field();
                fieldAssemblyType.Name = "Assembly Type";
                fieldAssemblyType.mlCode = "globalCaptionAssemblyType";
                fieldAssemblyType.GroupCollection = new List<string>();
                fieldAssemblyType.GroupCollection.Add(groupingAssembly.Name);
                newFilter.Fields.Add(fieldAssemblyType);

                Field fieldAssemblyMark = new Field();
                fieldAssemblyMark.Name = "Assembly Mark";
                fieldAssemblyMark.mlCode = "globalCaptionAssemblyMark";
                fieldAssemblyMark.GroupCollection = new List<string>();
                fieldAssemblyMark.GroupCollection.Add(groupingAssembly.Name);
                newFilter.Fields.Add(fieldAssemblyMark);

                Field fieldAssemblyId = new Field();
                fieldAssemblyId.Name = "Assembly ID";
                fieldAssemblyId.mlCode = "globalCaptionAssemblyID";
                fieldAssemblyId.GroupCollection = new List<string>();
                fieldAssemblyId.GroupCollection.Add(groupingAssembly.Name);
                newFilter.Fields.Add(fieldAssemblyId);
                
                // Functionality gets an empty GroupCollection, so it belongs to none of the seven
                // groups built above.
                Field fieldHostFuncType = new Field();
                fieldHostFuncType.Name = "Functionality";
                fieldHostFuncType.mlCode = "globalCaptionFunctionality";
                fieldHostFuncType.GroupCollection = new List<string>();
                newFilter.Fields.Add(fieldHostFuncType);

                // BID_Phase and BID_Keynote are the two fields in the Costs group.
                Field fieldBID_Phase = new Field();
                fieldBID_Phase.Name = "BID_Phase";
                fieldBID_Phase.mlCode = "globalCaptionBID_Phase";
                fieldBID_Phase.GroupCollection = new List<string>();
                fieldBID_Phase.GroupCollection.Add(groupingCosts.Name);
                newFilter.Fields.Add(fieldBID_Phase);

                Field fieldBID_Keynote = new Field();
                fieldBID_Keynote.Name = "BID_Keynote";
                fieldBID_Keynote.mlCode = "globalCaptionBID_Keynote";
                fieldBID_Keynote.GroupCollection = new List<string>();
                fieldBID_Keynote.GroupCollection.Add(groupingCosts.Name);
                newFilter.Fields.Add(fieldBID_Keynote);
                

                // A missing or unreadable file, or content that is not a List<ParameterInfo>,
                // leaves this null, because the exception is swallowed and the as-cast yields
                // null.
                List<ParameterInfo>? SelectedFields = null;
                try
                {
                    SelectedFields = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), selectedParametersFileName) as List<ParameterInfo>;
                }
                catch { }
                // When nothing could be read, the default path runs instead. Without
                // DefaultConfiguration that path only writes the default list to the file, so
                // those fields show up in the filter on the next GetFilter call rather than this
                // one.
                if (SelectedFields != null)
                {
                    // Each saved parameter becomes a field in the Selected Parameters group, keyed
                    // by its Name. Names are not compared with the built-in fields, so a saved
                    // "Mark" adds a second field with that name.
                    foreach (ParameterInfo p in SelectedFields)
                    {
                        Field fieldSel = new Field();
                        fieldSel.Name = p.Name;
                        fieldSel.mlCode = p.mlCode;
                        fieldSel.GroupCollection = new List<string>();
                        fieldSel.GroupCollection.Add(groupingSP.Name);
                        newFilter.Fields.Add(fieldSel);
                    }
                }
                else
                    SetDefaultSelectedParameters(groupingSP, ref newFilter);

                // Assigned before the selection is loaded, so an exception after this point still
                // hands the caller a filter.
                filter = newFilter;

                // A null result means no selection is saved; defaults are then built and persisted
                // by SetDefaultFilterSelected.
                filterSelected = filter.DeserializeSelected();

                if (filterSelected == null)
                    SetDefaultFilterSelected(filter, ref filterSelected);
                else
                {
                    // A saved selection with no fields is treated as unusable, replaced by Level
                    // in Common, and written back so the next load finds it. One way to get here:
                    // a FormDefaultGrouping whose lists are all empty saves an empty selection,
                    // and if that loads back with no fields the next call lands in this branch.
                    if (filterSelected.Fields.Count == 0)
                    {
                        filterSelected = new ElementFilterSelected();
                        filterSelected.Fields = new List<string>();
                        filterSelected.Groups = new List<string>();
                        filterSelected.Fields.Add("Level");
                        if (!filterSelected.Groups.Any(x => x == "Common"))
                            filterSelected.Groups.Add("Common");

                        filter.SerializeSelected(filterSelected);
                    }
                }
            }
            catch { }


        }

        /// <summary>
        /// Hook used when the selected-parameters file yields nothing. DefaultConfiguration can add
        /// fields to elementFilter directly, while the local fallback only writes the file.
        /// </summary>
        public virtual void SetDefaultSelectedParameters(Group groupingSelectedParameters,
            ref ElementFilter elementFilter)
        {
            if (DefaultConfiguration != null)
            {
                DefaultConfiguration.SetDefaultSelectedParameters(groupingSelectedParameters, ref elementFilter);
                return;
            }
            DefaultColumnsInitialization();
        }

        /// <summary>
        /// Writes the default selected-parameter list to selectedParametersFileName. A null or
        /// empty FormDefaultParameters produces a one-item list holding the Mark parameter info;
        /// otherwise the FormDefaultParameters list itself is serialized.
        /// </summary>
        public virtual void DefaultColumnsInitialization()
        {
            List<ParameterInfo> defaultParameters = new List<ParameterInfo>();

            if (FormDefaultParameters == null || (FormDefaultParameters != null && FormDefaultParameters.Count == 0))
            {
                defaultParameters.Add(ParameterInfo.GetMarkParameterInfo());
            }
            else
            {
                defaultParameters = FormDefaultParameters;
            }

            // When this runs from GetFilter and SerializeXml throws, the exception lands in that
            // method's catch-all before the filter is assigned, and both of its outputs stay null.
            ApplicationData.SerializeXml(defaultParameters, selectedParametersFileName);
        }


        /// <summary>
        /// Builds the initial selection when none is saved and persists it through the filter,
        /// unless DefaultConfiguration is set and takes over.
        /// </summary>
        public virtual void SetDefaultFilterSelected(ElementFilter filter, ref ElementFilterSelected filterSelected)
        {

            if (DefaultConfiguration != null)
            {
                DefaultConfiguration.SetDefaultFilterSelected(filter, ref filterSelected);
                return;
            }

            // Always replaces whatever the caller passed in, so the ref argument may be null on
            // entry.
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();

            // Each FormDefaultGrouping entry with a non-empty list adds its key as a group and
            // every listed name as a field. Entries with null or empty lists are skipped entirely.
            // Example: {"Common": ["Level","Mark"], "Host": []} gives Groups ["Common"] and Fields
            // ["Level","Mark"]. Field names are not checked against the filter's fields.
            if (FormDefaultGrouping != null)
            {
                foreach (KeyValuePair<string, List<string>?> kvp in FormDefaultGrouping)
                {

                    if (kvp.Value != null && kvp.Value.Count > 0)
                    {
                            filterSelected.Groups.Add(kvp.Key);
                            foreach (string fieldS in kvp.Value)
                            {
                                filterSelected.Fields.Add(fieldS);
                            }
                    }

                }
            }
            else
            {
                // Without FormDefaultGrouping the selection is Level in Common, the same as the
                // empty-selection fallback in GetFilter.
                filterSelected.Fields.Add("Level");
                filterSelected.Groups.Add("Common");
            }

            // Saved even when the grouping produced no fields or groups; if that loads back empty,
            // GetFilter later replaces it with Level in Common.
            filter.SerializeSelected(filterSelected);

        }

        /// <summary>
        /// Получить список неудовлетворяющих параметров в существующем ElementFilterSelected
        /// </summary>
        /// <param name="SelectedParameters"></param>
        /// <returns></returns>
        public List<string> CheckFilterSelected4Delete(List<ParameterInfo> SelectedParameters)
        {
            List<string> notSelectedParameters = new List<string>();
            ElementFilter filter;
            ElementFilterSelected filterSelected;
            // Rebuilds the filter and loads the saved selection with this controller's current
            // file names, so Init should already point at the intended files. The loop below
            // relies on GetFilter having produced a selection.
            GetFilter(out filter, out filterSelected);
            foreach (string filterSelectedFields in filterSelected.Fields)
            {
                bool selected = false;
                foreach (ParameterInfo s in SelectedParameters)
                {
                    // Matching uses exact, case-sensitive Name equality, so built-in fields such
                    // as Level count as unmatched unless a parameter of that name is passed.
                    // Example: saved Fields ["Level","Mark","Width"] with parameters named
                    // ["Mark"] returns ["Level","Width"].
                    if (s.Name == filterSelectedFields)
                    {
                        selected = true;
                        break;
                    }
                }
                if (!selected)
                    notSelectedParameters.Add(filterSelectedFields);
            }
            return notSelectedParameters;
        }

        /// <summary>
        /// Возменяет имя XML файла с параметрами
        /// </summary>
        /// <param name="categories"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public virtual string? GetCategorySelectedParameterXmlFile(HashSet<ElementId> categories,
            List<Element> elements, ref string? selectedCategoriesName, ref string message, Autodesk.Revit.UI.UIApplication? uiApp = null, HashSet<long> CategoryIds = null)
        {
            // Stays null when exactly one category is given but elements is null or none of them
            // has a category; selectedCategoriesName is then left unchanged.
            string? categorySelectedParametersXmlFile = null;
            // Only a single-category selection gets its own file. The name comes from the first
            // element that has a category, not from the id held in categories. Example: an element
            // in category "Walls" gives "sp_Walls.xml" and selectedCategoriesName "Walls".
            if (categories != null && categories.Count == 1)
            {
                if (elements != null)
                {
                    foreach (Element? e in elements)
                    {
                        if (e != null && e.Category != null)
                        {
                            categorySelectedParametersXmlFile = "sp_" + e.Category.Name + ".xml";
                            selectedCategoriesName = e.Category.Name;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A null categories set, an empty one, or one with several categories all share
                // the default file, with an empty category name.
                categorySelectedParametersXmlFile = "sp_Default.xml";
                selectedCategoriesName = "";
            }

            return categorySelectedParametersXmlFile;
        }
        /// <summary>
        /// Получить Агрегированные группы из выбранных полей
        /// </summary>
        /// <param name="categorySelectedParametersXmlFile"></param>
        /// <param name="getAllGroups"></param>
        /// <param name="FormController"></param>
        /// <param name="groupingPrefix"></param>
        /// <returns></returns>
        public ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile,
            bool getAllGroups = false, ElementInfoControlerModify2? FormController = null, string groupingPrefix = "grouping_")
        {
            ElementInfoControlerModify2 controller = null;

            // Without a FormController a fresh controller is created for this file. With one, that
            // controller is re-pointed through Init, which also changes its file names for anyone
            // else holding it. The grouping file is the prefix plus the parameters file name, so
            // "sp_Walls.xml" becomes "grouping_sp_Walls.xml".
            if (FormController == null) { controller = new ElementInfoControlerModify2(groupingPrefix + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile); }
            else
            {
                controller = FormController;
                controller.Init(groupingPrefix + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                
            }

            // This controller's FormDefaultParameters are passed on only when non-empty; otherwise
            // a supplied FormController keeps its own list.
            if ((FormDefaultParameters != null) && (FormDefaultParameters.Count > 0))
            {
                controller.FormDefaultParameters = FormDefaultParameters;
            }

            ElementFilter? filter;
            ElementFilterSelected? filterSelected;
            // GetFilter swallows its own exceptions, so filterSelected may come back null; in that
            // case the result is just the starting flags.
            controller.GetFilter(out filter, out filterSelected);
            // Common is part of the result from the start unless the fields-only branch below
            // replaces the whole value.
            ElementFieldGroups agregattedGroups = ElementFieldGroups.None
                                                 | ElementFieldGroups.Common;//Common must show all the time

            // Any exception inside this block returns the flags accumulated so far.
            try
            {
                if (filterSelected != null)
                {
                    // Group names are compared literally: "Mechanical" maps to MEP and "Selected
                    // Parameters" adds no flag. With getAllGroups true, every flag except Common
                    // is set on the first pass through the loop, but only when the saved selection
                    // lists at least one group.
                    foreach (string s in filterSelected.Groups)
                    {
                        if (s == "Architectural" || getAllGroups)
                            agregattedGroups |= ElementFieldGroups.Architectural;
                        if (s == "Common")
                            agregattedGroups |= ElementFieldGroups.Common;
                        if (s == "Host" || getAllGroups)
                            agregattedGroups |= ElementFieldGroups.Host;
                        if (s == "Mechanical" || getAllGroups)
                            agregattedGroups |= ElementFieldGroups.MEP;
                        if (s == "Costs" || getAllGroups)
                            agregattedGroups |= ElementFieldGroups.Costs;
                        if (s == "Assembly" || getAllGroups)
                            agregattedGroups |= ElementFieldGroups.Assembly;
                    }
                    // A selection with fields but no groups gets its flags derived from those
                    // fields by GroupUtils, and that result overwrites the flags set above.
                    if (filterSelected.Groups.Count == 0 && filterSelected.Fields.Count != 0)
                    {
                        agregattedGroups = GroupUtils.GetAgregattedGroupsFromFields(filterSelected, filter);
                    }
                }
            }
            catch { }

            return agregattedGroups;
        }
    }
}
