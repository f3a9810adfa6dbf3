/*
 * Builds and updates Revit schedule views from a category id and a list of parameter ids. It asks
 * the user for a name through a dialog and reports the outcome in a message box. CreateShedule and
 * UpdateSchedule both send the field work through AddFields2. AddFields2 finds each requested
 * parameter among the schedule's schedulable fields, adds it, and passes the field to private
 * helpers that add an equality filter, a first sort/group entry, column formatting and totals. The
 * AddFieldsSmartWalls overloads and the public SetFilters and SetSort work from prebuilt fields,
 * filters and sort definitions instead. Nearly every step catches and discards its own exceptions,
 * so a failing field or setting is skipped and the rest go on.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>
    /// Holds no instance state, so one instance can serve any number of schedules and documents;
    /// all state lives in the Revit document passed to each call.
    /// </summary>
    public class ScheduleManager
    {
        /// <summary>
        /// A requested parameter id whose IntOrLong value equals this constant is not looked up as
        /// a parameter. It switches the schedule to non-itemized and adds the Count field instead.
        /// </summary>
        private const long TreeElementId = -181818;

        /// <summary>
        /// Returns null when the user cancels the name dialog, and otherwise the new schedule. With
        /// useTransaction true, the work runs in two transactions: one to create the schedule and
        /// one to add fields and set the name. With useTransaction false, the caller must already
        /// have a transaction open, because Revit allows document changes only inside one.
        /// </summary>
        public ViewSchedule CreateShedule(Document doc, ElementId catId, List<ElementId> parametersIds, List<ElementAndParameter> elAndPar, string intendedScheduleName, bool useTransaction = false, List<ElementId> totalParamIds = null)
        {
            bool canceled = false;
            // The dialog is always shown. A blank name is first replaced by the category's default
            // schedule name, so the user always starts from a suggested value.
            if (string.IsNullOrWhiteSpace(intendedScheduleName))
            {
                string defaultName = ViewSchedule.GetDefaultNameForSchedule(doc, catId);
                intendedScheduleName = PromptForScheduleName(defaultName, out canceled);
            }
            else
            {
                intendedScheduleName = PromptForScheduleName(intendedScheduleName, out canceled);
            }
            // Leaving before any transaction starts means a canceled dialog leaves the document
            // untouched.
            if (canceled)
            {
                return null;
            }
            ViewSchedule.IsValidCategoryForSchedule(catId);
            ViewSchedule schedule = null;
            // The same variable holds the first transaction and later the second one, so each must
            // be committed before it is replaced.
            Transaction trans = null;
            try
            {
                if (useTransaction)
                {
                    trans = new Transaction(doc, Localization.GetString("menuItemCreateUpdateSchedule"));
                    trans.Start();
                }
                // For a category that is not an area category, ElementId.InvalidElementId is
                // passed as the area-scheme argument.
                schedule = ViewSchedule.CreateSchedule(doc, catId, ElementId.InvalidElementId);
            }
            finally
            {
                // This commit runs even when CreateSchedule throws. A failing commit is ignored,
                // but the exception from CreateSchedule still leaves the method because this try
                // has no catch.
                if (useTransaction)
                {
                    try
                    {
                        trans.Commit();
                    }
                    catch
                    {
                    }
                }
            }
            // Fields and the name are applied only when a schedule exists.
            if (!(schedule is null))
            {
                // Set when the chosen name was rejected, so the user sees the name-conflict
                // message instead of the success message.
                bool nameWarning = false;
                try
                {
                    if (useTransaction)
                    {
                        trans = new Transaction(doc, Localization.GetString("menuItemCreateUpdateSchedule"));
                        trans.Start();
                    }
                    // The returned field ids are not used here. A new schedule keeps the order in
                    // which AddFields2 added the fields.
                    AddFields2(schedule, doc, parametersIds, elAndPar, totalParamIds);
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(intendedScheduleName))
                        {
                            // Revit rejects a name already used by another view with
                            // ArgumentException. The schedule then keeps its default name, and
                            // both the wanted name and the kept name go into the information
                            // message.
                            schedule.Name = intendedScheduleName;
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.ArgumentException)
                    {
                        nameWarning = true;
                        string warningMessage = "messageScheduleNameExists";
                        object[] args = new string[] { intendedScheduleName, schedule.Name };
                        MessageBoxUtilities.ShowMessage1(Localization.GetString(warningMessage, args), System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    catch (Exception)
                    {
                    }
                }
                catch
                {
                }
                finally
                {
                    // Commits the field and name changes even if adding fields failed part way, so
                    // whatever was added stays in the document.
                    if (useTransaction)
                    {
                        try
                        {
                            trans.Commit();
                        }
                        catch
                        {
                        }
                    }
                }
                if (!nameWarning)
                {
                    // The name is read back from the schedule, so the message shows the name
                    // actually stored.
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalCaptionScheduleCreated") + " " + schedule.Name);
                }
            }
            return schedule;
        }
        /// <summary>
        /// Opens no transaction of its own, so it must run inside one the caller opened. For
        /// example, take existing fields [A, B, Calc] where Calc is a calculated field, and
        /// requested ids [B, D]. RemoveFields deletes A and returns [Calc]. AddFields2 returns ids
        /// for B and D. The final order is then [B, D, Calc], followed by any field still missing
        /// from that list.
        /// </summary>
        public void UpdateSchedule(Document doc, ElementId catId, List<ElementId> paramIds, List<ElementAndParameter> elAndPar, ViewSchedule scheduleForUpdate, List<ElementId> totalParamIds = null)
        {
            // Calculated fields are never removed here. Their ids are kept so they can be placed
            // after the requested fields.
            List<ScheduleFieldId> currentCalculatedFildIds = RemoveFields(doc, scheduleForUpdate, paramIds, elAndPar);
            // Filters and sort groups are cleared first. Otherwise old filters would stay, and
            // SetSort would skip adding a sort, because it only acts while the schedule has no
            // sort group.
            scheduleForUpdate.Definition.ClearFilters();
            scheduleForUpdate.Definition.ClearSortGroupFields();
            List<ScheduleFieldId> fieldIds = AddFields2(scheduleForUpdate, doc, paramIds, elAndPar, totalParamIds);
            fieldIds.AddRange(currentCalculatedFildIds);
            // Appends every schedule field not yet listed, so the list passed to SetFieldOrder
            // covers all fields of the schedule in the intended order.
            foreach (ScheduleFieldId fieldId in scheduleForUpdate.Definition.GetFieldOrder())
            {
                if (!fieldIds.Contains(fieldId))
                {
                    fieldIds.Add(fieldId);
                }
            }
            scheduleForUpdate.Definition.SetFieldOrder(fieldIds);
            MessageBoxUtilities.ShowMessage1(Localization.GetString("globalCaptionScheduleUpdated") + " " + scheduleForUpdate.Name);
        }
        /// <summary>
        /// canceled starts true and only an OK result clears it. Any other dialog result, or an
        /// exception while building or showing the form, returns an empty string with canceled
        /// still true. An empty labelText falls back to the localized default prompt.
        /// </summary>
        public string PromptForScheduleName(string defaultName, out bool canceled, string labelText = "")
        {
            string retVal = "";
            canceled = true;
            try
            {
                if (string.IsNullOrWhiteSpace(labelText))
                {
                    labelText = Localization.GetString("messageEnterScheduleName");
                }
                FormGetValue frm = new FormGetValue(Localization.GetString("globalCaptionScheduleName"), typeof(string), labelText);
                frm.SetDefaultValueString(defaultName);
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    canceled = false;
                    return frm.ReturnValue;
                }
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Creates a throwaway schedule for the category to read its schedulable fields, then
        /// undoes it. A SubTransaction needs an open Transaction in the document. Returns null for
        /// a category that cannot be scheduled, or when any step throws.
        /// </summary>
        public static IList<SchedulableField> GetCategorySchedulableFields(Document doc, ElementId catId)
        {
            IList<SchedulableField> retVal = null;
            try
            {
                if (ViewSchedule.IsValidCategoryForSchedule(catId))
                {
                    SubTransaction tr = new SubTransaction(doc);
                    tr.Start();
                    try
                    {
                        retVal = ViewSchedule.CreateSchedule(doc, catId, ElementId.InvalidElementId).Definition.GetSchedulableFields();
                    }
                    finally
                    {
                        // Rolling back in finally removes the temporary schedule even when reading
                        // its fields fails. The field list has already been copied out of it by
                        // then.
                        tr.RollBack();
                    }
                }
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// For each requested parameter id, takes the first schedulable field with that
        /// ParameterId; ids with no match are skipped. A field already on the schedule has its id
        /// recorded and gets a filter and totals, but no formatting or sort. AddField is still
        /// attempted for it afterwards. A newly added field gets filter, formatting, sort and
        /// totals. The returned ids follow the request order and contain no duplicates.
        /// </summary>
        public List<ScheduleFieldId> AddFields2(ViewSchedule schedule, Document doc, List<ElementId> neededParIds, List<ElementAndParameter> elAndParForFilter, List<ElementId> totalParamIds = null)
        {
            List<ScheduleFieldId> ids = new List<ScheduleFieldId>();
            try
            {
                // The schedulable fields are read once, before any field is added.
                List<SchedulableField> fields = schedule.Definition.GetSchedulableFields() as List<SchedulableField>;
                foreach (ElementId neededParId in neededParIds)
                {
                    try
                    {
                        SchedulableField fieldForAdd = fields.Find((x) => x != null && x.ParameterId != null && x.ParameterId != ElementId.InvalidElementId && x.ParameterId == neededParId);

                        // For this special id, the schedule stops listing each instance on its own
                        // row (IsItemized false), and the schedule's Count field is used in place
                        // of any parameter match.
                        if (neededParId.IntOrLong() == TreeElementId)
                        {
                            try
                            {
                                schedule.Definition.IsItemized = false;
                                fieldForAdd = new SchedulableField(ScheduleFieldType.Count);
                                fieldForAdd = fields.Find((x) => x.FieldType == ScheduleFieldType.Count);
                            }
                            catch
                            {
                            }
                        }
                        if (fieldForAdd != null)
                        {
                            // A non-null result is treated as a field the schedule already shows.
                            ScheduleField existingField = schedule.GetExistingScheduleField(fieldForAdd);
                            if (existingField != null)
                            {
                                if (!ids.Contains(existingField.FieldId))
                                {
                                    ids.Add(existingField.FieldId);
                                }
                                SetFilter(schedule, elAndParForFilter, existingField);
                                SetHasTotals(schedule, totalParamIds, existingField);
                            }
                            ScheduleField newField = null;
                            try
                            {
                                // Exceptions from AddField are discarded, leaving newField null,
                                // so nothing further is done for this id in this branch.
                                newField = schedule.Definition.AddField(fieldForAdd);
                            }
                            catch
                            {
                            }
                            if (newField != null)
                            {
                                if (!ids.Contains(newField.FieldId))
                                {
                                    ids.Add(newField.FieldId);
                                }
                                SetFilter(schedule, elAndParForFilter, newField);
                                SetFormating(doc, newField);
                                // Only the first field added while the schedule has no sort group
                                // becomes the sort key. Fields added later are not sorted on.
                                SetSort(schedule, elAndParForFilter, newField);
                                SetHasTotals(schedule, totalParamIds, newField);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return ids;
        }

        /// <summary>
        /// Sets the field to show totals only when its ParameterId is in totalParamIds and the
        /// field can be totaled. A null or empty list leaves the field unchanged.
        /// </summary>
        private void SetHasTotals(ViewSchedule schedule, List<ElementId> totalParamIds, ScheduleField existingField)
        {
            try
            {
                if (totalParamIds != null && totalParamIds.Count > 0 && totalParamIds.Any(x => x == existingField.ParameterId) && existingField.CanTotal())
                {
                    existingField.DisplayType = ScheduleFieldDisplayType.Totals;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the field as a sort/group key with a header only when the schedule has no sort
        /// group yet, so at most one key is added this way per cleared schedule.
        /// </summary>
        private void SetSort(ViewSchedule schedule, List<ElementAndParameter> elAndPar, ScheduleField field)
        {
            try
            {
                if (schedule.Definition.GetSortGroupFieldCount() == 0)
                {
                    ScheduleSortGroupField sortField = new ScheduleSortGroupField(field.FieldId);
                    sortField.ShowHeader = true;
                    schedule.Definition.AddSortGroupField(sortField);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only ids that are defined members of BuiltInParameter are formatted. Ids outside that
        /// enum, such as those of shared or project parameters, keep Revit's default width and
        /// alignment.
        /// </summary>
        private static void SetFormating(Document doc, ScheduleField field)
        {
            try
            {
                if (Enum.IsDefined(typeof(BuiltInParameter), (int)field.ParameterId.IntOrLong()))
                {
                    BuiltInParameter builtInId = (BuiltInParameter)field.ParameterId.IntOrLong();
                    StorageType storage = doc.get_TypeOfStorage(builtInId);
                    if (storage == StorageType.String || storage == StorageType.ElementId)
                    {
                        // Text and element-id columns are widened three times and left-aligned. A
                        // width of 1 becomes 3. Columns of other storage types are only centered.
                        field.GridColumnWidth = 3 * field.GridColumnWidth;
                        field.HorizontalAlignment = ScheduleHorizontalAlignment.Left;
                    }
                    else
                    {
                        field.HorizontalAlignment = ScheduleHorizontalAlignment.Center;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the ElementAndParameter entry whose ParameterId matches the field. It reads that
        /// parameter's value from the entry's element and adds a filter Equal to that value, so the
        /// schedule shows only rows that share the sample element's value. For example, a string
        /// value "A" yields a filter of Equal "A".
        /// </summary>
        private static void SetFilter(ViewSchedule schedule, List<ElementAndParameter> elAndPar, ScheduleField field)
        {
            try
            {
                ElementAndParameter par = elAndPar.Find((x) => x.ParameterId == field.ParameterId && field.ParameterId != ElementId.InvalidElementId);
                if (par != null)
                {
                    // The id is cast to BuiltInParameter, so the lookup works by built-in
                    // parameter.
                    Parameter foundPar = par.Element.GetParameter((BuiltInParameter)par.ParameterId.IntOrLong());
                    if (foundPar is null)
                    {
                        // When the element lacks the parameter, the lookup is retried on the
                        // element returned by GetObjectTypeAsElement.
                        foundPar = par.Element.GetObjectTypeAsElement().GetParameter((BuiltInParameter)par.ParameterId.IntOrLong());
                    }
                    if (foundPar != null)
                    {
                        ScheduleFilter filter = null;
                        // Parameters with any other storage type produce no filter.
                        switch (foundPar.StorageType)
                        {
                            case StorageType.Double:
                                filter = new ScheduleFilter(field.FieldId, ScheduleFilterType.Equal, foundPar.AsDouble());
                                break;
                            case StorageType.String:
                                filter = new ScheduleFilter(field.FieldId, ScheduleFilterType.Equal, foundPar.AsString());
                                break;
                            case StorageType.ElementId:
                                filter = new ScheduleFilter(field.FieldId, ScheduleFilterType.Equal, foundPar.AsElementId());
                                break;
                            case StorageType.Integer:
                                filter = new ScheduleFilter(field.FieldId, ScheduleFilterType.Equal, foundPar.AsInteger());
                                break;
                            default:
                                break;
                        }
                        // A filter is added only while the schedule definition still allows one.
                        if (filter != null && schedule.Definition.CanFilter())
                        {
                            schedule.Definition.AddFilter(filter);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes every non-calculated field whose ParameterId is not in paramIds, and returns the
        /// ids of calculated fields. The loop runs from the last index down because removing by
        /// index shifts the later fields. This also means the calculated ids come back in reverse:
        /// fields [A, Calc1, B, Calc2] give [Calc2, Calc1]. Any exception stops the scan and
        /// returns what was collected so far.
        /// </summary>
        private List<ScheduleFieldId> RemoveFields(Document doc, ViewSchedule scheduleForUpdate, List<ElementId> paramIds, List<ElementAndParameter> elAndPar)
        {
            List<ScheduleFieldId> calcFieldIds = new List<ScheduleFieldId>();
            try
            {
                if (scheduleForUpdate != null && scheduleForUpdate.Definition != null)
                {
                    for (int i = scheduleForUpdate.Definition.GetFieldCount() - 1; i >= 0; i--)
                    {
                        ScheduleField field = scheduleForUpdate.Definition.GetField(i);
                        if (field != null)
                        {
                            if (!field.IsCalculatedField)
                            {
                                if (!paramIds.Contains(field.ParameterId))
                                {
                                    scheduleForUpdate.Definition.RemoveField(i);
                                }
                            }
                            else // formual fild or area fild -> ScheduleFieldType.Formula or ScheduleFieldType.Area
                            {
                                calcFieldIds.Add(field.FieldId);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return calcFieldIds;
        }

        /// <summary>
        /// Uses the same lookup, duplicate handling and TreeElementId Count handling as AddFields2.
        /// It applies only formatting and totals; no filters or sort groups are added.
        /// </summary>
        public List<ScheduleFieldId> AddFieldsSmartWalls(ViewSchedule schedule, Document doc, List<ElementId> neededParIds, List<ScheduleFilter> filters, List<ElementId> totalParamIds = null)
        {
            List<ScheduleFieldId> ids = new List<ScheduleFieldId>();
            try
            {
                List<SchedulableField> fields = schedule.Definition.GetSchedulableFields() as List<SchedulableField>;
                foreach (ElementId neededParId in neededParIds)
                {
                    try
                    {
                        SchedulableField fieldForAdd = fields.Find((x) => x != null && x.ParameterId != null && x.ParameterId != ElementId.InvalidElementId && x.ParameterId == neededParId);

                        if (neededParId.IntOrLong() == TreeElementId)
                        {
                            try
                            {
                                schedule.Definition.IsItemized = false;
                                fieldForAdd = new SchedulableField(ScheduleFieldType.Count);
                                fieldForAdd = fields.Find((x) => x.FieldType == ScheduleFieldType.Count);
                            }
                            catch
                            {
                            }
                        }
                        if (fieldForAdd != null)
                        {
                            ScheduleField existingField = schedule.GetExistingScheduleField(fieldForAdd);
                            if (existingField != null)
                            {
                                if (!ids.Contains(existingField.FieldId))
                                {
                                    ids.Add(existingField.FieldId);
                                }
                                SetHasTotals(schedule, totalParamIds, existingField);
                            }
                            ScheduleField newField = null;
                            try
                            {
                                newField = schedule.Definition.AddField(fieldForAdd);
                            }
                            catch
                            {
                            }
                            if (newField != null)
                            {
                                if (!ids.Contains(newField.FieldId))
                                {
                                    ids.Add(newField.FieldId);
                                }
                                SetFormating(doc, newField);
                                SetHasTotals(schedule, totalParamIds, newField);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return ids;
        }

        /// <summary>
        /// Takes template ScheduleField objects and matches schedulable fields by both ParameterId
        /// and FieldType. Settings are carried over from each template to the schedule's field
        /// through ScheduleUtils.CopyScheduleFieldInfo. Combined-parameter templates are built
        /// through InsertCombinedParameterField. For Count fields, totals are optional and
        /// TotalByAssemblyType follows countFromAllInstances.
        /// </summary>
        public List<ScheduleFieldId> AddFieldsSmartWalls(ViewSchedule schedule, Document doc, List<ScheduleField> neededFields, bool countFromAllInstances, bool setTotalsForCountField = false)
        {
            List<ScheduleFieldId> ids = new List<ScheduleFieldId>();
            try
            {
                List<SchedulableField> fields = schedule.Definition.GetSchedulableFields() as List<SchedulableField>;
                foreach (ScheduleField neededField in neededFields)
                {
                    try
                    {
                        // single as new functionality. choose directly parameter
                        SchedulableField fieldForAdd = fields.Find((x) => x != null && x.ParameterId != null && x.ParameterId != ElementId.InvalidElementId && x.ParameterId == neededField.ParameterId && x.FieldType == neededField.FieldType);
                        // A Count template with no matching schedulable field still gets a fresh
                        // Count field.
                        if (fieldForAdd is null && neededField.FieldType == ScheduleFieldType.Count) // count fild as new functionality
                        {
                            fieldForAdd = new SchedulableField(ScheduleFieldType.Count);
                        }
                        // Combined-parameter templates have no schedulable field to match, so they
                        // are let through with fieldForAdd null.
                        if (fieldForAdd != null || neededField.FieldType == ScheduleFieldType.CombinedParameter)
                        {
                            ScheduleField existingField = null;
                            if (fieldForAdd != null)
                            {
                                existingField = schedule.GetExistingScheduleField(fieldForAdd);
                                ScheduleUtils.CopyScheduleFieldInfo(ref existingField, neededField);
                                if (existingField != null)
                                {
                                    if (!ids.Contains(existingField.FieldId))
                                    {
                                        ids.Add(existingField.FieldId);
                                    }
                                }
                            }
                            ScheduleField newField = null;
                            try
                            {
                                if (neededField.FieldType == ScheduleFieldType.CombinedParameter)
                                {
                                    if (schedule.Definition.IsValidCombinedParameters(neededField.GetCombinedParameters()))
                                    {
                                        // Inserting at index GetFieldCount places the combined
                                        // field after all current fields. It is added only when
                                        // the schedule accepts the template's parameter
                                        // combination.
                                        newField = schedule.Definition.InsertCombinedParameterField(neededField.GetCombinedParameters(), neededField.GetName(), schedule.Definition.GetFieldCount());
                                    }
                                }
                                else
                                {
                                    newField = schedule.Definition.AddField(fieldForAdd);
                                }
                            }
                            catch
                            {
                            }
                            // A new field whose id is already recorded is neither updated from the
                            // template nor recorded again.
                            if (newField != null && !ids.Contains(newField.FieldId))
                            {
                                ScheduleUtils.CopyScheduleFieldInfo(ref newField, neededField);
                                ids.Add(newField.FieldId);
                            }
                            // Count settings go to both the existing and the newly added Count
                            // field. Each assignment is tried on its own, so one failing setting
                            // does not stop the other.
                            if (existingField != null && existingField.FieldType == ScheduleFieldType.Count)
                            {
                                if (setTotalsForCountField)
                                {
                                    try
                                    {
                                        existingField.DisplayType = ScheduleFieldDisplayType.Totals;
                                    }
                                    catch
                                    {
                                    }
                                }
                                try
                                {
                                    existingField.TotalByAssemblyType = countFromAllInstances;
                                }
                                catch
                                {
                                }
                            }
                            if (newField != null && newField.FieldType == ScheduleFieldType.Count)
                            {
                                if (setTotalsForCountField)
                                {
                                    try
                                    {
                                        newField.DisplayType = ScheduleFieldDisplayType.Totals;
                                    }
                                    catch
                                    {
                                    }
                                }
                                try
                                {
                                    newField.TotalByAssemblyType = countFromAllInstances;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return ids;
        }

        /// <summary>
        /// Points each extended filter at the schedule field with the same ParameterId, changing
        /// the FieldId of the filter objects passed in, and drops filters with no such field. The
        /// schedule's filters are replaced only when at least one matched. Otherwise the current
        /// filters stay as they are.
        /// </summary>
        public void SetFilters(ViewSchedule schedule, List<ScheduleFieldExtended> inputFiltersExtended)
        {
            try
            {
                if (schedule != null && inputFiltersExtended != null)
                {
                    List<ScheduleFilter> filters = new List<ScheduleFilter>();
                    List<ScheduleField> fields = schedule.GetExistingScheduleFields();
                    if (fields != null && fields.Count > 0)
                    {
                        foreach (ScheduleFieldExtended filterExtended in inputFiltersExtended)
                        {
                            if (filterExtended != null)
                            {
                                try
                                {
                                    // When several fields share a ParameterId, the first one in
                                    // the schedule's field list is used.
                                    ScheduleField fieldForFilter = fields.Find((x) => x.ParameterId == filterExtended.Field.ParameterId);
                                    if (fieldForFilter != null)
                                    {
                                        filterExtended.Filter.FieldId = fieldForFilter.FieldId;
                                        filters.Add(filterExtended.Filter);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    if (filters.Count > 0)
                    {
                        schedule.Definition.SetFilters(filters);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Follows the same matching as SetFilters. Sort definitions with no field of the same
        /// ParameterId are dropped, and the schedule's sort/group list is replaced only when at
        /// least one matched.
        /// </summary>
        public void SetSort(ViewSchedule schedule, List<ScheduleSortGroupFieldExtended> sortFiledsExtended)
        {
            try
            {
                if (schedule != null && sortFiledsExtended != null)
                {
                    List<ScheduleSortGroupField> sortFields = new List<ScheduleSortGroupField>();
                    List<ScheduleField> fields = schedule.GetExistingScheduleFields();
                    if (fields != null && fields.Count > 0)
                    {
                        foreach (ScheduleSortGroupFieldExtended sortFieldExtended in sortFiledsExtended)
                        {
                            if (sortFieldExtended != null)
                            {
                                try
                                {
                                    ScheduleField fieldForSort = fields.Find((x) => x.ParameterId == sortFieldExtended.Field.ParameterId);
                                    if (fieldForSort != null)
                                    {
                                        // Writes the schedule's FieldId into the caller's sort
                                        // object, so the same objects can be reused for another
                                        // schedule.
                                        sortFieldExtended.SortField.FieldId = fieldForSort.FieldId;
                                        sortFields.Add(sortFieldExtended.SortField);
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                    if (sortFields.Count > 0)
                    {
                        schedule.Definition.SetSortGroupFields(sortFields);
                    }
                }
            }
            catch
            { }
        }
    }
}
