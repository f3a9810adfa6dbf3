/*
 * Walks a set of ids, resolves each to an ElementType in the given document, and keeps those whose
 * family name or type name passes a text test, returning the matches or null when none pass.
 * Search picks which name to test by comparing the request's search type with localized item
 * texts. CompareType then applies the request's condition, which must equal one of the localized
 * condition names that feed the control's drop-down.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using Ac.Mui;


namespace EltaTo.Revit.Extentions.Forms
{
    /// <summary>
    /// Filters a given set of ids by comparing each ElementType's family name or name, as the
    /// request's search type says, with the request text, using the request's condition.
    /// </summary>
    public class MElementTypeSearchManager
    {
        /// <summary>
        /// Input ids; Search enumerates them, so a null set throws there.
        /// </summary>
        HashSet<ElementId> Families { get; set; }
        private MSearchRequestManager SearchSettings { get; set; }
        /// <summary>
        /// The result sets start empty for each instance and are never cleared, so calling Search
        /// twice on one manager returns the accumulated ids.
        /// </summary>
        HashSet<ElementId> FoundFamilies { get; set; }
        HashSet<ElementId> FoundTypes { get; set; }

        UIApplication _uiApp;
        /// <summary>
        /// Document used to resolve every id.
        /// </summary>
        Autodesk.Revit.DB.Document doc;

        public MElementTypeSearchManager(
            HashSet<ElementId> families,
            MSearchRequestManager searchSettings,
            UIApplication uiApp,
            Autodesk.Revit.DB.Document document
            )
        {
            FoundFamilies = new HashSet<ElementId>();
            FoundTypes = new HashSet<ElementId>();
            Families = families;
            SearchSettings = searchSettings;
            _uiApp = uiApp;
            doc = document;
        }


        /// <summary>
        /// For a given request only one of the two branches runs, so only one result set fills; the
        /// return order below just picks whichever filled. Null means either no match or a search
        /// type equal to neither localized text.
        /// </summary>
        public HashSet<ElementId> Search()
        {
            foreach (ElementId id in Families)
            {
                if (id != null)
                {
                    // The localized string is looked up again for each id, and the search type
                    // must equal it exactly, as the control's drop-down provides.
                    if (SearchSettings.SearchType == Localization.GetString("comboBoxItemSearchControlSearchFamilyName"))
                    {
                        var e = CollectorUtils.GetElement(doc, id);
                        if (e != null)
                        {
                            if (e is ElementType)
                            {
                                var f = e as ElementType;
                                // Family-name search tests the type's FamilyName, so every type of
                                // a matching family is kept; for example, "Door" with Contains
                                // keeps all types whose family name holds "door" in any case.
                                if (CompareType(SearchSettings.SearchText, f.FamilyName, false, SearchSettings.SearchCondition) == true)
                                {
                                    FoundFamilies.Add(id);
                                }
                            }
                        }
                    }
                    else if (SearchSettings.SearchType == Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"))
                    {
                        var e = CollectorUtils.GetElement(doc, id);
                        if (e != null)
                        {
                            if (e is ElementType)
                            {
                                var f = e as ElementType;
                                // Type-name search tests the type's own Name instead.
                                if (CompareType(SearchSettings.SearchText, f.Name, false, SearchSettings.SearchCondition) == true)
                                {
                                    FoundTypes.Add(f.Id);
                                }
                            }
                        }
                    }
                }
            }

            if (this.FoundFamilies.Count > 0)
            {
                // Returns the set this manager owns, not a copy.
                return FoundFamilies;
            }
            else if (this.FoundTypes.Count > 0)
            {
                return FoundTypes;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true when fromS, the element's name, passes the condition against searchS, the
        /// user's text; isDouble selects numeric comparison. A condition text that matches none of
        /// the localized names leaves the result false.
        /// </summary>
        private bool CompareType(string searchS, string fromS, bool isDouble, string condition)
        {
            bool CheckResult = false;

            double doubleSearchS = 0;
            bool searchSDouble = false;
            double doubleFromS = 0;
            if (isDouble == true)
            {
                if (searchS.Contains('.'))
                {
                    searchS.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else if (searchS.Contains(','))
                {
                    searchS.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                if (fromS.Contains('.'))
                {
                    fromS.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else
                {
                    fromS.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
            }
            // Numeric mode parses both strings with the current culture; a string that fails to
            // parse keeps the value 0.
            if (isDouble == true)
            {
                if (double.TryParse(searchS, out doubleSearchS) == true)
                {
                    searchSDouble = true;
                }
                if (double.TryParse(fromS, out doubleFromS) == true)
                {
                    if (searchSDouble == true)
                    {
                        searchSDouble = true;
                    }
                }
            }
            // The conditions are separate ifs rather than else-if, so with distinct localized
            // texts at most one body runs. Equals and DoesNotEqual compare the text exactly and
            // case-sensitively.
            if (condition == Localization.GetString("comboBoxItemSearchEquals"))
            {
                if (isDouble == false)
                {
                    if (fromS == searchS)
                    {

                        CheckResult = true;
                    }
                }
                else
                {
                    // Numeric equality allows a difference of up to 0.001: searching 2.5 against
                    // 2.5004 differs by 0.0004 and matches.
                    if (Math.Abs(doubleFromS - doubleSearchS) <= 0.001)
                    {
                        CheckResult = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEqual"))
            {
                if (isDouble == false)
                {
                    if (fromS != searchS)
                    {

                        CheckResult = true;
                    }
                }
                else
                {
                    // Numeric inequality is exact, without the tolerance that Equals uses.
                    if (doubleFromS != doubleSearchS)
                    {
                        CheckResult = true;
                    }
                }
            }

            // The remaining conditions are text-only and lowercase both sides, so they ignore
            // case; in numeric mode they never set the result. For example, "Window Double"
            // contains "DOUBLE" and ends with "double".
            if (condition == Localization.GetString("comboBoxItemSearchContains"))
            {
                if (isDouble == false)
                {
                    if (fromS.ToLower().Contains(searchS.ToLower()))
                    {
                        CheckResult = true;
                    }
                }
            }

            // Each negated form is true exactly when its positive test fails. An empty search text
            // is contained in every name and begins and ends it, so its negations never match.
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotContain"))
            {
                if (isDouble == false)
                {
                    if (!fromS.ToLower().Contains(searchS.ToLower()))
                    {
                        CheckResult = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchBeginsWith"))
            {
                if (isDouble == false)
                {
                    if (fromS.ToLower().StartsWith(searchS.ToLower()))
                    {
                        CheckResult = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotBeginWith"))
            {
                if (isDouble == false)
                {
                    if (!fromS.ToLower().StartsWith(searchS.ToLower()))
                    {
                        CheckResult = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchEndsWith"))
            {
                if (isDouble == false)
                {
                    if (fromS.ToLower().EndsWith(searchS.ToLower()))
                    {
                        CheckResult = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEndWith"))
            {
                if (isDouble == false)
                {
                    if (!fromS.ToLower().EndsWith(searchS.ToLower()))
                    {
                        CheckResult = true;
                    }
                }
            }

            return CheckResult;
        }
    }
}
