/*
 * A WinForms user control that builds a search request from two drop-down lists and a text box,
 * then hands the matching ElementIds to a caller-supplied delegate. The host wires it up first:
 * SetuiApp, SetDocument, SetFamilyIdHash, SetSearchCallback and the two InitializeDefault methods
 * must run before the Filter button or SearchBySearchRequest is used, because both read the combo
 * selections, the id set and the callback. When FilterAssemblys is false, the stored ids are
 * filtered by MElementTypeSearchManager. When it is true, window family ids from the active
 * document are collected and passed to MSearchManager instead. On either path a null search result
 * becomes an empty set before the callback runs.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using EltaTo.ElementUtils;
using System.Collections.Generic;
using Ac.Mui;
using System.Linq;

namespace EltaTo.Revit.Extentions.Forms
{
    public class MElementTypeSearchControl1 : UserControl
    {
        /// <summary>
        /// Builds the child controls, then localizes their texts unless DesignMode reports true;
        /// the drop-down items come later from the InitializeDefault methods.
        /// </summary>
        public MElementTypeSearchControl1()
        {
            InitializeComponent();

            if (DesignMode == false)
                Localization.SetControlsText(this);
        }

        /// <summary>
        /// Search-type texts shown in comboBoxSearchType; these are the same localized strings
        /// MElementTypeSearchManager compares against, so a key changed here must change there too.
        /// </summary>
        HashSet<string> _searchTypes;

        public void InitializeDefaultSearchTypes()
        {
            // Rebuilds the set on each call; ToList is needed because ComboBox.DataSource takes an
            // IList, which HashSet does not implement.
            _searchTypes = new HashSet<string>();
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyName"));
            _searchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"));
            comboBoxSearchType.DataSource = _searchTypes.ToList();
            // Selecting by value works because the item text came from the same localization key,
            // so family-name search is the default.
            comboBoxSearchType.SelectedItem = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
        }

        /// <summary>
        /// Replacing the set through this setter does not rebind comboBoxSearchType; only
        /// InitializeDefaultSearchTypes pushes items into the list.
        /// </summary>
        public HashSet<string> SearchTypes
        {
            get { return _searchTypes; }
            set { _searchTypes = value; }
        }

        /// <summary>
        /// Condition texts shown in comboBoxFilterTerm; CompareType recognizes a condition only
        /// when its text equals one of these localized strings.
        /// </summary>
        HashSet<string> _searchCondition;

        /// <summary>
        /// Ids searched when FilterAssemblys is false, and passed back unchanged when the search
        /// text is blank.
        /// </summary>
        private HashSet<ElementId> _familyIdHash;

        /// <summary>
        /// Invoked through DynamicInvoke with three arguments (found ids, the request, a bool
        /// flag), so the delegate's parameters must accept those types in that order or the call
        /// throws.
        /// </summary>
        private Delegate _returnCallback;

        /// <summary>
        /// Chooses the search path: false filters _familyIdHash by type names, true searches window
        /// family ids gathered from the active document.
        /// </summary>
        private bool _filterAssemblys = false;

        public bool FilterAssemblys
        {
            get => _filterAssemblys;
            set => _filterAssemblys = value;
        }

        public void SetuiApp(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public void SetDocument(Document doc)
        {
            _document = doc;
        }

        public void SetFamilyIdHash(HashSet<ElementId> familyIdHash)
        {
            _familyIdHash = familyIdHash;
        }

        private ElementId _assemblyCategoryId;

        public void SetAssemblyCategoryId(ElementId categoryId)
        {
            _assemblyCategoryId = categoryId;
        }

        /// <summary>
        /// search condition
        /// </summary>
        public HashSet<string> SearchCondition
        {
            get { return _searchCondition; }
            set { _searchCondition = value; }
        }

        public void InitializeDefaultSearchCondition()
        {
            // Eight conditions; as a HashSet it keeps only one copy if two keys localize to the
            // same text.
            _searchCondition = new HashSet<string>
            {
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
            // Contains is the default condition, selected by its localized text after the data
            // source is bound.
            comboBoxFilterTerm.SelectedItem = Localization.GetString("comboBoxItemSearchContains");
        }

        /// <summary>
        /// _uiApp supplies the active document for FormatFamilyNameList and
        /// GetAssembliesForReplace, while the search managers read _document; the two are set
        /// separately by the host.
        /// </summary>
        UIApplication _uiApp;
        Autodesk.Revit.DB.Document _document;
        /// <summary>
        /// Handler for the Filter button. Both combo boxes must already hold a selection, since
        /// their SelectedItem is read with ToString. The callback always receives true as its flag
        /// here.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            MSearchRequestManager SearchRequest = new MSearchRequestManager();
            SearchRequest.SearchType = comboBoxSearchType.SelectedItem.ToString();
            SearchRequest.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();
            SearchRequest.SearchText = textBoxSearch.Text;
            HashSet<ElementId> FoundFamilies = null;

            if (FilterAssemblys == false)
            {
                // Blank or whitespace-only text skips filtering and returns the full id set, so
                // clearing the box and pressing Filter shows everything again.
                if (string.IsNullOrWhiteSpace(SearchRequest.SearchText) == false)
                {
                    MElementTypeSearchManager manager = new MElementTypeSearchManager(_familyIdHash, SearchRequest, _uiApp, _document);
                    FoundFamilies = manager.Search();
                    // The manager returns null when nothing matches; an empty set is sent instead,
                    // so the callback gets a set rather than null from a search.
                    if (FoundFamilies != null)
                    {
                        _returnCallback.DynamicInvoke(FoundFamilies, SearchRequest, true);
                        return;
                    }
                    else
                    {
                        FoundFamilies = new HashSet<ElementId>();
                        _returnCallback.DynamicInvoke(FoundFamilies, SearchRequest, true);
                        return;
                    }
                }
                else
                {
                    _returnCallback.DynamicInvoke(_familyIdHash, SearchRequest, true);
                    return;
                }
            }
            else
            {
                // This path searches even when the text is blank, unlike the branch above.
                var families = GetAssembliesForReplace(_assemblyCategoryId);
                MSearchManager manager = new MSearchManager(families, SearchRequest, _uiApp, _document);
                FoundFamilies = manager.Search();
                if (FoundFamilies != null)
                {
                    _returnCallback.DynamicInvoke(FoundFamilies, SearchRequest, true);
                    return;
                }
                else
                {
                    FoundFamilies = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(FoundFamilies, SearchRequest, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs a prepared request without the button, then shows its type, condition and text in
        /// the controls so that pressing Filter again repeats it. Unlike the click handler, it
        /// searches even when the text is blank.
        /// </summary>
        public void SearchBySearchRequest(MSearchRequestManager searchRequest, bool showMessage = true)
        {
            HashSet<ElementId> FoundFamilies = null;

            if (FilterAssemblys == false)
            {
                MElementTypeSearchManager manager = new MElementTypeSearchManager(_familyIdHash, searchRequest, _uiApp, _document);
                FoundFamilies = manager.Search();
                if (FoundFamilies != null)
                {
                    _returnCallback.DynamicInvoke(FoundFamilies, searchRequest, true);
                }
                else
                {
                    FoundFamilies = new HashSet<ElementId>();
                    // showMessage reaches the callback only in this no-match case; a hit, and any
                    // result on the assembly path, pass true.
                    _returnCallback.DynamicInvoke(FoundFamilies, searchRequest, showMessage);
                }
                // Assigning SelectedItem selects the entry with the same text, so the request's
                // type and condition should be the localized strings the lists were filled with.
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;
            }
            else
            {
                var families = GetAssembliesForReplace(_assemblyCategoryId);
                MSearchManager manager = new MSearchManager(families, searchRequest, _uiApp, _document);
                FoundFamilies = manager.Search();
                if (FoundFamilies != null)
                {
                    _returnCallback.DynamicInvoke(FoundFamilies, searchRequest, true);
                }
                else
                {
                    FoundFamilies = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(FoundFamilies, searchRequest, true);
                }
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;
            }
        }

        /// <summary>
        /// Must be called before any search; the delegate is stored untyped, and its parameters are
        /// only checked against the arguments when it is invoked.
        /// </summary>
        public void SetSearchCallback(Delegate d)
        {
            _returnCallback = d;
        }


        /// <summary>
        /// Resolves each stored id in the active document and collects the names of those that are
        /// Family elements. Null ids, unresolved ids and any other element kind, such as family
        /// types, are skipped, and an unset id set gives an empty list.
        /// </summary>
        public List<string> FormatFamilyNameList()
        {
            List<string> names = new List<string>();
            if (_familyIdHash != null)
            {
                var doc = _uiApp.ActiveUIDocument.Document;
                foreach (ElementId familyId in _familyIdHash)
                {
                    if (familyId != null)
                    {
                        var e = CollectorUtils.GetElement(doc, familyId);
                        if (e != null)
                        {
                            if (e is Family)
                            {
                                var f = e as Family;
                                names.Add(f.Name);
                            }
                        }
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Collects family ids for the assembly path. It scans element types of the window category
        /// in the active document and keeps FamilySymbols whose family has FAMILY_SHARED equal to
        /// 0. Each qualifying family's id appears once, even when several of its types match.
        /// </summary>
        private HashSet<ElementId> GetAssembliesForReplace(ElementId categoryId)
        {
            HashSet<ElementId> Families = new HashSet<ElementId>();

            var fec = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);

            IList<Element> elementTypeList = fec
                .OfCategory(BuiltInCategory.OST_Windows)
                .WhereElementIsElementType()
                .ToElements();

            foreach (Element e in elementTypeList)
            {
                if (e != null)
                {
                    if (e is FamilySymbol)
                    {
                        var fs = e as FamilySymbol;
                        var family = fs.Family;
                        var fp = ParameterUtilsAc.GetParameter(family, BuiltInParameter.FAMILY_SHARED);
                        if (fp != null && fp.AsInteger() == 0)
                        {
                            var width = ParameterUtilsAc.GetParameter(fs, BuiltInParameter.FAMILY_WIDTH_PARAM);
                            var height = ParameterUtilsAc.GetParameter(fs, BuiltInParameter.FAMILY_HEIGHT_PARAM);

                            // A missing width or height parameter counts as 0 here.
                            var widthValue = width != null ? width.AsDouble() : 0;
                            var heightValue = height != null ? height.AsDouble() : 0;

                            // Passes when at least one dimension has a magnitude of 0.0001 or
                            // more; for example, width 0 with height 3.0 passes, and both 0 fails.
                            // The next check then also requires both parameters to exist.
                            if (!(Math.Abs(widthValue) < 0.0001) || !(Math.Abs(heightValue) < 0.0001))
                            {
                                if (width != null && height != null)
                                {
                                    Families.Add(family.Id);
                                }
                            }
                        }
                    }
                }
            }
            return Families;
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components that need disposal, hence
            // the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a single-column table inside a docked group box: search type, condition and
        /// text, with the Filter button in row 3. The button's Click is wired to
        /// buttonSearch_Click.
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
            // MElementTypeSearchControl1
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

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.ComboBox comboBoxSearchType;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.ComboBox comboBoxFilterTerm;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxFilterBy;
    }
}
