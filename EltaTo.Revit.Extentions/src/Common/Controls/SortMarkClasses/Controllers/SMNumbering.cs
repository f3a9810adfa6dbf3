/*
 * Assigns sort-mark numbers to Revit elements and writes a built mark string into each element's
 * sort-mark parameter. SortMarkElements filters the elements and loads every needed parameter
 * value into a DataTable whose computed columns join the group-by and number-by values into keys.
 * It optionally sorts the elements, then NumberTableRows gives each distinct number key within a
 * group a running number, and a second pass does the same for sub-numbers. BuildMark turns each
 * row into mark text from the configured mark parts, and the mark plus this run's keys and numbers
 * are saved on the element so the next run can keep earlier numbers. The static CalculatingValue
 * and WritingValue callbacks are polled once per element in the reading and writing loops and can
 * stop the run.
 */
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Controls.SortMark.Controllers;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Ac.Mui;
using Microsoft.VisualBasic;
using EltaTo.Utilities.Comparers;
using EltaTo.Utilities;
using EltaTo.CollectionExtensions;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public class SMNumbering
    {
        /// <summary>
        /// Polled before each element is read, with the element count and the 1-based index;
        /// returning true ends SortMarkElements at once, before any numbering or writing. The
        /// default never stops. The field is static, so one assignment affects every later call.
        /// </summary>
        public static Func<int, int, bool> CalculatingValue = (x, y) => { return false; };
        /// <summary>
        /// Polled the same way before each row is written; returning true stops after the rows
        /// already written, and those keep their new marks and stored data.
        /// </summary>
        public static Func<int, int, bool> WritingValue = (x, y) => { return false; };

        /// <summary>
        /// Convenience overload that discards the lists of filtered-out and not-written elements.
        /// </summary>
        public static void SortMarkElements(
            DocumentContainer docH,
            List<Element> elements,
            SMConfig config,
            out List<Element> sortedElements)
        {
            var filteredElements = new List<Element>();
            var notSortedElements = new List<Tuple<Element, RenumberSetParameterResult>>();

            SortMarkElements(docH, elements, config, out sortedElements, ref filteredElements, ref notSortedElements);
        }

        /// <summary>
        /// The elements list is changed in place: filtered-out elements, and under model-line
        /// sorting the elements outside every sort curve, are removed from the caller's list.
        /// sortedElements receives each element whose row gets through the write step without an
        /// exception.
        /// </summary>
        public static void SortMarkElements(
            DocumentContainer docH,
            List<Element> elements,
            SMConfig config,
            out List<Element> sortedElements,
            ref List<Element> filteredElements,
            ref List<Tuple<Element, RenumberSetParameterResult>> notSortedElements)
        {
            var multiFilter = FilterSortMarkElements.ConstructCompositionFilter(elements, config);

            // Elements rejected by the composite filter are handed back through filteredElements,
            // then dropped from the working list.
            filteredElements = elements.FindAll(x => !multiFilter.Belongs(x));
            elements.RemoveAll(x => !multiFilter.Belongs(x));

            sortedElements = new List<Element>();
            // With nothing left after filtering, sortedElements stays empty and nothing is
            // written.
            if (!elements.IsNullOrEmptyIList())
            {
                if (ProgressUtilities.IsShown())
                {
                    ProgressUtilities.SetComment($"{Localization.GetString("messagePreparingData", "Preparing Data")}...", false);
                }

                // Collects every parameter that a later step reads, without duplicates, so one
                // pass per element can fill all table columns: grouping, numbering, sub-numbering,
                // sorting, each mark part, and the number, sub-number and mark targets themselves.
                var smParams = new SMParameters();

                smParams.AddRangeIfNotContains(config.ParamsGroupBy);
                smParams.AddRangeIfNotContains(config.ParamsNumberBy);

                if (config.NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
                {
                    smParams.AddRangeIfNotContains(config.ParamsSubNumberBy);
                }

                smParams.AddRangeIfNotContains(config.ParamsSortBy);

                foreach (var smMarkPart in config.Mark)
                {
                    smParams.AddIfNotContains(smMarkPart.Parameter);
                }

                smParams.AddIfNotContains(config.PredefinedParameters.ParameterSortMarkNumber);

                if (config.NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
                {
                    smParams.AddIfNotContains(config.PredefinedParameters.ParameterSortMarkSubNumber);
                }

                smParams.AddIfNotContains(config.PredefinedParameters.ParameterSortMark);

                var table = new DataTable();

                table.Columns.Add("Element", typeof(Element));

                foreach (var param in smParams)
                {
                    // Position parameters get text columns, while the others use the parameter's
                    // own display type.
                    if (param == config.PredefinedParameters.ParameterPositionMinusZ ||
                        param == config.PredefinedParameters.ParameterPositionX ||
                        param == config.PredefinedParameters.ParameterPositionMinusX ||
                        param == config.PredefinedParameters.ParameterPositionY ||
                        param == config.PredefinedParameters.ParameterPositionMinusY ||
                        param == config.PredefinedParameters.ParameterPositionZ)
                    {
                        table.Columns.Add(param.ID().Value, typeof(string));
                    }
                    else
                    {
                        table.Columns.Add(param.ID().Value, param.DisplaySystemType());
                    }
                }

                // Builds a DataColumn expression that joins the group-by values with '---' and
                // maps a missing value to the text NULL. For group-by parameters A and B it reads
                // ISNULL([A],'NULL') + '---' + ISNULL([B],'NULL'), so two rows share a group
                // exactly when all those values match.
                var expressionGroup = "";

                foreach (var param in config.ParamsGroupBy)
                {
                    if (!string.IsNullOrEmpty(expressionGroup))
                    {
                        expressionGroup += " + '---' + ";
                    }

                    expressionGroup += $"ISNULL([{param.ID().Value}],'NULL')";
                }

                // A computed column: DataTable evaluates the expression per row from that row's
                // cells, so the key is available once the parameter cells are filled.
                table.Columns.Add("SortMarkGroupID", typeof(string), expressionGroup);

                // Number key built the same way from the number-by parameters; rows in one group
                // with equal keys later receive the same number.
                var expressionNumber = "";

                foreach (var param in config.ParamsNumberBy)
                {
                    if (!string.IsNullOrEmpty(expressionNumber))
                    {
                        expressionNumber += " + '---' + ";
                    }

                    expressionNumber += $"ISNULL([{param.ID().Value}],'NULL')";
                }

                table.Columns.Add("SortMarkNumberID", typeof(string), expressionNumber);

                if (config.NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
                {
                    // The sub-group key combines the group and number keys, so sub-numbers restart
                    // for each distinct main number within each group.
                    var expressionSubGroup = "ISNULL([SortMarkGroupID],'NULL') + '---' + ISNULL([SortMarkNumberID],'NULL')";

                    table.Columns.Add("SortMarkSubGroupID", typeof(string), expressionSubGroup);

                    var expressionSubNumber = "";

                    foreach (var param in config.ParamsSubNumberBy)
                    {
                        if (!string.IsNullOrEmpty(expressionSubNumber))
                        {
                            expressionSubNumber += " + '---' + ";
                        }

                        expressionSubNumber += $"ISNULL([{param.ID().Value}],'NULL')";
                    }

                    table.Columns.Add("SortMarkSubNumberID", typeof(string), expressionSubNumber);
                }

                // Maps each key or result column to the column holding its value from the previous
                // run. The same map drives both copying stored data into the row and saving this
                // run's values under the Last- names afterwards.
                var lastSortMarkColumns = new Dictionary<string, string>();

                lastSortMarkColumns["SortMarkGroupID"] = "Last-SortMarkGroupID";
                lastSortMarkColumns["SortMarkNumberID"] = "Last-SortMarkNumberID";
                lastSortMarkColumns[config.PredefinedParameters.ParameterSortMarkNumber.ID().Value] = $"Last-{config.PredefinedParameters.ParameterSortMarkNumber.ID().Value}";

                if (config.NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
                {
                    lastSortMarkColumns["SortMarkSubGroupID"] = "Last-SortMarkSubGroupID";
                    lastSortMarkColumns["SortMarkSubNumberID"] = "Last-SortMarkSubNumberID";
                    lastSortMarkColumns[config.PredefinedParameters.ParameterSortMarkSubNumber.ID().Value] = $"Last-{config.PredefinedParameters.ParameterSortMarkSubNumber.ID().Value}";
                }

                foreach (var header in lastSortMarkColumns.Values)
                {
                    table.Columns.Add(header, typeof(string));
                }

                table.Columns.Add("SortingFieldValueColumn", typeof(string));

                // Linked documents are looked up once, from the first element's document, and
                // passed to every parameter read.
                var linkedDocuments = new List<Document>();

                if (elements.Count > 0)
                {
                    linkedDocuments = elements[0].Document.GetLinkedDocuments();
                }

                var reader = SMParameterReader.Create()
                    .SetElements(elements)
                    .SetGravityPointCalculator(new SMGravityPointCalculator(docH));

                //sort
                if (!config.ParamsSortBy.IsNullOrEmptyIList())
                {
                    // Sorting by model lines first limits the run to elements that the collected
                    // sort curves contain, and stores the curves on config. If no curve is found
                    // the method returns with nothing numbered or written.
                    if (config.ParamsSortBy.Any(sortParam => sortParam == config.PredefinedParameters.ParameterByModelLines /* sort by sort lines */))
                    {
                        var dataCollector = new SortCurvesDataCollector(docH, config.Toleration, config.LevelToleranceCalc);

                        config.SortCurves = dataCollector.Provide(elements);

                        if (config.SortCurves.IsNullOrEmptyIList())
                        {
                            return;
                        }

                        var elementsInSortCurves = config.SortCurves.SelectMany(x => x.Elements.Select(ed => ed.ElementUID));

                        // Keeps only elements whose UniqueId appears in some sort curve; the
                        // removed elements are not added to filteredElements.
                        elements.RemoveAll(e => elementsInSortCurves.All(ud => ud != e.UniqueId));
                    }

                    if (ProgressUtilities.IsShown())
                    {
                        ProgressUtilities.SetComment($"{Localization.GetString("messageSortingElements", "Sorting Elements")}...", false);
                    }

                    // Sorting yields a new list, so from here the loop order, and with it the
                    // numbering order, follows the sort. If sorting fails, the incoming order is
                    // kept.
                    elements = SortElementsByParams(config, linkedDocuments, reader, elements, config.ParamsSortBy, config.DescendingSort ? ListSortDirection.Descending : ListSortDirection.Ascending);
                }

                //number
                if (ProgressUtilities.IsShown())
                {
                    ProgressUtilities.SetComment($"{Localization.GetString("messageMarkingElements", "Marking Elements")}...", false);
                }

                var progress = 0;
                // Twice the element count, since the reading loop and the writing loop each
                // advance the progress once per element.
                var progressMax = elements.Count * 2;

                int iterateLogCounter = 0;
                foreach (var element in elements)
                {
                    iterateLogCounter++;

                    if (ProgressUtilities.IsShown())
                    {
                        progress++;
                        ProgressUtilities.SetPercentage(progress, progressMax);
                    }

                    // Stopping here discards the partly filled table, so no element is numbered or
                    // written.
                    if (CalculatingValue(elements.Count, iterateLogCounter))
                    {
                        if (ProgressUtilities.IsShown())
                        {
                            ProgressUtilities.SetPercentage("");
                        }

                        return;
                    }

                    var row = table.NewRow();

                    row["Element"] = element;

                    foreach (var param in smParams)
                    {
                        // Each value goes into its parameter's column, which also feeds the
                        // computed key columns of this row.
                        var parameterValue = reader.GetParameterValueAsDBValue(element, param, config, linkedDocuments, false);

                        row[param.ID().Value] = parameterValue;
                    }

                    // If the element carries data from an earlier run under this category and mark
                    // parameter, its Last- values are copied into the row. Otherwise they stay
                    // empty, and NumberTableRows reads them as empty text, so they match no
                    // current key.
                    if (SMElementData.Load(element) is Dictionary<string, string> dataDictionary)
                    {
                        var dataKey = SMLastSortData.GetName(config.CategoryName, config.PredefinedParameters.ParameterSortMark.InternalName);

                        if (dataDictionary.ContainsKey(dataKey))
                        {
                            var lastSortMarkData = SMLastSortData.DeSerialize(dataDictionary[dataKey]);

                            if (lastSortMarkData != null)
                            {
                                foreach (var value in lastSortMarkColumns.Values)
                                {
                                    if (lastSortMarkData.DataItems.ContainsKey(value))
                                    {
                                        row[value] = lastSortMarkData.DataItems.GetValue(value);
                                    }
                                }
                            }
                        }
                    }

                    table.Rows.Add(row);
                }

                // Numbers are computed over the whole table before any write, because a row's
                // number depends on every row that comes before it in sort order.
                NumberTableRows(table,
                    "SortMarkGroupID",
                    "SortMarkNumberID",
                    config.PredefinedParameters.ParameterSortMarkNumber.ID().Value,
                    config.DoNotNumberTheOnlyItemInGroup,
                    config.NonCompactSorting,
                    lastSortMarkColumns["SortMarkGroupID"],
                    lastSortMarkColumns["SortMarkNumberID"],
                    lastSortMarkColumns[config.PredefinedParameters.ParameterSortMarkNumber.ID().Value]);

                // Sub-numbers reuse the same routine, grouped by the combined group-and-number key
                // and counted by the sub-number key.
                if (config.NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
                {
                    NumberTableRows(table,
                        "SortMarkSubGroupID",
                        "SortMarkSubNumberID",
                        config.PredefinedParameters.ParameterSortMarkSubNumber.ID().Value,
                        config.DoNotSubNumberTheOnlyItemInGroup,
                        config.NonCompactSorting,
                        lastSortMarkColumns["SortMarkSubGroupID"],
                        lastSortMarkColumns["SortMarkSubNumberID"],
                        lastSortMarkColumns[config.PredefinedParameters.ParameterSortMarkSubNumber.ID().Value]);
                }

                //write
                int iterateWriteCounter = 0;
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        iterateWriteCounter++;

                        if (ProgressUtilities.IsShown())
                        {
                            progress++;
                            ProgressUtilities.SetPercentage(progress, progressMax);
                        }

                        if (WritingValue(elements.Count, iterateWriteCounter))
                        {
                            if (ProgressUtilities.IsShown())
                            {
                                ProgressUtilities.SetPercentage("");
                            }

                            return;
                        }

                        var element = (Element)row["Element"];
                        // The mark the element held before this run, used for KeepMarkValue.
                        var currentMark = row[config.PredefinedParameters.ParameterSortMark.ID().Value].ToString();
                        var mark = BuildMark(config.Mark, row);

                        // With KeepMarkValue, a non-empty existing mark wins over the new one; an
                        // empty current mark is always replaced.
                        if (config.KeepMarkValue && !string.IsNullOrEmpty(currentMark) && mark != currentMark)
                        {
                            mark = currentMark;
                        }

                        row[config.PredefinedParameters.ParameterSortMark.ID().Value] = mark;


                        RenumberSetParameterResult setParameterResult = SMParameterWriter.SetParameterValueFromDBValue(
                            element,
                            config.PredefinedParameters.ParameterSortMark,
                            row[config.PredefinedParameters.ParameterSortMark.ID().Value]);

                        // Anything other than Ok is reported to the caller, but the last-sort
                        // data is still saved and the element still counts as sorted.
                        if (setParameterResult != RenumberSetParameterResult.Ok)
                        {
                            notSortedElements.Add(new Tuple<Element, RenumberSetParameterResult>(element, setParameterResult));
                        }

                        // Records this run's keys and numbers under the Last- names, stored under
                        // a name built from category and mark parameter, so the next run's read
                        // loop can copy them back and non-compact numbering can reuse them.
                        var lastSortData = new SMLastSortData(config.CategoryName, config.PredefinedParameters.ParameterSortMark.InternalName);

                        foreach (KeyValuePair<string, string> keyValue in lastSortMarkColumns)
                        {
                            // Each current cell is saved under its Last- column name; a cleared
                            // number cell becomes null through DBValueToString.
                            lastSortData.DataItems.Add(new SMLastSortDataItem(keyValue.Value, DBValueToString(row[keyValue.Key])));
                        }

                        SMElementData dataDictionary = SMElementData.Load(element);

                        // Elements without stored data get a new container; entries stored under
                        // other names are kept, and only this run's entry is overwritten.
                        if (dataDictionary == null)
                        {
                            dataDictionary = new SMElementData();
                        }
                        dataDictionary[lastSortData.GetName()] = lastSortData.Serialize();

                        dataDictionary.Save(element);

                        // Reached only when no step above threw; any exception in this row leaves
                        // the element out of sortedElements and the loop moves on to the next row.
                        sortedElements.Add(element);
                    }
                    catch
                    {
                    }
                }

                // Clears the comment and percentage that this method set on the progress display.
                if (ProgressUtilities.IsShown())
                {
                    ProgressUtilities.SetComment("", false);
                    ProgressUtilities.SetPercentage("");
                }
            }
        }

        /// <summary>
        /// Orders elements by every sort parameter in turn, all in one direction. Non-position
        /// parameters compare their values as text with the alphanumeric comparer, with null values
        /// turned into empty text, while position parameters compare whole elements through
        /// SortMarkElementXYZ_ByDirectionComparer. If anything throws, the input list comes back in
        /// its incoming order. At least one sort parameter is required, which the caller checks.
        /// </summary>
        private static List<Element> SortElementsByParams(SMConfig config,
            List<Document> linkedDocuments,
            SMParameterReader reader,
            List<Element> elements,
            SMParameters paramsSortBy,
            ListSortDirection sortDir)
        {
            try
            {
                if (sortDir == ListSortDirection.Descending)
                {
                    // The text-key ordering is built first and replaced when the first parameter
                    // is a position; LINQ ordering is deferred, so the replaced ordering is never
                    // evaluated.
                    IOrderedEnumerable<Element> sorted = elements.OrderByDescending(x => reader.GetParameterValueAsDBValue(x, paramsSortBy[0], config, linkedDocuments, true)?.ToString() ?? "", new AlphanumComparatorFast<string>(false));

                    if (paramsSortBy[0] == config.PredefinedParameters.ParameterPositionMinusZ ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionX ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionMinusX ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionY ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionMinusY ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionZ)
                    {
                        sorted = elements.OrderByDescending(x => x, new SortMarkElementXYZ_ByDirectionComparer(paramsSortBy[0], config));
                    }

                    for (int i = 1; i < paramsSortBy.Count; i++)
                    {
                        // The loop variable is copied because the key lambdas run only at ToList,
                        // after the loop; capturing i directly would make every lambda see i ==
                        // Count and index past the end.
                        int iCopy = i;

                        // The choice between the position comparer and the text key depends on the
                        // current sort parameter.
                        if (paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionMinusZ ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionX ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionMinusX ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionY ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionMinusY ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionZ)
                        {
                            sorted = sorted.ThenByDescending(x => x, new SortMarkElementXYZ_ByDirectionComparer(paramsSortBy[iCopy], config));
                        }
                        else
                        {
                            sorted = sorted.ThenByDescending(x => reader.GetParameterValueAsDBValue(x, paramsSortBy[iCopy], config, linkedDocuments, true)?.ToString() ?? "", new AlphanumComparatorFast<string>(false));
                        }
                    }

                    // ToList evaluates the whole ordering chain here, inside the try, so failures
                    // from the reader or the comparers are caught below.
                    return sorted.ToList();
                }
                else
                {
                    // Mirrors the descending branch with ascending order.
                    IOrderedEnumerable<Element> sorted = elements.OrderBy(x => reader.GetParameterValueAsDBValue(x, paramsSortBy[0], config, linkedDocuments, true)?.ToString() ?? "", new AlphanumComparatorFast<string>(false));

                    if (paramsSortBy[0] == config.PredefinedParameters.ParameterPositionMinusZ ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionX ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionMinusX ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionY ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionMinusY ||
                       paramsSortBy[0] == config.PredefinedParameters.ParameterPositionZ)
                    {
                        sorted = elements.OrderBy(x => x, new SortMarkElementXYZ_ByDirectionComparer(paramsSortBy[0], config));
                    }

                    for (int i = 1; i < paramsSortBy.Count; i++)
                    {
                        int iCopy = i;

                        if (paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionMinusZ ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionX ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionMinusX ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionY ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionMinusY ||
                            paramsSortBy[iCopy] == config.PredefinedParameters.ParameterPositionZ)
                        {
                            sorted = sorted.ThenBy(x => x, new SortMarkElementXYZ_ByDirectionComparer(paramsSortBy[iCopy], config));
                        }
                        else
                        {
                            sorted = sorted.ThenBy(x => reader.GetParameterValueAsDBValue(x, paramsSortBy[iCopy], config, linkedDocuments, true)?.ToString() ?? "", new AlphanumComparatorFast<string>(false));
                        }
                    }

                    return sorted.ToList();
                }
            }
            catch
            {
            }

            // Reached only after an exception; the elements keep their incoming order.
            return elements;
        }

        /// <summary>
        /// True for parts treated as numbers: integer parameters, or parts whose text is converted
        /// to an integer.
        /// </summary>
        static bool TryConvertToLettersOrDigits(SMMarkPart part)
        {
            return part.Parameter.DisplayType == SMParameter.ParameterStorageType.Integer || part.ConversionToIntNeeded();
        }

        /// <summary>
        /// Concatenates Prefix, value and Suffix for each mark part in order, reading values from
        /// the row filled and numbered above. A part whose cell is empty is left out entirely,
        /// prefix and suffix included. Numeric parts may become letters or zero-padded, offset
        /// numbers, and text parts may be cut by splitting and symbol trimming.
        /// </summary>
        public static string BuildMark(SMMark mark, DataRow row)
        {
            string markText = "";

            foreach (var part in mark)
            {
                var displayValue = DBValueToString(row[part.Parameter.ID().Value]);

                if (displayValue == null)
                {
                    continue;
                }

                // A converted value gets the StartNr offset below only when Letters is set.
                if (part.ConversionToIntNeeded())
                {
                    displayValue = $"{part.Parameter.ValueToIntConverter(displayValue)}";
                }

                // Numeric handling is skipped for one specific built-in parameter, whose value
                // then goes through the text branch.
                if (TryConvertToLettersOrDigits(part) && (long)part.Parameter.BiP != -1002053L)
                {
                    if (part.Letters)
                    {
                        // The number maps to letters counted from StartNr: with StartNr 1, the
                        // value 1 gives A and 27 gives AA.
                        displayValue = NumberToLetter(Convert.ToInt32(displayValue), part.StartNr);
                    }

                    if (part.Spaces > 0 && !part.Letters)
                    {
                        if (!part.ConversionToIntNeeded())
                        {
                            // Shifts the 1-based number so counting begins at StartNr, then pads
                            // with zeros: number 3 with StartNr 10 and Spaces 3 gives 3 - 1 + 10 =
                            // 12, then 012. A converted value is padded without the shift, and
                            // PadLeft never shortens longer text.
                            displayValue = Convert.ToString(DBValueToInteger(row[part.Parameter.ID().Value]) - 1 + part.StartNr);
                        }

                        displayValue = displayValue.PadLeft(part.Spaces, '0');
                    }
                    else if (!part.Letters && !part.ConversionToIntNeeded())
                    {
                        // Same shift without padding: number 1 with StartNr 100 gives 100.
                        displayValue = Convert.ToString(DBValueToInteger(row[part.Parameter.ID().Value]) - 1 + part.StartNr);
                    }
                }
                else
                {
                    var _displayValue = displayValue;

                    // TakeMember is 1-based: A-B-C split by - with TakeMember 2 gives B, and a
                    // member past the end leaves the text whole.
                    if (!string.IsNullOrEmpty(part.SplitBy) && part.TakeMember > 0)
                    {
                        var arrayOfString = _displayValue.Split(new List<string>() { part.SplitBy }.ToArray(), StringSplitOptions.None)?.ToList();

                        if (arrayOfString.Count > part.TakeMember-1)
                        {
                            _displayValue = arrayOfString[part.TakeMember-1];
                        }
                    }

                    // TakeSymbols keeps that many leading characters, or with a negative value
                    // that many trailing ones: ABCDE with 2 gives AB, and with -2 the start index
                    // is 5 - 2 = 3, giving DE. It has no effect when its size is not below the
                    // text length.
                    if (!string.IsNullOrWhiteSpace(_displayValue) && part.TakeSymbols != 0 && Math.Abs(part.TakeSymbols) < _displayValue.Length)
                    {
                        if (part.TakeSymbols > 0)
                        {
                            _displayValue = _displayValue.Substring(0, part.TakeSymbols);
                        }
                        else
                        {
                            int removeSymbols = _displayValue.Length + part.TakeSymbols;

                            _displayValue = _displayValue.Substring(removeSymbols);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(_displayValue) && part.RemoveSymbols != 0)
                    {
                        // RemoveSymbols applies after TakeSymbols and drops leading characters, or
                        // trailing ones when negative: ABCDE with 2 gives CDE and with -2 gives
                        // ABC. Removing five or more leaves empty text, which still gets the
                        // prefix and suffix.
                        if (Math.Abs(part.RemoveSymbols) >= _displayValue.Length)
                        {
                            _displayValue = "";
                        }
                        else if (part.RemoveSymbols > 0)
                        {
                            _displayValue = _displayValue.Substring(part.RemoveSymbols);
                        }
                        else
                        {
                            _displayValue = _displayValue.Remove(_displayValue.Length - Math.Abs(part.RemoveSymbols));
                        }
                    }

                    displayValue = _displayValue;
                }

                markText += part.Prefix + displayValue + part.Suffix;
            }

            return markText;
        }

        /// <summary>
        /// Bijective base-26 letters: 1 is A, 26 is Z, and 27 is AA, since (27 - 1) / 26 = 1 gives
        /// the prefix A and (27 - 1) % 26 = 0 gives the last letter A. Zero gives empty text and
        /// ends the recursion.
        /// </summary>
        public static string NumberToLetter(int number)
        {
            if (number == 0)
            {
                return "";
            }

            return NumberToLetter((number - 1) / 26) + Strings.Chr(65 + (number - 1) % 26).ToString();
        }

        /// <summary>
        /// Counts from startNr, which maps to A: with startNr 1, 1 gives A, 26 gives Z, 27 gives AA
        /// and 53 gives BA. Numbers below startNr give empty text. The prefix goes through the
        /// one-argument overload, so iNumber / 26 = 1 yields A.
        /// </summary>
        public static string NumberToLetter(int number, int startNr)
        {
            if (startNr > number)
            {
                return "";
            }

            int iNumber = number - startNr;

            return NumberToLetter(iNumber / 26) + Strings.Chr(65 + iNumber % 26).ToString();
        }

        /// <summary>
        /// Writes into resultColumn a running number for each distinct numberByColumn value inside
        /// each groupByColumn value, in row order. In compact numbering, a group whose rows carry
        /// keys X, Y, X, Z gets X = 1, Y = 2 and Z = 3, and both X rows get 1. Null keys count as
        /// empty text.
        /// </summary>
        public static void NumberTableRows(DataTable table,
            string groupByColumn,
            string numberByColumn,
            string resultColumn,
            bool doNotNumberTheOnlyItemInGroup,
            bool nonCompactSorting,
            string lastGroupByColumn,
            string lastNumberByColumn,
            string lastResultColumn)
        {
            var maxValue = new Dictionary<string, Dictionary<string, int>>();
            var groupHashMaxValue = new Dictionary<string, int>();

            // Non-compact numbering first reuses the last run's number for rows whose group and
            // number keys are unchanged, and tracks the highest reused number per group; new keys
            // then continue above it. If Y kept 5, the group above gets X = 6, Y = 5 and Z = 7.
            if (nonCompactSorting)
            {
                foreach (DataRow row in table.Rows)
                {
                    var cellGroupByValue = DBValueToString(row[groupByColumn]) ?? "";
                    var cellLastGroupByValue = DBValueToString(row[lastGroupByColumn]) ?? "";
                    var cellNumberByValue = DBValueToString(row[numberByColumn]) ?? "";
                    var cellLastNumberByValue = DBValueToString(row[lastNumberByColumn]) ?? "";

                    if (cellGroupByValue == cellLastGroupByValue && cellNumberByValue == cellLastNumberByValue)
                    {
                        if (!maxValue.ContainsKey(cellGroupByValue))
                        {
                            maxValue[cellGroupByValue] = new Dictionary<string, int>();
                        }

                        if (!Information.IsDBNull(row[lastResultColumn]))
                        {
                            // Stored numbers are parsed as integers; when rows with equal keys
                            // saved different numbers, the last row read sets the number.
                            var intValue = int.Parse(row[lastResultColumn].ToString());

                            maxValue[cellGroupByValue][cellNumberByValue] = intValue;

                            if (groupHashMaxValue.ContainsKey(cellGroupByValue))
                            {
                                if (groupHashMaxValue[cellGroupByValue] < intValue)
                                {
                                    groupHashMaxValue[cellGroupByValue] = intValue;
                                }
                            }
                            else
                            {
                                groupHashMaxValue[cellGroupByValue] = intValue;
                            }
                        }
                    }
                }
            }

            // Second pass, in table order, which is the sort order: each key not yet seen in a
            // group takes the group's current maximum plus one.
            foreach (DataRow row in table.Rows)
            {
                var cellGroupByValue = DBValueToString(row[groupByColumn]) ?? "";
                var cellNumberByValue = DBValueToString(row[numberByColumn]) ?? "";

                if (!groupHashMaxValue.ContainsKey(cellGroupByValue))
                {
                    groupHashMaxValue[cellGroupByValue] = 0;
                }

                if (!maxValue.ContainsKey(cellGroupByValue))
                {
                    maxValue[cellGroupByValue] = new Dictionary<string, int>();
                }

                if (!maxValue[cellGroupByValue].ContainsKey(cellNumberByValue))
                {
                    groupHashMaxValue[cellGroupByValue] += 1;

                    maxValue[cellGroupByValue][cellNumberByValue] = groupHashMaxValue[cellGroupByValue];
                }
            }

            foreach (DataRow row in table.Rows)
            {
                var cellGroupByValue = DBValueToString(row[groupByColumn]) ?? "";
                var cellNumberByValue = DBValueToString(row[numberByColumn]) ?? "";

                // With doNotNumberTheOnlyItemInGroup, a group holding a single distinct number
                // key, however many rows it has, gets an empty number, so BuildMark drops any mark
                // part built on that column.
                if (doNotNumberTheOnlyItemInGroup == true & maxValue[cellGroupByValue].Count == 1)
                {
                    row[resultColumn] = DBNull.Value;
                }
                else
                {
                    var resultValue = maxValue[cellGroupByValue][cellNumberByValue];

                    row[resultColumn] = resultValue;
                }
            }
        }

        /// <summary>
        /// Maps DBNull to null so callers can tell a missing cell apart; other values go through
        /// Convert.ToString.
        /// </summary>
        public static string DBValueToString(object value)
        {
            if (Information.IsDBNull(value))
            {
                return null;
            }

            return Convert.ToString(value);
        }

        /// <summary>
        /// A missing cell counts as 0, which in BuildMark gives 0 - 1 + StartNr.
        /// </summary>
        public static int DBValueToInteger(object value)
        {
            if (Information.IsDBNull(value))
            {
                return 0;
            }

            return Convert.ToInt32(value);
        }
    }
}
