/*
 * Tests a set of family ids against one search request and returns the ids that pass. Search
 * resolves each id in the given document and compares either the family name or each symbol's name
 * through CompareType. It gathers hits in two instance sets that are never cleared, so a second
 * Search call on the same instance adds to the results of the first. The search control creates a
 * new manager for each search. Which label SearchType equals decides whether family ids or type
 * ids come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.Extentions.Forms
{
    public class MSearchManager
    {
        private UIApplication _uiApp;

        private HashSet<ElementId> Families { get; set; }

        private MSearchRequestManager SearchSettings;

        private HashSet<ElementId> FoundFamilies { get; set; }
        private HashSet<ElementId> FoundTypes { get; set; }

        Autodesk.Revit.DB.Document doc;

        public MSearchManager(HashSet<ElementId> families, MSearchRequestManager searchSettings, UIApplication uiApp, Document document)
        {
            FoundFamilies = new HashSet<ElementId>();
            FoundTypes = new HashSet<ElementId>();

            Families = families;
            SearchSettings = searchSettings;

            _uiApp = uiApp;
            doc= document;
        }

        /// <summary>
        /// The search type is matched by exact string against the localized labels read here; a
        /// type string that equals neither adds nothing, and the method returns null.
        /// </summary>
        public HashSet<ElementId> Search()
        {
            string SearchByName = Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
            string SearchByTypeName = Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName");

            foreach (var familyId in Families)
            {
                if (familyId != null)
                {
                    if (SearchSettings.SearchType == SearchByName)
                    {
                        var element = CollectorUtils.GetElement(doc, familyId);

                        if (element != null)
                        {
                            if (element is Family)
                            {
                                Family family = element as Family;
                                if (CompareType(SearchSettings.SearchText, family.Name, false, SearchSettings.SearchCondition))
                                {
                                    FoundFamilies.Add(familyId);                                    
                                }
                            }
                        }
                    }
                    else if (SearchSettings.SearchType == SearchByTypeName)
                    {
                        var element = CollectorUtils.GetElement(doc, familyId);

                        if (element != null)
                        {
                            if (element is Family)
                            {
                                // In type-name mode the results are symbol ids, not family ids, so
                                // the caller receives a different kind of id than in family-name
                                // mode.
                                foreach (var symbol in ElementInfoUtils.Symbols(element as Family))
                                {
                                    if (CompareType(SearchSettings.SearchText, symbol.Name, false, SearchSettings.SearchCondition))
                                    {
                                        FoundTypes.Add(symbol.Id);                                       
                                    }
                                }

                            }
                        }
                    }
                }

            }

            // Null, not an empty set, signals no match. Family hits would take precedence, but one
            // call fills only one of the two sets.
            if (FoundFamilies.Count > 0) { return FoundFamilies; }
            else if (FoundTypes.Count > 0) return FoundTypes;
            else return null;
        }
        /// <summary>
        /// Tests one name against the search text under one of eight localized condition labels; a
        /// condition equal to none of them returns false. Equals and DoesNotEqual compare exact,
        /// case-sensitive strings, and the other six lower-case both strings first. Example: search
        /// "door" against "Single Door" fails Equals and BeginsWith, and passes Contains and
        /// EndsWith.
        /// </summary>
        private bool CompareType(string searchS, string fromS, bool isDouble, string condition)
        {
            bool matches = false;
            double searchValue = 0;
            bool searchIsDouble = false;
            double familyValue = 0;
            // The numeric path runs only when isDouble is true; both calls in Search pass false,
            // so names are compared as text there.
            if (isDouble)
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

            // Parsing uses the current culture. A string that fails to parse leaves its value at
            // 0, so two unparsable strings count as equal under numeric Equals.
            if (isDouble)
            {
                if (double.TryParse(searchS, out searchValue))
                {
                    searchIsDouble = true;
                }
                if (double.TryParse(fromS, out familyValue))
                {
                    if (searchIsDouble)
                    {
                        searchIsDouble = true;
                    }
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchEquals"))
            {
                if (isDouble == false)
                {
                    if (fromS == searchS)
                    {
                        matches = true;
                    }
                }
                else
                {
                    // Numeric equality allows a tolerance of 0.001, so 2.0004 equals 2.0, while
                    // DoesNotEqual uses exact inequality with no tolerance.
                    if (Math.Abs(familyValue - searchValue) <= 0.001)
                    {
                        matches = true;
                    }
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEqual"))
            {
                if (isDouble == false)
                {
                    if (fromS != searchS)
                    {
                        matches = true;
                    }
                }
                else
                {
                    if (familyValue != searchValue)
                    {
                        matches = true;
                    }
                }
            }
            // When isDouble is true, none of the six text conditions from here on can match.
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchContains"))
            {
                if (isDouble == false)
                {
                    if ((fromS.ToLower()).Contains(searchS.ToLower()))
                    {
                        matches = true;
                    }
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotContain"))
            {
                if (isDouble == false && !(fromS.ToLower()).Contains(searchS.ToLower()))
                {
                    matches = true;
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith"))
            {
                if (isDouble == false && (fromS.ToLower()).StartsWith(searchS.ToLower()))
                {
                    matches = true;
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotBeginWith"))
            {
                if (isDouble == false && !(fromS.ToLower()).StartsWith(searchS.ToLower()))
                {
                    matches = true;
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchEndsWith"))
            {
                if (isDouble == false && (fromS.ToLower()).EndsWith(searchS.ToLower()))
                {
                    matches = true;
                }
            }
            if (condition == Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEndWith"))
            {
                if (isDouble == false && !(fromS.ToLower()).EndsWith(searchS.ToLower()))
                {
                    matches = true;
                }
            }

            return matches;
        }
    }
}
