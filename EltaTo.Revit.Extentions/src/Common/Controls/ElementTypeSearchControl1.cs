/*
 * Provides a WinForms filter panel for a Revit add-in: the user picks what to match (family name
 * or type name), a comparison and a text, and pressing Filter searches a supplied set of element
 * ids and passes the result to a delegate the host registers. The host must call SetuiApp,
 * SetFamilyIdHash, SetSearchCallback and both Initialize methods first, because the click handler
 * reads all of that state. SearchManagerElementType matches names of element types, while assembly
 * mode builds a set of window families and hands it to SearchManager. A null search result is
 * replaced by an empty set before it reaches the callback.
 */
using Ac.Mui;
using SearchRequestManager = EltaTo.Revit.Extentions.Forms.MSearchRequestManager;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.Linq;

using EltaTo.ElementUtils;
using System.Globalization;


namespace EltaTo.Revit.Extentions.Common.Controls
{
    public class ElementTypeSearchControl1 : UserControl
    {
        /// <summary>
        /// Backing list for the search-type combo; its strings must equal the localized strings
        /// SearchManagerElementType.Search compares against, or no branch matches.
        /// </summary>
        private HashSet<string> _searchTypes;
        /// <summary>
        /// Backing list for the comparison combo; each entry must equal one of the localized
        /// strings that CompareType tests, otherwise the comparison never sets a match.
        /// </summary>
        private HashSet<string> _searchCondition;
        /// <summary>
        /// Ids searched in the non-assembly mode; the setter stores the caller's set itself. A
        /// blank search text returns it unfiltered to the callback.
        /// </summary>
        private HashSet<ElementId> _familyIdHash;
        /// <summary>
        /// Invoked with two arguments, the found id set and the request, so the registered delegate
        /// must take exactly those, in that order, or DynamicInvoke throws.
        /// </summary>
        private Delegate _returnCallback;

        /// <summary>
        /// Selects the search path in both buttonSearch_Click and SearchBySearchRequest: false
        /// searches _familyIdHash, true searches window families from GetAssembliesForReplace.
        /// </summary>
        private bool _filterAssemblys;

        public bool FilterAssemblys
        {
            get
            {
                return _filterAssemblys;
            }
            set
            {
                _filterAssemblys = value;
            }
        }

        private ElementId _assemblyCategoryId;
        private UIApplication _uiApp;

        private IContainer components;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.ComboBox comboBoxSearchType;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.ComboBox comboBoxFilterTerm;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxFilterBy;

        public HashSet<string> SearchCondition
        {
            get
            {
                return _searchCondition;
            }
            set
            {
                _searchCondition = value;
            }
        }

        public HashSet<string> SearchTypes
        {
            get
            {
                return _searchTypes;
            }
            set
            {
                _searchTypes = value;
            }
        }


        /// <summary>
        /// Layout is built first so that Localization.SetControlsText has the child controls to
        /// relabel; in designer mode the texts are left as set in InitializeComponent.
        /// </summary>
        public ElementTypeSearchControl1()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }


        /// <summary>
        /// Fills the search-type combo. The same localized key is used for the default selection,
        /// so the selected item is found in the list it was just bound to.
        /// </summary>
        public void InitializeDefaultSearchTypes()
        {
            _searchTypes = new HashSet<string>();
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyName"));
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"));

            // The combo binds to a list copy; later changes to _searchTypes do not reach the
            // control.
            comboBoxSearchType.DataSource = _searchTypes.ToList<string>();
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

        public void InitializeDefaultSearchCondition()
        {
            // Eight localized comparisons. Because they go into a HashSet, two keys that localize
            // to the same text would appear only once in the combo.
            _searchCondition = new HashSet<string>() {
                Localization.GetString("comboBoxItemSearchEquals"),
                Localization.GetString("comboBoxItemSearchDoesNotEqual"),
                Localization.GetString("comboBoxItemSearchContains"),
                Localization.GetString("comboBoxItemSearchDoesNotContain"),
                Localization.GetString("comboBoxItemSearchBeginsWith"),
                Localization.GetString("comboBoxItemSearchDoesNotBeginWith"),
                Localization.GetString("comboBoxItemSearchEndsWith"),
                Localization.GetString("comboBoxItemSearchDoesNotEndWith")
            };

            comboBoxFilterTerm.DataSource = _searchCondition.ToList<string>();
            // Contains is the default comparison, matching case-insensitively in CompareType.
            comboBoxFilterTerm.SelectedItem = Localization.GetString("comboBoxItemSearchContains");
        }
        /// <summary>
        /// Handles the Filter button. SelectedItem.ToString() throws if a combo has no selection,
        /// so the Initialize methods must have run, and _returnCallback must be set or the invoke
        /// throws.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {



            SearchRequestManager searchRequest = new SearchRequestManager();
            searchRequest.SearchType = comboBoxSearchType.SelectedItem.ToString();
            searchRequest.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();
            searchRequest.SearchText = textBoxSearch.Text;


            HashSet<ElementId> foundFamilies;

            // Non-assembly mode: blank or whitespace-only text skips searching and returns the
            // whole _familyIdHash.
            if (!FilterAssemblys)
            {

                if (!String.IsNullOrWhiteSpace(searchRequest.SearchText))
                {

                    // The constructor reads the active document from _uiApp, so SetuiApp must have
                    // been called.
                    SearchManagerElementType sm = new SearchManagerElementType(_familyIdHash, searchRequest, _uiApp);

                    foundFamilies = sm.Search();

                    // Search returns null when nothing matched; an empty set is delivered instead
                    // so the callback always gets a set in this branch.
                    if (foundFamilies != null)
                    {
                        _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                    }
                    else
                    {
                        foundFamilies = new HashSet<ElementId>();
                        _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                    }
                }
                else
                {
                    _returnCallback.DynamicInvoke(_familyIdHash, searchRequest);
                }
            }
            else
            {



                // Assembly mode searches regardless of whether the text is blank, over families
                // chosen by GetAssembliesForReplace.
                SearchManager sm = new SearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp);

                foundFamilies = sm.Search();

                if (foundFamilies != null)
                {
                    _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                }
                else
                {
                    foundFamilies = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                }

            }
        }

        /// <summary>
        /// Replays a stored request without reading the UI, then writes the request back into the
        /// three controls so a later Filter click repeats it. Unlike the button path, the
        /// non-assembly branch here uses SearchManager and does not short-circuit on blank text.
        /// </summary>
        public void SearchBySearchRequest(SearchRequestManager searchRequest)
        {
            HashSet<ElementId> foundFamilies;
            if (!FilterAssemblys)
            {
                SearchManager sm = new SearchManager(_familyIdHash, searchRequest, _uiApp);
                foundFamilies = sm.Search();
                if (foundFamilies != null)
                {
                    _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                }
                else
                {
                    foundFamilies = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                }
                // Controls are updated after the callback runs, so the callback sees the request
                // object, not the control values.
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;
            }
            else
            {

                SearchManager sm = new SearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp);

                foundFamilies = sm.Search();

                if (foundFamilies != null)
                {
                    _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                }
                else
                {
                    foundFamilies = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(foundFamilies, searchRequest);
                }

                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;

            }
        }

        //This is to be called from elsewhere to set the delegate of the function to call after performing search.
        public void SetSearchCallback(Delegate d)
        {
            _returnCallback = d;
        }

        /// <summary>
        /// Resolves each id in _familyIdHash and keeps the names of those that are Family elements,
        /// skipping null ids and other element kinds. A null set gives an empty list; otherwise
        /// _uiApp must be set.
        /// </summary>
        public List<string> FormatFamilyNameList()
        {
            List<string> famNames = new List<string>();
            if (_familyIdHash != null)
            {
                Document doc = _uiApp.ActiveUIDocument.Document;

                foreach (ElementId id in _familyIdHash)
                {
                    if (id != null)
                    {
                        Element elem = CollectorUtils.GetElement(doc, id);
                        if (elem != null && elem is Family)
                        {
                            Family fam = elem as Family;
                            famNames.Add(fam.Name);
                        }
                    }
                }
            }

            return famNames;
        }

        /// <summary>
        /// Collects window element types from the active document and returns the ids of their
        /// families when the family is not adaptive and the type has both width and height
        /// parameters that are not both near zero.
        /// </summary>
        private HashSet<ElementId> GetAssembliesForReplace(ElementId categoryId)
        {
            HashSet<ElementId> assemblies = new HashSet<ElementId>();

            IList<Element> windowTypes = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document)
              .OfCategory(BuiltInCategory.OST_Windows)
              .WhereElementIsElementType()
              .ToElements();

            // Families reached through several types are added once because the result is a
            // HashSet.
            Dictionary<ElementId, Family> usedFamilies = new Dictionary<ElementId, Family>();

            foreach (Element elem in windowTypes)
            {
                if (elem != null && elem is FamilySymbol)
                {
                    FamilySymbol fs = elem as FamilySymbol;
                    Family fam = fs.Family;
                    Parameter paramIsAdaptive = ParameterUtilsAc.GetParameter(fam, BuiltInParameter.FAMILY_CONTENT_IS_ADAPTIVE);

                    // A missing adaptive parameter excludes the family; only a value of 0 passes.
                    if (paramIsAdaptive != null && paramIsAdaptive.AsInteger() == 0)
                    {
                        Parameter paramOverallWidth = ParameterUtilsAc.GetParameter(fam, BuiltInParameter.FAMILY_WIDTH_PARAM);
                        Parameter paramOverallHeight = ParameterUtilsAc.GetParameter(fam, BuiltInParameter.FAMILY_HEIGHT_PARAM);

                        Parameter paramWidth1 = ParameterUtilsAc.GetParameter(fs, BuiltInParameter.FAMILY_WIDTH_PARAM);
                        Parameter paramHeight1 = ParameterUtilsAc.GetParameter(fs, BuiltInParameter.FAMILY_HEIGHT_PARAM);

                        // A missing parameter reads as 0 here, but the later null check still
                        // excludes the type.
                        double width1 = paramWidth1 != null ? paramWidth1.AsDouble() : 0;
                        double height1 = paramHeight1 != null ? paramHeight1.AsDouble() : 0;

                        // Excluded only when both values are under 0.0001: width 3.0 with height 0
                        // passes, width 0 with height 0.00005 does not.
                        if (!(Math.Abs(width1) < 0.0001 && Math.Abs(height1) < 0.0001))
                        {
                            if (paramWidth1 != null && paramHeight1 != null)
                            {
                                assemblies.Add(fam.Id);
                            }
                        }
                    }
                }
            }
            return assemblies;
        }

        /// <summary>
        /// Disposes the designer component container, then lets the base dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a one-column, four-row table inside the group box: search-type combo, comparison
        /// combo, text box, then the Filter button wired to buttonSearch_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxSearchType = new System.Windows.Forms.ComboBox();
            this.comboBoxFilterTerm = new System.Windows.Forms.ComboBox();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxFilterBy = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxFilterBy.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxSearchType
            // 
            this.comboBoxSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSearchType.FormattingEnabled = true;
            this.comboBoxSearchType.Location = new System.Drawing.Point(3, 3);
            this.comboBoxSearchType.Name = "comboBoxSearchType";
            this.comboBoxSearchType.Size = new System.Drawing.Size(200, 21);
            this.comboBoxSearchType.TabIndex = 19;
            // 
            // comboBoxFilterTerm
            // 
            this.comboBoxFilterTerm.DropDownHeight = 170;
            this.comboBoxFilterTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilterTerm.FormattingEnabled = true;
            this.comboBoxFilterTerm.IntegralHeight = false;
            this.comboBoxFilterTerm.Location = new System.Drawing.Point(3, 30);
            this.comboBoxFilterTerm.Name = "comboBoxFilterTerm";
            this.comboBoxFilterTerm.Size = new System.Drawing.Size(200, 21);
            this.comboBoxFilterTerm.TabIndex = 20;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Location = new System.Drawing.Point(3, 57);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(200, 20);
            this.textBoxSearch.TabIndex = 21;
            // 
            // buttonFilter
            // 
            this.buttonFilter.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonFilter.AutoSize = true;
            this.buttonFilter.Location = new System.Drawing.Point(128, 83);
            this.buttonFilter.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(75, 23);
            this.buttonFilter.TabIndex = 25;
            this.buttonFilter.Text = "Filter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.buttonFilter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxFilterTerm, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSearch, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSearchType, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(206, 109);
            this.tableLayoutPanel1.TabIndex = 26;
            // 
            // groupBoxFilterBy
            // 
            this.groupBoxFilterBy.AutoSize = true;
            this.groupBoxFilterBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxFilterBy.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxFilterBy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFilterBy.Location = new System.Drawing.Point(0, 0);
            this.groupBoxFilterBy.Name = "groupBoxFilterBy";
            this.groupBoxFilterBy.Size = new System.Drawing.Size(212, 128);
            this.groupBoxFilterBy.TabIndex = 27;
            this.groupBoxFilterBy.TabStop = false;
            this.groupBoxFilterBy.Text = Localization.GetString("groupBoxFilterBy", "Filter by :");
            // 
            // ElementTypeSearchControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBoxFilterBy);
            this.Name = "FamilySearchControl1";
            this.Size = new System.Drawing.Size(212, 128);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxFilterBy.ResumeLayout(false);
            this.groupBoxFilterBy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Filters a set of element-type ids by family name or type name using the comparison chosen in
    /// a SearchRequestManager.
    /// </summary>
    public class SearchManagerElementType
    {
        UIApplication _uiApp;

        private HashSet<ElementId> Families { get; set; }
        private SearchRequestManager SearchSettings { get; set; }

        /// <summary>
        /// Only one of these sets is filled per Search call, because the search type selects a
        /// single branch.
        /// </summary>
        private HashSet<ElementId> FoundFamilies { get; set; }
        private HashSet<ElementId> FoundTypes { get; set; }


        /// <summary>
        /// Captured from the active document when constructed; ids are resolved against it, not a
        /// later active document.
        /// </summary>
        Document doc;


        public SearchManagerElementType(HashSet<ElementId> families,
                    SearchRequestManager searchSettings, UIApplication uiApp)
        {
            FoundFamilies = new HashSet<ElementId>();
            FoundTypes = new HashSet<ElementId>();

            Families = families;
            SearchSettings = searchSettings;
            _uiApp = uiApp;

            doc = _uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Each id resolves to an element; non-ElementType elements and null ids are skipped.
        /// Family-name mode still adds the type's own id: types "A" and "B" of family "Single" with
        /// text "sin" and Contains both match. Families must not be null, or Count throws.
        /// </summary>
        public HashSet<ElementId> Search()
        {
            int count = Families.Count;

            string strSearchFamilyName = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
            string strSearchTypeName = Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName");

            foreach (ElementId FamID in Families)
            {
                if (FamID != null)
                {
                    if (SearchSettings.SearchType == strSearchFamilyName)
                    {
                        Element elem = CollectorUtils.GetElement(doc, FamID);
                        if (elem != null && elem is ElementType)
                        {

                            ElementType type = elem as ElementType;

                            if (CompareType(SearchSettings.SearchText, type.FamilyName, false, 
                                SearchSettings.SearchCondition))
                            {
                                FoundFamilies.Add(FamID);

                            }
                        }
                    }
                    else if (SearchSettings.SearchType == strSearchTypeName)
                    {                    
                        Element elem = CollectorUtils.GetElement(doc, FamID);

                        if (elem != null && elem is ElementType)
                        {

                            ElementType type = elem as ElementType;

                            if (CompareType(SearchSettings.SearchText, type.Name, false, 
                                SearchSettings.SearchCondition))
                            {
                                FoundTypes.Add(type.Id);
                            }
                        }
                    }
                }
            }

            // Returns null when no id matched or the search type equals neither localized string.
            if(FoundFamilies.Count > 0) { return FoundFamilies; }
            if(FoundTypes.Count > 0) { return FoundTypes; }
             
            return null;
        }

        /// <summary>
        /// Search always passes isDouble as false, so only the string comparisons below decide the
        /// result. Conditions are tested by comparing against the localized combo strings.
        /// </summary>
        private bool CompareType(string searchS, string fromS, bool isDouble, string condition)
        {
            bool found = false;
            double dFound = 0;
            bool isFound = false;
            double dFrom = 0;

            if (isDouble)
            {
                if (searchS.Contains('.'))
                {
                    searchS.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else if (searchS.Contains(','))
                {
                    searchS.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }

                if (fromS.Contains('.'))
                {
                    fromS.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else
                {
                    fromS.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }

            }



            if (isDouble)
            {
                if (double.TryParse(searchS, out dFound))
                {
                    isFound = true;
                }
                if (double.TryParse(fromS, out dFrom))
                {
                    if (isFound)
                    {
                        isFound = true;
                    }
                }
            }

            // Equals and DoesNotEqual are case-sensitive: "Window" versus "window" is not equal.
            if (condition == Localization.GetString("comboBoxItemSearchEquals"))
            {
                if (!isDouble)
                {
                    if (fromS == searchS)
                    {
                        found = true;
                    }
                }
                else
                {
                    if (Math.Abs(dFrom - dFound) <= 0.001)
                    {
                        found = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEqual"))
            {
                if (!isDouble)
                {
                    if (fromS != searchS)
                    {
                        found = true;
                    }
                }
                else
                {
                    if (dFrom != dFound)
                    {
                        found = true;
                    }
                }

            }
            // The other four conditions lowercase both sides first: "Window-Fixed" contains
            // "FIXED" and begins with "win".
            if (condition == Localization.GetString("comboBoxItemSearchContains"))
            {
                if (!isDouble)
                {
                    if (fromS.ToLower().Contains(searchS.ToLower()))
                    {
                        found = true;
                    }
                }
            }
            // The negated conditions return true for every name lacking the text, so an
            // empty-looking match set means all names contained it.
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotContain"))
            {
                if (!isDouble)
                {
                    if (!fromS.ToLower().Contains(searchS.ToLower()))
                    {
                        found = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchBeginsWith"))
            {
                if (!isDouble)
                {
                    if (fromS.ToLower().StartsWith(searchS.ToLower()))
                    {
                        found = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotBeginWith"))
            {
                if (!isDouble)
                {
                    if (!fromS.ToLower().StartsWith(searchS.ToLower()))
                    {
                        found = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchEndsWith"))
            {
                if (!isDouble)
                {
                    if (fromS.ToLower().EndsWith(searchS.ToLower()))
                    {
                        found = true;
                    }
                }
            }
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEndWith"))
            {
                if (!isDouble)
                {
                    if (!fromS.ToLower().EndsWith(searchS.ToLower()))
                    {
                        found = true;
                    }
                }
            }

            // False when the condition string matches none of the eight localized comparisons.
            return found;
        }
    }

}
