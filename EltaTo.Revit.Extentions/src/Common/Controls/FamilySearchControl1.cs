/*
 * A single-group variant of the family search control that hands its results to a caller-supplied
 * delegate. Callers set the UI application, the family id pool, the assembly category and the
 * callback through the setter methods, and fill the combo boxes with the two Initialize methods,
 * before the Filter button or SearchBySearchRequest is used. Each search picks an id pool, the
 * held family ids or, when FilterAssemblys is true, the families gathered by
 * GetAssembliesForReplace, runs SearchManager over it and invokes the callback with the resulting
 * set and the request. SearchBySearchRequest also writes the replayed request back into the
 * controls.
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
    public partial class FamilySearchControl1 : UserControl
    {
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
        private HashSet<ElementId> _familyIdHash;
        public bool FilterAssemblys
        {
            get { return _filterAssemblys; }
            set { _filterAssemblys = value; }
        }
        /// <summary>
        /// Invoked through DynamicInvoke with two arguments, an id set and the request, so the
        /// delegate must take those two parameters in that order; it must be set before any search,
        /// since every search path calls it.
        /// </summary>
        private Delegate _returnCallback;
        /// <summary>
        /// False by default, so searches run over _familyIdHash until a caller switches to the
        /// assembly pool.
        /// </summary>
        private bool _filterAssemblys = false;
        /// <summary>
        /// Stored by SetAssemblyCategoryId and passed to GetAssembliesForReplace on each
        /// assembly-mode search.
        /// </summary>
        private ElementId _assemblyCategoryId;
        UIApplication _uiApp;


        /// <summary>
        /// Control texts are localized only when DesignMode reports false, leaving the designer
        /// with the texts set in InitializeComponent.
        /// </summary>
        public FamilySearchControl1()
        {
            InitializeComponent();
            if (!DesignMode)
                Localization.SetControlsText(this);
        }

        /// <summary>
        /// The preselection matches an item because both strings come from the same GetString call.
        /// </summary>
        public void InitializeDefaultSearchTypes()
        {
            _searchTypes = new HashSet<string>();
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyName"));
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"));
            comboBoxSearchType.DataSource = _searchTypes.ToList();
            comboBoxSearchType.SelectedItem = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");

        }

        public void SetuiApp(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }


        public void SetFamilyIdHash(HashSet<ElementId> familyIdHash)
        {
            _familyIdHash = familyIdHash;
        }

        public void SetAssemblyCategoryId(ElementId categoryId)
        {
            _assemblyCategoryId = categoryId;
        }

        /// <summary>
        /// "Contains" is preselected the same way, by reusing the identical localized string.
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
            comboBoxFilterTerm.SelectedItem = Localization.GetString("comboBoxItemSearchContains");

        }

        #region SearchButton
        /// <summary>
        /// Outside assembly mode a blank or whitespace-only text skips the search and passes the
        /// held pool back unchanged, which is null if no pool was set; in assembly mode the search
        /// always runs.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            SearchRequestManager searchRequestManager = new SearchRequestManager();
            searchRequestManager.SearchType = comboBoxSearchType.SelectedItem.ToString();
            searchRequestManager.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();
            searchRequestManager.SearchText = textBoxSearch.Text;

            if (!FilterAssemblys)
            {
                if (!string.IsNullOrWhiteSpace(searchRequestManager.SearchText))
                {
                    SearchManager searchManager = new SearchManager(_familyIdHash, searchRequestManager, _uiApp);

                    HashSet<ElementId> familiesIds = searchManager.Search();
                    if (familiesIds != null)
                    {
                        // A null result is replaced by an empty set in the else branch, so the
                        // callback gets null only from the blank-text path.
                        _returnCallback.DynamicInvoke(familiesIds, searchRequestManager);
                    }
                    else
                    {
                        familiesIds = new HashSet<ElementId>();
                        _returnCallback.DynamicInvoke(familiesIds, searchRequestManager);
                    }
                }
                else
                    _returnCallback.DynamicInvoke(_familyIdHash, searchRequestManager);
            }
            else
            {
                // The assembly pool is rebuilt from the active document on every click rather than
                // cached.
                SearchManager searchManager = new SearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequestManager, _uiApp);

                HashSet<ElementId> familiesIds = searchManager.Search();
                if (familiesIds != null)
                {
                    _returnCallback.DynamicInvoke(familiesIds, searchRequestManager);
                }
                else
                {
                    familiesIds = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(familiesIds, searchRequestManager);
                }
            }
        }

        /// <summary>
        /// Unlike the click handler there is no blank-text shortcut, so the search runs even for an
        /// empty SearchText, and the controls are updated only after the callback has returned.
        /// </summary>
        public void SearchBySearchRequest(SearchRequestManager searchRequest)
        {
            HashSet<ElementId> familiesIds;
            if (!FilterAssemblys)
            {
                SearchManager searchManager = new SearchManager(_familyIdHash, searchRequest, _uiApp);
                familiesIds = searchManager.Search();
                if (familiesIds != null)
                {
                    _returnCallback.DynamicInvoke(familiesIds, searchRequest);
                }
                else
                {
                    familiesIds = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(familiesIds, searchRequest);
                }
                // Copies the replayed request into the controls so the next Filter click starts
                // from the same search.
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;
            }
            else
            {
                SearchManager searchManager = new SearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp);

                familiesIds = searchManager.Search();
                if (familiesIds != null)
                {
                    _returnCallback.DynamicInvoke(familiesIds, searchRequest);
                }
                else
                {
                    familiesIds = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(familiesIds, searchRequest);
                }
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;
            }
        }
        #endregion

        /// <summary>
        /// Replaces any earlier callback; the delegate is not checked until a search invokes it.
        /// </summary>
        public void SetSearchCallback(Delegate d)
        {
            _returnCallback = d;
        }

        /// <summary>
        /// Null ids, missing elements and non-Family elements are skipped; with no pool the list is
        /// empty and _uiApp is not touched.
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

        /// <summary>
        /// Collects element types in the window category and keeps the family of each FamilySymbol
        /// that passes the checks below; the HashSet stores a family once even when several of its
        /// types pass. For example, a type whose start value is 0 and mid value 0.5 adds its
        /// family, while a type whose start parameter is missing and mid value is 0.3 passes the
        /// near-zero test but fails the both-present test and adds nothing.
        /// </summary>
        private HashSet<ElementId> GetAssembliesForReplace(ElementId categoryId)
        {
            HashSet<ElementId> assemblyFamilyTypeIds = new HashSet<ElementId>();
            IList<Element> familyTypes = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document)
                .OfCategory(BuiltInCategory.OST_Windows)
                .WhereElementIsElementType()
                .ToElements();

            foreach (Element element in familyTypes)
            {
                if (element != null && element is FamilySymbol)
                {
                    FamilySymbol f = element as FamilySymbol;
                    Family fmFamily = f.Family;
                    // The family is considered only when this parameter exists and reads as
                    // integer 0; a missing parameter skips every type of that family.
                    Parameter p = ParameterUtilsAc.GetParameter(fmFamily, (BuiltInParameter)(-1012843));
                    if (p != null && p.AsInteger() == 0)
                    {
                        Parameter fiLStart = ParameterUtilsAc.GetParameter(f, (BuiltInParameter)(-1001300));
                        Parameter fiLMid = ParameterUtilsAc.GetParameter(f, (BuiltInParameter)(-1001301));
                        // A missing parameter counts as 0.0 here, so a type lacking both is
                        // dropped by the near-zero test below.
                        double dFiLStart = fiLStart != null ? fiLStart.AsDouble() : 0.0;
                        double dFiLMid = fiLMid != null ? fiLMid.AsDouble() : 0.0;
                        // Both values within 0.0001 of zero, in the parameters' internal units,
                        // means the type is skipped.
                        if (Math.Abs(dFiLStart) < 0.0001 && Math.Abs(dFiLMid) < 0.0001)
                        {
                            continue;
                        }

                        // A type with only one of the two parameters never adds its family,
                        // whatever that value is.
                        if (fiLStart != null && fiLMid != null)
                        {
                            assemblyFamilyTypeIds.Add(fmFamily.Id);

                        }
                    }
                }
            }

            return assemblyFamilyTypeIds;
        }

    }
}
