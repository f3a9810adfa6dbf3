/*
 * A WinForms user control where the user picks a search field, a match condition and a text, plus
 * an optional second "And" set, and a search runs over a held set of family ids. The combo boxes
 * get their items only from InitializeDefaultSearchTypes and InitializeDefaultSearchCondition, so
 * both must run before the Filter click, which reads their SelectedItem. FormatFamilyNameList
 * turns the held ids into family names through the active document of _uiApp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using Ac.Mui;
using SearchRequestManager = EltaTo.Revit.Extentions.Forms.MSearchRequestManager;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    public partial class FamilySearchControl : UserControl
    {
        /// <summary>
        /// Labels offered in comboBoxSearchType; replaced wholesale by InitializeDefaultSearchTypes
        /// or through the SearchTypes setter.
        /// </summary>
        private HashSet<string> _searchTypes;
        public HashSet<string> SearchCondition
        {
            get { return _searchCondition; }
            set { _searchCondition = value; }
        }

        public HashSet<string> SearchTypes
        {
            get { return _searchTypes; }
            set { _searchTypes = value; }
        }
        private HashSet<string> _searchCondition;
        /// <summary>
        /// Pool of family ids that the search runs over and that FormatFamilyNameList reads; null
        /// means no pool has been given.
        /// </summary>
        private HashSet<ElementId> _familyIdHash;
        public HashSet<ElementId> FamilyIdHash
        {
            get { return _familyIdHash; }
            set { _familyIdHash = value; }
        }
        /// <summary>
        /// Gives access to the active document for SearchManager and FormatFamilyNameList.
        /// </summary>
        UIApplication _uiApp;


        public FamilySearchControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The combo box is bound to a List copy made by ToList, so later changes to the set
        /// through SearchTypes do not show in the drop-down until this runs again.
        /// </summary>
        public void InitializeDefaultSearchTypes()
        {
            _searchTypes = new HashSet<string>();
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyName"));
            comboBoxSearchType.DataSource = _searchTypes.ToList();

        }

        /// <summary>
        /// Eight localized labels go into a set, so if two keys localize to the same text only one
        /// survives and the drop-down shows fewer than eight items.
        /// </summary>
        public void InitializeDefaultSearchCondition()
        {
            _searchCondition = new HashSet<string>{
                Localization.GetString("comboBoxItemSearchEquals"),
                Localization.GetString("comboBoxItemSearchDoesNotEqual"),
                Localization.GetString("comboBoxItemSearchContains"),
                Localization.GetString("comboBoxItemSearchDoesNotContain"),
                Localization.GetString("comboBoxItemSearchBeginsWith"),
                Localization.GetString("comboBoxItemSearchDoesNotBeginWith"),
                Localization.GetString("comboBoxItemSearchEndsWith"),
                Localization.GetString("comboBoxItemSearchDoesNotEndWith")
            };
            comboBoxFilterTerm.DataSource = _searchCondition.ToList();


        }

        #region SearchButton
        /// <summary>
        /// Both first-group combo boxes must have a selection, otherwise SelectedItem is null and
        /// ToString throws; the Initialize methods provide one by binding a non-empty list.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            SearchRequestManager searchRequestManager = new SearchRequestManager();
            searchRequestManager.SearchType = comboBoxSearchType.SelectedItem.ToString();
            searchRequestManager.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();
            searchRequestManager.SearchText = textBoxSearch.Text;
            // The And fields are copied only when the second text box holds at least one
            // character, whitespace included; otherwise the request keeps its own defaults for
            // them.
            if (textBoxSearchAnd.Text.Length > 0)
            {
                searchRequestManager.SearchTypeAnd = comboBoxSearchTypeAnd.SelectedItem.ToString();
                searchRequestManager.SearchConditionAnd = comboBoxFilterTermAnd.SelectedItem.ToString();
                searchRequestManager.SearchTextAnd = textBoxSearchAnd.Text;
            }

            SearchManager searchManager = new SearchManager(_familyIdHash, searchRequestManager, _uiApp);

            HashSet<ElementId> familiesIds = searchManager.Search();

            // A null search result becomes an empty set.
            if (familiesIds == null)
            {
                familiesIds = new HashSet<ElementId>();
            }

        }
        #endregion

        public void SetSearchCallback(Delegate d)
        {

        }

        /// <summary>
        /// Null ids, ids with no element in the document and elements that are not a Family are
        /// skipped, so the list can be shorter than the pool; with no pool the result is an empty
        /// list and _uiApp is not touched.
        /// </summary>
        public List<string> FormatFamilyNameList()
        {
            List<string> result = new List<string>();
            if (_familyIdHash != null)
            {

                Document doc = _uiApp.ActiveUIDocument.Document;
                foreach (ElementId id in _familyIdHash)
                {
                    if (id != null)
                    {
                        Element element = CollectorUtils.GetElement(doc, id);
                        if (element != null && element is Family)
                        {
                            Family fam = element as Family;
                            result.Add(fam.Name);
                        }
                    }
                }
            }
            return result;
        }
    }




}
