/*
 * Turns the outcome of applying a smart-detail rule to one element into a report entry, and into
 * the table row that displays it. FillSmartDetailsErrorLoger takes a configuration name, the rule,
 * the record of what was inserted, the element and a family symbol. It sorts the case into a
 * mass-calculation failure, a successful insertion or details left uninserted, then logs it
 * through SmartDetailsErrorLoger. CreateDataTableErrorMessages builds a six-column table holding
 * one such entry, filled by FillRowDataForGravityPoint, whose column indexes must match the order
 * in which the table adds its columns. Gravity-point errors held in the static
 * LastGravityPointErrors list are appended to the logged message.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.GravityPoint;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Utilities.Extensions;
using Ac.Mui;
using Ac.Products;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Windows.Documents;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem
{
    public class SmartDetailsErrorManager
    {
        /// <summary>
        /// Classifies why an entry was logged; None marks a successful insertion, and only
        /// OutsideBoundary gets a warning text in the report row.
        /// </summary>
        public enum SmartDetailsErrorReason
        {
            None = 0,
            OutsideBoundary,
            MassCalculationFailed
        }

        /// <summary>
        /// Static, so every instance and every call sees the same list; this class only reads it,
        /// and only its first entry is turned into text, appended when a not-inserted rule uses
        /// gravity points.
        /// </summary>
        public static List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>> LastGravityPointErrors = new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();

        /// <summary>
        /// Returns a list of tuples containing ElementId, FamilyInstance, and SmartDetailsErrorReason for elements with non-inserted details based on the provided parameters.
        /// </summary>
        /// <param name="configurationName">The name of the configuration.</param>
        /// <param name="currentRule">The current SDRule.</param>
        /// <param name="insertedRule">The InsertedRulesList containing inserted rules.</param>
        /// <param name="mainElement">The main Element.</param>
        /// <param name="famSymbol">The element associated with the main element.</param>
        /// <param name="message">Additional error message.</param>
        /// <returns>A list of tuples containing ElementId, FamilyInstance, and SmartDetailsErrorReason.</returns>
        private List<Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>> GetNonReapetedElementsWithNotInsertedDetails(string configurationName,
            SDRule currentRule, InsertedRulesList insertedRule, Element mainElement, Element famSymbol, string message = "")
        {
            // Deduplicated family-instance entries built from elementsWithError by the loop below;
            // it holds at most one entry, since each branch adds at most one to that list.
            List<Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>> ret =
                new List<Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>>();

            List<Tuple<ElementId, Element, SmartDetailsErrorReason>> elementsWithError =
                new List<Tuple<ElementId, Element, SmartDetailsErrorReason>>();

            // Receives only the mass-calculation entry, and the loop below does not read it, so
            // that case returns an empty list.
            List<Tuple<ElementId, Element, SmartDetailsErrorReason>> elementsWithErrorOrg =
                new List<Tuple<ElementId, Element, SmartDetailsErrorReason>>();
            // Stays None on the success path, so a successfully inserted entry carries no reason.
            SmartDetailsErrorReason reason = SmartDetailsErrorReason.None;

            // A missing rule with a non-empty message means mass calculation failed; a missing
            // rule with an empty message falls through to the checks on insertedRule.
            if (currentRule == null && message != "")
            {
                reason = SmartDetailsErrorReason.MassCalculationFailed;
                elementsWithErrorOrg.Add(new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, famSymbol, reason));
                // Only this branch passes the extra message on to the log, with a null rule; the
                // other two branches pass the rule instead.
                SmartDetailsErrorLoger.Log(SDReportItemType.MassCalculatingError, new Tuple<ElementId, Element, SmartDetailsErrorReason>
                    (mainElement.Id, famSymbol, reason), mainElement, configurationName, message, null);
            }
            else if (insertedRule != null)
            {
                // Any inserted GUID counts as success; an empty list means nothing was placed,
                // which is reported as outside the boundary.
                if (insertedRule.InsertedElementGUIDS.Count > 0)
                {
                    // The entry records the element found by the inserted family symbol GUID in
                    // the main element's document, not the famSymbol argument.
                    Element child = CollectorUtils.GetElement(mainElement.Document, insertedRule.InsertedFramilySymbolGUID);
                    elementsWithError.Add(new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, child, reason));

                    SmartDetailsErrorLoger.Log(SDReportItemType.SuccessfulyInserted, new Tuple<ElementId, Element, SmartDetailsErrorReason>
                        (mainElement.Id, child, reason), mainElement, configurationName, currentRule);
                }
                else
                {
                    reason = SmartDetailsErrorReason.OutsideBoundary;
                    elementsWithError.Add(new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, famSymbol, reason));
                    var loger = SmartDetailsErrorLoger.Log(SDReportItemType.SomeDetailsNotInserted, new Tuple<ElementId, Element, SmartDetailsErrorReason>
                        (mainElement.Id, famSymbol, reason), mainElement, configurationName, currentRule);

                    // The null-conditional keeps a null rule on the plain path; gravity-point text
                    // is added only when the rule uses gravity points and at least one error has
                    // been recorded.
                    if (currentRule?.IsAnyByGravityPoint() == true && LastGravityPointErrors.Any())
                    {
                        string messageForGravityPoint = Tallenex.Revit.Extensions.Forms.GravityPointErrorReport.GravityPointErrorLoger.GetMessage(LastGravityPointErrors.FirstOrDefault(), mainElement);
                        // Appends to the message of the log item returned by Log, separated by a
                        // space.
                        loger.Message = loger.Message + " " + messageForGravityPoint;
                    }
                }
            }
            else
            {
                // Having no inserted-rule record at all is reported the same way as nothing
                // inserted, but without the gravity-point text.
                reason = SmartDetailsErrorReason.OutsideBoundary;
                elementsWithError.Add(new Tuple<ElementId, Element, SmartDetailsErrorReason>(mainElement.Id, famSymbol, reason));
                SmartDetailsErrorLoger.Log(SDReportItemType.SomeDetailsNotInserted, new Tuple<ElementId, Element, SmartDetailsErrorReason>
                    (mainElement.Id, famSymbol, reason), mainElement, configurationName, currentRule);
            }

            // Keeps an entry when no kept entry has the same family type, or when none shares both
            // host and name; an exact host-and-name duplicate is still kept when the first
            // same-type entry is hosted on a Level.
            foreach (var t in elementsWithError)
            {
                if (t.Item2 != null)
                {
                    // Any exception, such as reading Host or Symbol from an instance that has
                    // none, drops that entry silently.
                    try
                    { 
                        // Elements that are not family instances are skipped and never reach the
                        // result.
                        FamilyInstance familyInstance = t.Item2 as FamilyInstance;
                        if (familyInstance != null)
                        {
                            // For example, with one type-A instance already kept, a second type-A
                            // instance on a different host is added by the next branch.
                            var item = ret.Find(x => x.Item2.Symbol.Id == familyInstance.Symbol.Id);
                            if (item == null)
                            {
                                ret.Add(new Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>(t.Item1, familyInstance, t.Item3));
                            }
                            else if (ret.Find(x => x.Item2.Host.Id == familyInstance.Host.Id && x.Item2.Name == familyInstance.Name) == null)
                            {
                                ret.Add(new Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>(t.Item1, familyInstance, t.Item3));
                            }
                            else
                            {
                                if (item.Item2.Host is Level)
                                {
                                    ret.Add(new Tuple<ElementId, FamilyInstance, SmartDetailsErrorReason>(t.Item1, familyInstance, t.Item3));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Fills the SmartDetailsErrorLogger with errors based on the provided parameters.
        /// </summary>
        /// <param name="mainElement">The main element being processed.</param>
        /// <param name="famSymbol">The family symbol associated with the main element.</param>
        /// <param name="currentRule">The current SDRule.</param>
        /// <param name="insertedRule">The inserted rule list.</param>
        /// <param name="configurationName">The name of the configuration.</param>
        public void FillSmartDetailsErrorLoger(string configurationName,
            SDRule currentRule, InsertedRulesList insertedRule, Element mainElement, Element famSymbol, string message = "")
        {
            // Runs the classification; each call writes exactly one entry to
            // SmartDetailsErrorLoger, one per branch.
            GetNonReapetedElementsWithNotInsertedDetails(configurationName, currentRule, insertedRule,
                mainElement, famSymbol, message);
        }


        /// <summary>
        /// Creates a DataTable to display error messages.
        /// </summary>
        /// <param name="elementsWithError">Element with error.</param>
        /// <param name="message">Additional error message.</param>
        /// <param name="parentElement">Parent element.</param>
        /// <param name="currentRule">Current rule (if applicable).</param>
        /// <returns>DataTable containing error messages.</returns>
        public static DataTable CreateDataTableErrorMessages(Tuple<ElementId, Element, SmartDetailsErrorReason> elementsWithError, string message, Element parentElement, SDRule currentRule)
        {
            // Column order is what FillRowDataForGravityPoint writes by index: 0 family and type,
            // 1 parent id, 2 element id, 3 message, 4 the Element object, 5 rule.
            DataTable dt = new DataTable();
            dt.Columns.Add(LabelUtils.GetLabelFor(BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM), typeof(string));
            dt.Columns.Add(Localization.GetString("columnNameSuperComponentId"), typeof(int));
            dt.Columns.Add(LabelUtils.GetLabelFor(BuiltInParameter.ID_PARAM), typeof(int));
            // The message itself becomes the column header; DataTable rejects a name that
            // duplicates another column's, and that would throw here, before the try block.
            dt.Columns.Add(message, typeof(string));
            dt.Columns.Add("Element", typeof(Element));
            dt.Columns.Add("Rule", typeof(string));
            if (elementsWithError != null)
            {
                // A failure while filling leaves the table with its columns and no row.
                try
                {
                    DataRow r = dt.NewRow();
                    FillRowDataForGravityPoint(elementsWithError, r, parentElement);
                    // Without a rule, the localized mass-calculation label stands in for the rule
                    // name.
                    if (currentRule != null)
                        r[5] = currentRule.RuleName;
                    else
                        r[5] = Localization.GetString("labelMassCalculation");
                    dt.Rows.Add(r);
                }
                catch
                {
                }
            }
            // Holds zero rows when elementsWithError is null or filling failed, otherwise one.
            return dt;
        }

        /// <summary>
        /// Fills a DataRow with data from a Tuple containing ElementId, Element, and SmartDetailsErrorReason for Gravity Point.
        /// </summary>
        /// <param name="data">Tuple containing ElementId, Element, and SmartDetailsErrorReason.</param>
        /// <param name="r">DataRow to fill.</param>
        /// <param name="parentElement">Parent element.</param>
        public static void FillRowDataForGravityPoint(Tuple<ElementId, Element, SmartDetailsErrorReason> data, DataRow r, Element parentElement)
        {
            // Falls back to the category and element name when the family-and-type name is blank.
            string elemenet = data.Item2.GetFamilyAndTypeName(false);
            if (string.IsNullOrWhiteSpace(elemenet))
            {
                string category = string.Empty;
                if (data.Item2?.Category != null && !string.IsNullOrWhiteSpace(data.Item2.Category.Name))
                {
                    category = data.Item2.Category.Name;
                }

                string name = string.Empty;
                if (!string.IsNullOrWhiteSpace(data.Item2?.Name))
                {
                    name = data.Item2.Name;
                }

                // Joins with a colon only when both parts exist: category "Walls" and name "Basic"
                // give "Walls:Basic", category alone gives "Walls", and neither gives an empty
                // string.
                if (!string.IsNullOrWhiteSpace(category) && !string.IsNullOrWhiteSpace(name))
                {
                    elemenet = category + ":" + name;
                }
                else
                {
                    elemenet = category + name;
                }
            }
            // Wrapped in double quotes, so an empty name shows as two quote marks.
            r[0] = "\"" + elemenet + "\"";

            if (data.Item2 != null)
            {
                // Indexes 1 and 2 are int columns in CreateDataTableErrorMessages; either stays
                // DBNull when its element is null.
                r[2] = data.Item2.Id.IntOrLong();
            }

            if (parentElement != null)
            {
                r[1] = parentElement.Id.IntOrLong();
            }

            // Only outside-boundary entries get the localized warning; other reasons leave the
            // message column as DBNull.
            if (data.Item3 == SmartDetailsErrorReason.OutsideBoundary)
            {
                r[3] = Localization.GetString("warnSomeDetailsNotInserted");
            }

            // Stores the element object itself, possibly null, in the Element column.
            r[4] = data.Item2;
        }
    }
}
