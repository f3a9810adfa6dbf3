/*
 * Turns model elements into a DataTable for the bid-data grid and keeps that table in step with
 * the model afterwards. BuildTableBySelectedParametersWithAllParametersExtraction first calls
 * ExtractParametersFromElements to collect the available and shared parameter lists and cache each
 * element's requested Parameter objects. It then creates typed columns with CreateTableColumns and
 * fills one row per element through ProceedElementNEW. The AddMissing* and Refill* methods later
 * re-read values into existing rows, finding each element and its known parameters through the two
 * hidden columns. CheckTableForRemovedItems and RemoveItemsFromDataTable drop rows by queuing them
 * first and removing them after the scan.
 */
using Autodesk.Revit.DB;
using Ac.Mui;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataTableBuilder;

/// <summary>
/// Builds and maintains a DataTable with one row per model element for the bid-data grid. Every row
/// carries two hidden columns, "ZALTEZAElementHid" (the ElementInfoCS the row came from) and
/// "ParameterInfoList" (the parameters read for that element), and every refill and removal method
/// here depends on both being present.
/// </summary>
public class TableBuilder
{
    /// <summary>
    /// Only decides whether the build method opens and closes the progress window itself. Status
    /// and comment updates are gated on ProgressUtilities.IsShown, so a window opened by the caller
    /// still receives them.
    /// </summary>
    private bool _showProgress;

    /// <summary>
    /// When true, the grouping parameter infos go into allParameters, their names count toward each
    /// element's parameter set, and their values are written into each row.
    /// </summary>
    public bool AddBidGoupingParameters = true;
    public TableBuilder(bool showProgress)
    {
        this._showProgress = showProgress;
    }


    /// <summary>
    /// The caller's allParameters and commonParameters references are replaced with new lists,
    /// while hiddenColumns is created if null and then appended to. If documentHolder is null, no
    /// columns are added and an empty table comes back. Any exception escaping the outer try is
    /// swallowed, so a partly filled table can be returned.
    /// </summary>
    public DataTable BuildTableBySelectedParametersWithAllParametersExtraction(List<ElementInfoCS> elements, List<ParameterInfo> initialParameters,
        ref List<ParameterInfo> allParameters,  ref List<ParameterInfo> commonParameters, DocumentContainer documentHolder,
        ref List<string> hiddenColumns, bool differentiateLinkedElements)
    {
        if (_showProgress)
            ProgressUtilities.Show(Localization.GetString("messageReadingProject"));

        allParameters = new List<ParameterInfo>();
        commonParameters = new List<ParameterInfo>();

        if (hiddenColumns == null)
            hiddenColumns = new List<string>();

        var dt = new DataTable();
        if (documentHolder != null)
        {
            try
            {
                List<string> currentElementParameters = new List<string>();
                
                Dictionary<string, List<Tuple<Parameter, bool>>> elementParameters = new Dictionary<string, List<Tuple<Parameter, bool>>>();

                // Adding the grouping infos first means their columns are created before any model
                // parameter columns, and they are part of the seed for commonParameters.
                allParameters.AddRange(BidDataBidGroupingConstants.GetBidGroupingParameterInfos(AddBidGoupingParameters));

                // The hidden element column is added before CreateTableColumns runs. Because that
                // method skips names that already exist, a parameter with the same name cannot
                // replace it.
                dt.Columns.Add("ZALTEZAElementHid", typeof(ElementInfoCS));
                hiddenColumns.Add("ZALTEZAElementHid");

                dt.Columns.Add("ParameterInfoList", typeof(object));
                hiddenColumns.Add("ParameterInfoList");

                if (ProgressUtilities.IsShown())
                    ProgressUtilities.SetStatus(Localization.GetString("messageCollectingAvailableParameters"));

                // This fills allParameters, commonParameters and the uid-to-Parameter cache, all
                // of which the row loop below relies on.
                ExtractParametersFromElements(elements, initialParameters, AddBidGoupingParameters, allParameters, commonParameters, currentElementParameters,  elementParameters, differentiateLinkedElements);

                // Columns are created only after extraction, since a column is made for every name
                // gathered in allParameters.
                CreateTableColumns(allParameters, dt);

                int rowCounter = 0;
                int currentElement = 1;
                foreach (ElementInfoCS e in elements)
                {
                    // A failure on one element is swallowed here, so the remaining elements still
                    // get rows.
                    try
                
                    {
                        if (ProgressUtilities.IsShown())
                            ProgressUtilities.SetComment(string.Format(Localization.GetString("messageReadingElementParameters"), currentElement, elements.Count), false);

                        List<Tuple<Parameter, bool>> elementParametersPair = null;

                        try
                        {
                            // The key is built the same way as in ExtractParametersFromElements,
                            // so the cache lookup matches the entries made there.
                            var uid = !differentiateLinkedElements ? e.Element.UniqueId : e.UniqueIdAndDocumentName;
                            if (e.Element != null)
                                if (elementParameters.ContainsKey(uid))
                                {
                                    elementParametersPair = elementParameters[uid];
                                }
                        }
                        catch
                        { }
                        // When the element has no cache entry, the pair list stays null. The row
                        // then gets only grouping values and the two hidden columns.
                        ProceedElementNEW(AddBidGoupingParameters, e, elementParametersPair, ref dt, ref rowCounter);

                        
                    }
                    catch (Exception)
                    {
                    }
                    currentElement++;
                }

            }
            catch {}
        }

        if (_showProgress)
            ProgressUtilities.Hide();
        return dt;
    }

    /// <summary>
    /// Walks every element once and does three things. It fills elementParameters with the
    /// Parameter found on that element for each initial ParameterInfo, keyed by uid. It grows
    /// allParameters with every visible instance and type parameter name not seen before. It
    /// narrows commonParameters to the names that every processed element has.
    /// currentElementParameters is shared scratch space that is cleared for each element.
    /// </summary>
    public static void ExtractParametersFromElements(List<ElementInfoCS> elements,
        List<ParameterInfo> initialParameters,
        bool addBidGouping,
        List<ParameterInfo> allParameters,
        List<ParameterInfo> commonParameters, 
        List<string> currentElementParameters,
        Dictionary<string, List<Tuple<Parameter, bool>>> elementParameters,
        bool differentiateLinkedElements)
    {
        
        // The first element that gets this far seeds commonParameters. Each later element removes
        // names from it.
        bool commonParameterListDefined = false;
        // Maps an element signature to the visible parameter names read for it, so elements
        // sharing a signature skip re-reading their parameter sets.
        Dictionary<string, List<string>> elementNamesFromClass = new Dictionary<string, List<string>>();


        bool showProgress = !CollectionUtils.IsNullOrEmptyIList(elements);
        if (ProgressUtilities.IsShown() & showProgress)
            ProgressUtilities.InitCounter(elements.Count, false);


        foreach (ElementInfoCS e in elements)
        {
            try
            {
                // Elements without a model element are skipped entirely and have no effect on any
                // of the lists.
                if (e.Element == null)
                    continue;


                // With differentiateLinkedElements set, the key includes the document name. Two
                // copies that share a UniqueId in different documents therefore get separate cache
                // entries.
                var uid = !differentiateLinkedElements ? e.Element.UniqueId : e.UniqueIdAndDocumentName;
                
                if (!elementParameters.ContainsKey(uid))
                    elementParameters.Add(uid, new List<Tuple<Parameter, bool>>());


                currentElementParameters.Clear();
                // Grouping names are listed as present on every element, so they survive the
                // common-parameter intersection below.
                if (addBidGouping)
                    BidDataBidGroupingConstants.AddCurentElementParameters(currentElementParameters);


                foreach (ParameterInfo pI in initialParameters)
                {
                    var instance = pI.Instance;
                    // The flag passed by ref starts as the info's own Instance value. The tuple
                    // stores whatever value the lookup leaves in it.
                    var p = ParameterInfo.GetParameterInstanceOrType(e.Element, pI, ref instance);
                    if (p != null)
                    {

                        // allParameters stays unique by name. The first ParameterInfo seen for a
                        // name is kept.
                        if (!allParameters.Any(x => x.Name == pI.Name))
                            allParameters.Add(pI);

                        if(elementParameters.ContainsKey(uid))
                            elementParameters[uid].Add(new Tuple<Parameter, bool>(p, instance));
                    }
                }
                
                try
                {
                    // Signature built from the family/type/category/document string, the assembly
                    // instance id and the group id. For example, two doors of the same type in the
                    // same document, outside any assembly or group, both with 42 parameters, give
                    // equal keys, so the second reuses the first's name list.
                    String familyNameAndTypeNameAndCategoryNameAndDoc = e.FamilyAndTypeAndCategoryAndDocument + e.Element.AssemblyInstanceId.IntOrLong().ToString() + e.Element.GetGroupID().IntOrLong().ToString();
                    try
                    {
                        // The parameter count is appended when it can be read. If reading it
                        // throws, the key is formed without it.
                        familyNameAndTypeNameAndCategoryNameAndDoc += ParameterUtilsAc.ParametersSet(e.Element).Size.ToString();
                    }
                    catch { }
                    if (!elementNamesFromClass.ContainsKey(familyNameAndTypeNameAndCategoryNameAndDoc))
                    {
                        //add instance params
                        elementNamesFromClass.Add(familyNameAndTypeNameAndCategoryNameAndDoc, new List<string>());
                        foreach (Parameter p in ParameterUtilsAc.ParametersSet(e.Element))
                        {
                            // Hidden parameters never enter allParameters. A new entry is flagged
                            // as instance unless the element itself is an ElementType.
                            if (!allParameters.Any(x => x.Name == p.Definition.Name) && !ParameterUtilsAc.IsParameterHidden(p.Definition))
                                allParameters.Add(new ParameterInfo(p, !(e.Element is ElementType)));

                            if (!ParameterUtilsAc.IsParameterHidden(p.Definition))
                            {
                                currentElementParameters.Add(p.Definition.Name);
                                elementNamesFromClass[familyNameAndTypeNameAndCategoryNameAndDoc].Add(p.Definition.Name);
                            }

                        }

                        //add type params
                        ElementId elTypeId = e.Element.GetTypeId();
                        // Type parameters are read from the element's type and added with the
                        // instance flag false. Their names join the same cached list as the
                        // instance names.
                        if (elTypeId != ElementId.InvalidElementId)
                        {
                            Element elType = CollectorUtils.GetElement(e.Element.Document, elTypeId);
                            if (elType != null)
                                foreach (Parameter p in ParameterUtilsAc.ParametersSet(elType))
                                {
                                    if (!allParameters.Any(x => x.Name == p.Definition.Name) && !ParameterUtilsAc.IsParameterHidden(p.Definition))
                                            allParameters.Add(new ParameterInfo(p, false));
                                    
                                    if (!ParameterUtilsAc.IsParameterHidden(p.Definition))
                                    {
                                        currentElementParameters.Add(p.Definition.Name);                                        
                                        elementNamesFromClass[familyNameAndTypeNameAndCategoryNameAndDoc].Add(p.Definition.Name);
                                    }
                                }
                        }
                    }
                    else
                    {
                        // Cache hit: the names recorded for the first element with this signature
                        // stand in for this element's own parameter set.
                        if (elementNamesFromClass[familyNameAndTypeNameAndCategoryNameAndDoc] != null)
                            currentElementParameters.AddRange(elementNamesFromClass[familyNameAndTypeNameAndCategoryNameAndDoc]);
                    }

                }
                catch { }
                
                // The seed is a copy of allParameters at this point, so it holds the grouping
                // infos, the first element's found initial parameters and its visible instance and
                // type parameters.
                if (!commonParameterListDefined)
                {
                    commonParameters.AddRange(allParameters);
                    commonParameterListDefined = true;
                }
                else
                {
                    // Intersection by name. For example, if the common list holds {Mark, Width}
                    // and this element has {Mark}, only Mark remains.
                    commonParameters.RemoveAll(x => !currentElementParameters.Any(y => y == x.Name));
                }

                
            }
            catch (Exception)
            {
            }

            if (ProgressUtilities.IsShown() & showProgress)
            {
                ProgressUtilities.IncrementProgressCounter(false);
            }
        }
        if (ProgressUtilities.IsShown() & showProgress)
        {
            ProgressUtilities.ProgressMargue();
        }
    }

    /// <summary>
    /// Overload for callers holding the row by value. It forwards to the ref version, which writes
    /// into the same row object.
    /// </summary>
    public static void AddBidGroupingValuesToRow(ElementInfoCS e, DataRow row)
    {
        AddBidGroupingValuesToRow(e, ref row);
    }

    /// <summary>
    /// Copies the ElementInfoCS fields into the grouping columns. Each write goes through AddValue,
    /// so columns that are missing from the table are skipped without error.
    /// </summary>
    public static void AddBidGroupingValuesToRow(ElementInfoCS e, ref DataRow row)
    {
        try
        {
            // Type comes from the element's Name when the element exists. Otherwise the stored
            // Type string is used, but only if it is not blank.
            if (e.Element != null)
            {
                try
                {
                    AddValue(row, "Type", e.Element.Name);
                }
                catch { }
            }
            else if (!string.IsNullOrWhiteSpace(e.Type))
            {
                AddValue(row, "Type", e.Type);
            }

            AddValue(row, "Document", e.Document);

            AddValue(row, "Id", e.Id);
            AddValue(row, "Category", e.Category);
            AddValue(row, "Phase", e.Phase);

            AddValue(row, "Mark", e.Mark);
            AddValue(row, "Family", e.Family);
            AddValue(row, "Type Mark", e.TypeMark);
            AddValue(row, "Level", e.Level);

            AddValue(row, "Department", e.Department);
            AddValue(row, "Room Name", e.RoomName);
            AddValue(row, "Room Number", e.RoomNumber);
            AddValue(row, "Functionality", e.Functionality);

            AddValue(row, "Host Category", e.HostCategory);
            AddValue(row, "Host Family", e.HostFamily);
            AddValue(row, "Host Type", e.HostType);
            AddValue(row, "Host Mark", e.HostMark);
            AddValue(row, "Host Type Mark", e.HostTypeMark);
            AddValue(row, "Host Keynote", e.HostTypeKeyNote);
            AddValue(row, "Host Comments", e.HostComments);
            AddValue(row, "Host ID", e.HostID);
            AddValue(row, "Host Type Description", e.HostTypeDescription);
            AddValue(row, "Host Type Fire Rating", e.HostTypeFireRating);
            AddValue(row, "Host Type Assembly Code", e.HostTypeAssemblyCode);
            AddValue(row, "Host Type Assembly Description", e.HostTypeAssemblyDescription);
            AddValue(row, "Host Type Manufacturer", e.HostTypeManufacturer);

            AddValue(row, "System Name", e.SystemName);
            AddValue(row, "System Type", e.SystemType);
            AddValue(row, "Space Name", e.SpaceName);
            AddValue(row, "Space Number", e.SpaceNumber);
            AddValue(row, "Zone Name", e.ZoneName);

            AddValue(row, "Assembly Category", e.AssemblyCategory);
            AddValue(row, "Assembly ID", e.AssemblyID);
            AddValue(row, "Assembly Mark", e.AssemblyMark);
            AddValue(row, "Assembly Family", e.AssemblyFamily);
            AddValue(row, "Assembly Type", e.AssemblyType);
            
            AddValue(row, "Group ID", e.GroupID);
            AddValue(row, "Group Name", e.GroupName);


            // NestLevel is read from the live element only when one is present, and a failure
            // there leaves the cell as it was.
            if (e.Element != null)
            {
                try
                {
                    AddValue(row, "NestLevel", e.Element.GetNestLevel());
                }
                catch { }
            }
            AddValue(row, "BID_Keynote", e.BID_Keynote);
            AddValue(row, "BID_Phase", e.BID_Phase);
        }
        catch { }
    }

    /// <summary>
    /// Blank names and names that already have a column are skipped. For example, two
    /// ParameterInfos both named "Comments" produce one column.
    /// </summary>
    public static void CreateTableColumns(List<ParameterInfo> allParameters, DataTable dt)
    {
        foreach (ParameterInfo pI in allParameters)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(pI.Name) && !dt.Columns.Contains(pI.Name))
                {
                    AddColumnToDataTable(ref dt, pI.Name, pI.ParameterType, pI.StorageType, pI.BuiltinParam);
                }
            }
            catch (DuplicateNameException)
            { }
        }
    }

    /// <summary>
    /// Column types follow how AddValue writes values. Double and ElementId values arrive as
    /// display strings or element and category names, so those columns are string. Integer columns
    /// are bool for Yes/No parameters and string for the view sub-discipline parameter. Any other
    /// storage type gets no column, and later writes to it are then ignored by AddValue.
    /// </summary>
    private static void AddColumnToDataTable(ref DataTable dt, string name, ForgeTypeId parameterType,
        StorageType storageType, BuiltInParameter builtInParameter)
    {
        switch (storageType)
        {
            case StorageType.Double:
                dt.Columns.Add(name, typeof(string));
                break;

            case StorageType.ElementId:
                dt.Columns.Add(name, typeof(string));
                break;

            case StorageType.Integer:
                if (builtInParameter == BuiltInParameter.VIEWER_SUBDISCIPLINE)
                {
                    dt.Columns.Add(name, typeof(string));
                }
                else if (parameterType == SpecTypeId.Boolean.YesNo)
                {
                    dt.Columns.Add(name, typeof(bool));
                }
                else
                {
                    dt.Columns.Add(name, typeof(int));
                }
                break;

            case StorageType.String:
                dt.Columns.Add(name, typeof(string));
                break;

            default:
                return;
        }
    }

    /// <summary>
    /// Fills one row from the element's grouping values and its cached Parameter list. If row is
    /// null, a new row is created and appended. If a row is passed in, it is filled in place and
    /// not added again. rowCounter is incremented on every call, whether or not the row is new.
    /// </summary>
    public static void ProceedElementNEW(bool addBidGouping, 
                                            ElementInfoCS e,
                                            List<Tuple<Parameter, bool>> elementParameters, 
                                            ref DataTable dt, 
                                            ref int rowCounter,
                                            DataRow row = null)
    {
        var rowIsNull = row == null;
        rowCounter++;

        if (rowIsNull)
            row = dt.NewRow();


        // Grouping values are written before parameter values, so the empty-cell check below keeps
        // them.
        if (addBidGouping)
            AddBidGroupingValuesToRow(e, ref row);



        List<ParameterInfo> availableParameterInfos = new List<ParameterInfo>();
        if (elementParameters != null)
            foreach (Tuple<Parameter, bool> p in elementParameters)
            {
                // The row's ParameterInfo list is unique by name and records the instance flag
                // cached during extraction.
                if (!availableParameterInfos.Any(pI => pI.Name == p.Item1.Definition.Name))
                    availableParameterInfos.Add(new ParameterInfo(p.Item1, p.Item2));

                try
                {
                    // Writes only into empty or whitespace cells. For example, if the Type column
                    // was already set from grouping data, a parameter named "Type" does not
                    // overwrite it.
                    if (string.IsNullOrWhiteSpace(row[p.Item1.Definition.Name]?.ToString()))
                        AddValue(row, p.Item1.Definition.Name, e.Element, p.Item1);
                }
                catch (Exception)
                {
                }
            }

        // The hidden columns are set last. Later refill methods find the element and its known
        // parameters through them.
        AddValue(row, "ParameterInfoList", availableParameterInfos);
        AddValue(row, "ZALTEZAElementHid", e);

        if (rowIsNull)   
            dt.Rows.Add(row);
    }

    /// <summary>
    /// Runs only when there is something to add and both hidden columns exist, because the per-row
    /// overload reads both.
    /// </summary>
    public static void AddMissingValues(List<ParameterInfo> selectedParametersInfoList, ref DataTable dataTable)
    {
        try
        {
            if (selectedParametersInfoList != null && selectedParametersInfoList.Count > 0 && dataTable != null && dataTable.Rows.Count > 0
                && dataTable.Columns.Contains("ZALTEZAElementHid") && dataTable.Columns.Contains("ParameterInfoList"))
            {
                foreach (DataRow r in dataTable.Rows)
                {
                    AddMissingValues(selectedParametersInfoList, r);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// For each selected parameter not yet listed in the row, looks it up on the element. If found,
    /// the parameter is appended to the row's list and its value is written. Grouping names are
    /// only listed, since their values come from ElementInfoCS. Parameters already listed are left
    /// untouched.
    /// </summary>
    public static void AddMissingValues(List<ParameterInfo> selectedParametersInfoList, DataRow r)
    {
        try
        {
            List<ParameterInfo> pIList = r["ParameterInfoList"] as List<ParameterInfo>;
            ElementInfoCS eI = r["ZALTEZAElementHid"] as ElementInfoCS;
            if (eI != null && eI.Element != null)
            {                
                foreach (var sParam in selectedParametersInfoList)
                {
                    if (sParam != null)
                    {
                        if (pIList == null || (pIList != null && !pIList.Any(p => p.Name == sParam.Name)))
                        {
                            // The flag is passed in inverted and negated again when the
                            // ParameterInfo is built. The stored flag is therefore the opposite of
                            // whatever the lookup leaves in it.
                            var instance = !sParam.Instance;
                            var p = ParameterInfo.GetParameterInstanceOrType(eI.Element, sParam, ref instance);
                            if (p != null)
                            {
                                if (pIList == null)
                                    pIList = new List<ParameterInfo>();
                                if (!pIList.Any(x => x.Name == p.Definition.Name))
                                {
                                    ParameterInfo pI = new ParameterInfo(p, !instance);
                                    pIList.Add(pI);
                                }
                                if (!GlobalConstantsBid.BidGroupingParameters.Contains(sParam.Name))
                                {
                                    AddValue(r, sParam.Name, eI.Element, p);
                                }
                            }
                        }
                    }
                }
                // Needed when the list was created here because the row had none. Otherwise it
                // writes back the same list.
                r["ParameterInfoList"] = pIList;
            }
        }
        catch { }
    }

    /// <summary>
    /// Like AddMissingValues, but it does not skip parameters already in the row's list, so every
    /// selected parameter found on the element has its value rewritten. It uses
    /// ParameterInfo.GetParameter instead of the instance-or-type lookup.
    /// </summary>
    public static void AddMissingValuesAndParameters(List<ParameterInfo> selectedParametersInfoList, DataRow r)
    {
        try
        {
            List<ParameterInfo> pIList = r["ParameterInfoList"] as List<ParameterInfo>;
            ElementInfoCS eI = r["ZALTEZAElementHid"] as ElementInfoCS;
            if (eI != null && eI.Element != null)
            {                
                foreach (var sParam in selectedParametersInfoList)
                {
                    if (sParam != null)
                    {
                        // No lookup changes this flag, so the stored flag below, !instance, always
                        // equals sParam.Instance.
                        var instance = !sParam.Instance;
                        var p = ParameterInfo.GetParameter(eI.Element, sParam);
                        if (p != null)
                        {
                            if (pIList == null)
                                pIList = new List<ParameterInfo>();
                            if (!pIList.Any(x => x.Name == p.Definition.Name))
                            {
                                ParameterInfo pI = new ParameterInfo(p, !instance);
                                pIList.Add(pI);
                            }
                            if (!GlobalConstantsBid.BidGroupingParameters.Contains(sParam.Name))
                            {
                                AddValue(r, sParam.Name, eI.Element, p);
                            }
                        }
                    }
                }
                r["ParameterInfoList"] = pIList;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Converts the parameter's value by storage type and writes it into the column named by the
    /// parameter's definition. Doubles are written as display strings, strings as is, and integers
    /// as int, bool, or a ViewDiscipline value. ElementIds are written as the referenced element's
    /// or category's name.
    /// </summary>
    public static void AddValue(DataRow row, string columnName, Element e, Parameter p)
    {
        switch (p.StorageType)
        {
            case StorageType.Double:
                AddValue(row, p.Definition.Name, p.AsValueString());
                break;

            case StorageType.String:
                AddValue(row, p.Definition.Name, p.AsString());
                break;

            case StorageType.Integer:
                {
                    // The view sub-discipline integer is written as a ViewDiscipline member when
                    // the number is defined in that enum, and as its digits otherwise.
                    if (((InternalDefinition)p.Definition).BuiltInParameter == BuiltInParameter.VIEWER_SUBDISCIPLINE)
                    {
                        int number = p.AsInteger();
                        if (Enum.IsDefined(typeof(ViewDiscipline), number))
                        {
                            AddValue(row, p.Definition.Name, (ViewDiscipline)number);
                        }
                        else
                        {
                            AddValue(row, p.Definition.Name, number.ToString());
                        }
                        return;
                    }

                    if (p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        // Yes/No values map any positive integer to true and zero or below to
                        // false.
                        AddValue(row, p.Definition.Name, p.AsInteger() > 0);
                        return;
                    }

                    AddValue(row, p.Definition.Name, p.AsInteger());
                }
                break;

            case StorageType.ElementId:
                {
                    ElementId eId = p.AsElementId();

                    // Non-negative ids are resolved as elements and their names written.
                    if (eId != null && eId.IntOrLong() >= 0)
                    {
                        var el = CollectorUtils.GetElement(e.Document, eId);
                        AddValue(row, p.Definition.Name, el.Name);
                    }
                    else if (eId != ElementId.InvalidElementId)
                    {
                        try
                        {
                            var cat = CollectorUtils.GetCategory(e.Document, eId.IntOrLong());
                            if (cat != null)
                                AddValue(row, p.Definition.Name, cat.Name);
                            else
                                AddValue(row, p.Definition.Name, "");
                        }
                        catch
                        {
                            AddValue(row, p.Definition.Name, "");
                        }
                    }
                    else
                    {
                        AddValue(row, p.Definition.Name, string.Empty);
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Every other write goes through here. A missing column is skipped, and a failed assignment is
    /// swallowed and leaves the cell unchanged. For example, a string written into an int column
    /// throws, and the cell keeps its old value.
    /// </summary>
    public static void AddValue(DataRow row, string columnName, object value)
    {
        try
        {
            if (row.Table.Columns.Contains(columnName))
                row[columnName] = value;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Re-reads the named parameters on rows whose element id matches one of proceedElements. Rows
    /// marked ReadOnly are skipped. Every row is compared with every element, so the work grows
    /// with rows times elements.
    /// </summary>
    public static void RefillValues(List<Element> proceedElements, List<string> proceedParameterNames, ref DataTable dataTable)
    {
        try
        {
            foreach (DataRow r in dataTable.Rows)
            {
                foreach (Element element in proceedElements)
                {
                    try
                    {
                        if (r["ZALTEZAElementHid"] is ElementInfoCS elementInfoForUpdate
                            && !elementInfoForUpdate.ReadOnly && elementInfoForUpdate.Element != null
                            && elementInfoForUpdate.Element.Id.IntOrLong() == element.Id.IntOrLong())
                        {
                            RefilDataRowWithParameters(proceedParameterNames, dataTable, r, elementInfoForUpdate);
                        }
                    }
                    catch { }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Same matching as RefillValues, but it refreshes only the grouping data by rebuilding the
    /// row's ElementInfoCS.
    /// </summary>
    public static void RefillElementInfoCSValues(List<Element> proceedElements, ref DataTable dataTable)
    {
        try
        {
            foreach (DataRow r in dataTable.Rows)
            {
                foreach (Element element in proceedElements)
                {
                    try
                    {
                        if (r["ZALTEZAElementHid"] is ElementInfoCS elementInfoForUpdate
                            && !elementInfoForUpdate.ReadOnly && elementInfoForUpdate.Element != null
                            && elementInfoForUpdate.Element.Id.IntOrLong() == element.Id.IntOrLong())
                        {
                            RefilDataRowElementInfoParameters(r, elementInfoForUpdate);
                        }
                    }
                    catch { }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Re-reads the named parameters on every row that is not ReadOnly and has a live element, with
    /// no id filter.
    /// </summary>
    public static void RefillAllElementsValues(List<string> proceedParameterNames, ref DataTable dataTable)
    {
        try
        {
            foreach (DataRow r in dataTable.Rows)
            {
                try
                {
                    if (r["ZALTEZAElementHid"] is ElementInfoCS elementInfoForUpdate
                        && !elementInfoForUpdate.ReadOnly && elementInfoForUpdate.Element != null)
                    {
                        long elementID = elementInfoForUpdate.Element.Id.IntOrLong();
                        RefilDataRowWithParameters(proceedParameterNames, dataTable, r, elementInfoForUpdate);
                    }
                }
                catch { }
            }
        }
        catch { }
    }

    /// <summary>
    /// Each found parameter gets a column if the table lacks one, so the table can grow after the
    /// build. It is also appended to the row's list if not already there, and its value is written.
    /// A name the element lacks that is a grouping parameter instead rebuilds the row's
    /// ElementInfoCS and rewrites every grouping value.
    /// </summary>
    private static void RefilDataRowWithParameters(List<string> proceedParameterNames, DataTable dataTable, DataRow r, ElementInfoCS elementInfoForUpdate)
    {
        foreach (string proceedParameterName in proceedParameterNames)
        {
            // Starts false and is set by the lookup. The stored flag is its negation.
            bool instance = false;
            var p = ParameterUtilsAc.GetParameter_InstanceOrType(elementInfoForUpdate.Element, proceedParameterName, ref instance);
            if (p != null)
            {
                if (!dataTable.Columns.Contains(proceedParameterName))
                {
                    AddColumnToDataTable(ref dataTable, proceedParameterName, p.Definition.GetDataType(), p.StorageType,
                        ((InternalDefinition)p.Definition).BuiltInParameter);
                }

                List<ParameterInfo> pIList = r["ParameterInfoList"] as List<ParameterInfo>;
                if (!pIList.Any(x => x.Name == proceedParameterName))
                {
                    ParameterInfo pI = new ParameterInfo(p, !instance);
                    pIList.Add(pI);
                }
                r["ParameterInfoList"] = pIList;
                AddValue(r, proceedParameterName, elementInfoForUpdate.Element, p);
            }
            else if (GlobalConstantsBid.BidGroupingParameters.Contains(proceedParameterName))
            {
                // A fresh ElementInfoCS replaces the hidden one, so later refills see the updated
                // grouping data.
                ElementInfoCS eI = new ElementInfoCS(elementInfoForUpdate.Element, true);
                r["ZALTEZAElementHid"] = eI;
                AddBidGroupingValuesToRow(eI, r);
            }
        }
    }

    /// <summary>
    /// Replaces the row's hidden ElementInfoCS with a new one built from the same element and
    /// rewrites all grouping columns from it.
    /// </summary>
    public static void RefilDataRowElementInfoParameters(DataRow r, ElementInfoCS elementInfoForUpdate)
    {
        ElementInfoCS eI = new ElementInfoCS(elementInfoForUpdate.Element, true);
        r["ZALTEZAElementHid"] = eI;
        AddBidGroupingValuesToRow(eI, r);
    }

    /// <summary>
    /// A row is removed when reading its hidden ElementInfoCS or its element's id throws, for
    /// example when the cell does not hold an ElementInfoCS. A row whose element is null does not
    /// throw and is kept.
    /// </summary>
    public static void CheckTableForRemovedItems(ref DataTable dataTable)
    {
        try
        {
            // Rows are collected first and removed after the scan, because removing from Rows
            // inside the foreach would break the enumeration.
            List<DataRow> rowsForRemoval = new List<DataRow>();
            foreach (DataRow r in dataTable.Rows)
            {
                try
                {
                    ElementInfoCS eI = r["ZALTEZAElementHid"] as ElementInfoCS;
                    if (eI.Element != null)
                    {
                        long elementID = eI.Element.Id.IntOrLong();
                    }
                }
                catch
                {
                    rowsForRemoval.Add(r);
                }
            }
            if (rowsForRemoval.Count > 0)
            {
                foreach (var r in rowsForRemoval)
                {
                    dataTable.Rows.Remove(r);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// For each id, the scan stops at the first row whose ElementInfoCS Id matches, so only one row
    /// is queued per id. Rows whose hidden value cannot be read are queued as well.
    /// </summary>
    public static void RemoveItemsFromDataTable(ref DataTable dataTable, List<long> elementIdsForRemove)
    {
        try
        {
            List<DataRow> rowsForRemoval = new List<DataRow>();
            foreach (long l in elementIdsForRemove)
            {
                foreach (DataRow r in dataTable.Rows)
                {
                    try
                    {
                        if ((r["ZALTEZAElementHid"] as ElementInfoCS).Id == l)
                        {
                            rowsForRemoval.Add(r);
                            break;
                        }
                    }
                    catch
                    {
                        rowsForRemoval.Add(r);
                    }
                }
            }
            if (rowsForRemoval.Count > 0)
            {
                foreach (var r in rowsForRemoval)
                {
                    dataTable.Rows.Remove(r);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Does nothing unless both the element list and the table have rows. For each non-ReadOnly row
    /// matching an element id, it rebuilds the grouping data and then re-reads every parameter the
    /// row already lists.
    /// </summary>
    public static void RefillElementInfosAndSelectedParametersValues(List<Element> proceedElements, ref DataTable dataTable)
    {
        try
        {
            if (proceedElements != null && proceedElements.Count > 0 && dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow r in dataTable.Rows)
                {
                    foreach (Element element in proceedElements)
                    {
                        try
                        {
                            if (r["ZALTEZAElementHid"] is ElementInfoCS elementInfoForUpdate
                                && !elementInfoForUpdate.ReadOnly && elementInfoForUpdate.Element != null
                                && elementInfoForUpdate.Element.Id.IntOrLong() == element.Id.IntOrLong())
                            {
                                RefilDataRowElementInfoParameters(r, elementInfoForUpdate);
                                RefillReadParametersForDataRow(r, elementInfoForUpdate);
                            }
                        }
                        catch { }
                    }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Re-reads only parameters already listed in the row, minus any that match an entry in
    /// excluding via IsEqual. Grouping names are skipped, because RefilDataRowElementInfoParameters
    /// supplies them. This method has no try of its own, so exceptions reach the caller.
    /// </summary>
    public static void RefillReadParametersForDataRow(DataRow r, ElementInfoCS eI, List<ParameterInfo> excluding = null)
    {
        var parameterInfos = r["ParameterInfoList"] as List<ParameterInfo>;
        if (parameterInfos != null && parameterInfos.Count > 0)
        {
            foreach (var pI in parameterInfos)
            {
                if (pI != null)
                {
                    if (CollectionUtils.IsNullOrEmpty(excluding) || (!CollectionUtils.IsNullOrEmpty(excluding) && !excluding.Any(x => x.IsEqual(pI))))
                    {
                        // The flag is inverted before the lookup, the same convention used in
                        // AddMissingValues.
                        bool instance = !pI.Instance;
                        var p = ParameterInfo.GetParameterInstanceOrType(eI.Element, pI, ref instance);
                        if (p != null)
                        {
                            if (!GlobalConstantsBid.BidGroupingParameters.Contains(pI.Name))
                            {
                                AddValue(r, pI.Name, eI.Element, p);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The all-rows form of RefillElementInfosAndSelectedParametersValues. It applies to every
    /// non-ReadOnly row with a live element, with no id filter.
    /// </summary>
    public static void RefillAllElementInfosAndSelectedParametersValues(ref DataTable dataTable)
    {
        try
        {
            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow r in dataTable.Rows)
                {
                    try
                    {
                        if (r["ZALTEZAElementHid"] is ElementInfoCS elementInfoForUpdate
                            && !elementInfoForUpdate.ReadOnly && elementInfoForUpdate.Element != null)
                        {
                            RefilDataRowElementInfoParameters(r, elementInfoForUpdate);

                            var parameterInfos = r["ParameterInfoList"] as List<ParameterInfo>;
                            if (parameterInfos != null && parameterInfos.Count > 0)
                            {
                                foreach (var pI in parameterInfos)
                                {
                                    if (pI != null)
                                    {
                                        bool instance = !pI.Instance;
                                        var p = ParameterInfo.GetParameterInstanceOrType(elementInfoForUpdate.Element, pI, ref instance);
                                        if (p != null)
                                        {
                                            if (!GlobalConstantsBid.BidGroupingParameters.Contains(pI.Name))
                                            {
                                                AddValue(r, pI.Name, elementInfoForUpdate.Element, p);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Re-reads every listed parameter on each non-ReadOnly row with a live element. Unlike the
    /// method above, it leaves the row's ElementInfoCS and grouping columns unchanged.
    /// </summary>
    public static void RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData(ref DataTable dataTable)
    {
        try
        {
            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow r in dataTable.Rows)
                {
                    try
                    {
                        if (r["ZALTEZAElementHid"] is ElementInfoCS elementInfoForUpdate
                            && !elementInfoForUpdate.ReadOnly && elementInfoForUpdate.Element != null)
                        {
                            var parameterInfos = r["ParameterInfoList"] as List<ParameterInfo>;
                            if (parameterInfos != null && parameterInfos.Count > 0)
                            {
                                foreach (var pI in parameterInfos)
                                {
                                    if (pI != null)
                                    {
                                        bool instance = !pI.Instance;
                                        var p = ParameterInfo.GetParameterInstanceOrType(elementInfoForUpdate.Element, pI, ref instance);
                                        if (p != null)
                                        {
                                            if (!GlobalConstantsBid.BidGroupingParameters.Contains(pI.Name))
                                            {
                                                AddValue(r, pI.Name, elementInfoForUpdate.Element, p);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
        }
        catch { }
    }
}
