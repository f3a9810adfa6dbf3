/*
 * A WinForms search panel collects a search type, a match condition and search text, then hands
 * the matching element ids to a callback the caller supplies. Before any search, the host must
 * call SetuiApp, SetDocument and SetFamilyIdHash (or set FilterAssemblys), SetSearchCallback and
 * both InitializeDefault methods. Searching reads the selected combo items and calls the callback
 * directly. The Filter button and the Enter key both go through StartSearch, which builds an
 * MSearchRequestManager and leaves the matching to a new MSearchManager. SearchBySearchRequest
 * replays a stored request and writes it back into the controls.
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
    public class MFamilySearchControl1 : UserControl
    {
        /// <summary>
        /// Localized labels shown in comboBoxSearchType; MSearchManager recognises only the
        /// family-name and type-name labels, and compares them as exact strings.
        /// </summary>
        private HashSet<string> _searchTypes;
        private HashSet<string> _searchCondition;
        /// <summary>
        /// Ids searched when FilterAssemblys is false, and handed back unchanged when the search
        /// text is blank.
        /// </summary>
        private HashSet<ElementId> _familyIdHash;

        /// <summary>
        /// Called through DynamicInvoke with a HashSet&lt;ElementId&gt;, an MSearchRequestManager
        /// and a bool, so the delegate must take exactly those three parameters or the call throws
        /// at run time.
        /// </summary>
        private Delegate _returnCallback;

        /// <summary>
        /// When true, searches run over the window families built by GetAssembliesForReplace
        /// instead of over _familyIdHash.
        /// </summary>
        private bool _filterAssemblys=false;
        public bool FilterAssemblys { get=>_filterAssemblys;set=>_filterAssemblys=value; }

        private System.ComponentModel.IContainer components = null;
        private Button buttonFilter;
        private ComboBox comboBoxSearchType;
        private TextBox textBoxSearch;
        private ComboBox comboBoxFilterTerm;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBoxFilterBy;

        #region Search 

        public HashSet<string> SearchCondition { get => _searchCondition; set => _searchCondition = value; }

        public HashSet<string> SearchTypes { get => _searchTypes; set => _searchTypes = value; }

        public MFamilySearchControl1()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
            }
            
        }
        /// <summary>
        /// Loads the two labels that MSearchManager.Search compares against and preselects the
        /// family-name label; this must run before any search, because StartSearch calls ToString
        /// on SelectedItem.
        /// </summary>
        public void InitializeDefaultSearchTypes()
        {
            _searchTypes = new HashSet<string>();
            _searchTypes.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyName"));
            _searchTypes.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"));
            comboBoxSearchType.DataSource =_searchTypes.ToList();            
            comboBoxSearchType.SelectedItem=Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
        }

        UIApplication _uiApp;
        Document _document;

        public void SetuiApp(UIApplication uiApp) => _uiApp = uiApp;

        public void SetDocument(Document doc) => _document = doc;

        public void SetFamilyIdHash(HashSet<ElementId> familyIdHash) => _familyIdHash = familyIdHash;

        ElementId _assemblyCategoryId;
        public void SetAssemblyCategoryId(ElementId categoryId) { _assemblyCategoryId = categoryId; }

        /// <summary>
        /// Loads the eight condition labels that CompareType tests, with Contains preselected;
        /// selecting by string works because the DataSource list holds the same localized strings.
        /// </summary>
        public void InitializeDefaultSearchCondition()
        {
            _searchCondition = new HashSet<string>();
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchEquals"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEqual"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchContains"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotContain"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotBeginWith"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchEndsWith"));
            _searchCondition.Add(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEndWith"));
            comboBoxFilterTerm.DataSource = _searchCondition.ToList();            
            comboBoxFilterTerm.SelectedItem = Ac.Mui.Localization.GetString("comboBoxItemSearchContains");

        }
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            StartSearch();
        }        
        /// <summary>
        /// Search returns null when nothing matches, and every branch here turns that into a new
        /// empty set, so the callback never receives null from a search.
        /// </summary>
        private void StartSearch()
        {
            MSearchRequestManager searchRequest = new MSearchRequestManager();
            searchRequest.SearchType = comboBoxSearchType.SelectedItem.ToString();
            searchRequest.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();            
            searchRequest.SearchText = this.textBoxSearch.Text;
            
            if (!FilterAssemblys)
            {
                // Blank or whitespace-only text skips MSearchManager and returns every id in
                // _familyIdHash, so an empty filter gives back the full list.
                if (!string.IsNullOrWhiteSpace(searchRequest.SearchText))
                {
                    MSearchManager _searchManager = new MSearchManager(_familyIdHash, searchRequest, _uiApp, _document);
                    var search = _searchManager.Search();
                    if (search != null)
                    {
                        _returnCallback.DynamicInvoke(search, searchRequest, true);
                    }
                    else
                    {
                        HashSet<ElementId> hash = new HashSet<ElementId>();
                        _returnCallback.DynamicInvoke(hash, searchRequest, true);
                    }
                }
                else
                {
                    _returnCallback.DynamicInvoke(_familyIdHash, searchRequest, true);
                }
            }
            else
            {
                // Assembly mode has no blank-text shortcut, so the text is matched as it is; with
                // Contains and empty text every name matches, because any string contains the
                // empty string.
                MSearchManager _searchManager = new MSearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp, _document);
                var search = _searchManager.Search();
                if (search != null)
                {
                    _returnCallback.DynamicInvoke(search, searchRequest, true);
                }
                else
                {
                    HashSet<ElementId> hash = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(hash, searchRequest, true);
                }
            }
            

        }
        /// <summary>
        /// Runs a stored request without reading the controls, then copies its three values into
        /// them. The showMessage flag reaches the callback only when the non-assembly search finds
        /// nothing; every other branch passes true.
        /// </summary>
        public void SearchBySearchRequest(MSearchRequestManager searchRequest, bool showMessage=true)
        {
            if (!FilterAssemblys)
            {
                MSearchManager _searchManager = new MSearchManager(_familyIdHash, searchRequest, _uiApp, _document);
                var search = _searchManager.Search();
                if (search != null)
                {
                    _returnCallback.DynamicInvoke(search, searchRequest, true);
                }
                else
                {
                    HashSet<ElementId> hash = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(hash, searchRequest, showMessage);
                }
                //Set all the parameters
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                this.textBoxSearch.Text = searchRequest.SearchText;
            }
            else
            {
                MSearchManager _searchManager = new MSearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp, _document);
                var search = _searchManager.Search();
                if (search != null)
                {
                    _returnCallback.DynamicInvoke(search, searchRequest, true);
                }
                else
                {
                    HashSet<ElementId> hash = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(hash, searchRequest, true);
                }
                //Set all the parameters
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                this.textBoxSearch.Text = searchRequest.SearchText;
            }
           
        }
        public void SetSearchCallback(Delegate d) => _returnCallback = d;
        #endregion

        #region Search2 Control


        /// <summary>
        /// Gets the names of the families in the family id set
        /// </summary>
        /// <returns>The list of family names</returns>
        public List<string> FormatFamilyNameList()
        {
            // Names are read from the active UI document rather than from _document. Null ids and
            // ids that resolve to anything other than a Family are skipped, and a null
            // _familyIdHash yields an empty list.
            var familyNames = new List<string>();

            if (_familyIdHash is not null)
            {
                Document doc = _uiApp.ActiveUIDocument.Document;

                foreach (var familyId in _familyIdHash)            
                {
                    if (familyId != null)
                    {
                        var element = CollectorUtils.GetElement(doc, familyId);

                        if (element != null && element is Family)
                        {
                            Family family = element as Family;
                            familyNames.Add(family.Name);
                        }
                    }

                }
            }
            

            return familyNames;
        }
        /// <summary>
        /// Collects families from window-category element types. A family qualifies when a
        /// family-level parameter, read by a raw built-in parameter id, exists and reads 0, and
        /// when at least one of its types has width and height parameters that are not both zero.
        /// The result is a set, so a family with several qualifying types appears once.
        /// </summary>
        private HashSet<ElementId> GetAssembliesForReplace(ElementId categoryId)
        {
            HashSet<ElementId> assemblyFamilys = new HashSet<ElementId>();

            var collector = new FilteredElementCollector(this._uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Windows).WhereElementIsElementType().ToElements();
            foreach (var item in collector)
            {
                if (item != null&&item is FamilySymbol)
                {
                    var familySymbol=item as FamilySymbol;
                    var family = familySymbol.Family;
                    var GenerateModelByNestedSubcomponentsYN = ParameterUtilsAc.GetParameter(family, (BuiltInParameter)(-1012843));
                    if (GenerateModelByNestedSubcomponentsYN != null)
                    {
                        if (GenerateModelByNestedSubcomponentsYN.AsInteger() == 0)
                        {
                            var WidthF = ParameterUtilsAc.GetParameter(familySymbol, BuiltInParameter.GENERIC_WIDTH);
                            var HighF = ParameterUtilsAc.GetParameter(familySymbol, BuiltInParameter.GENERIC_HEIGHT);
                            // A missing parameter reads as 0 here, so a type without either
                            // parameter falls into the dropped case below.
                            double typeWidth = WidthF?.AsDouble() ?? 0;
                            double typeHeight = HighF?.AsDouble() ?? 0;
                            // A type is dropped only when both sides are under 0.0001; one
                            // non-zero side is enough, e.g. width 3.0 with height 0 passes on.
                            if (Math.Abs(typeWidth) <0.0001 && Math.Abs(typeHeight)<0.0001)
                            { }
                            else
                            {
                            // Both parameters must exist: a type with height 4.0 but no width
                            // parameter passes the zero test and is still not added.
                            if (WidthF != null && HighF != null)
                            {
                                    assemblyFamilys.Add(family.Id);
                            }
                            }
                        }                       

                    }

                }
            
            }

            return assemblyFamilys;
        }

        /// <summary>
        /// Enter runs the same search as the Filter button; any exception it throws is caught and
        /// dropped here.
        /// </summary>
        private void textBoxSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == (char)Keys.Enter)
                {
                    StartSearch();
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one column of four auto-sized rows inside a docked group box: search type,
        /// condition, text, then the right-anchored Filter button. Both combos are DropDownList, so
        /// only the loaded labels can be chosen. The group caption is localized, with a fallback
        /// text.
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
            this.textBoxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxSearch_KeyPress);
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
            this.groupBoxFilterBy.Text = Ac.Mui.Localization.GetString("groupBoxFilterBy", "Filter by :");
            // 
            // MFamilySearchControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBoxFilterBy);
            this.Name = "MFamilySearchControl1";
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
    /// Carries one search. Its type and condition strings must equal the localized labels that
    /// MSearchManager compares against, or the search finds nothing.
    /// </summary>
    public class MSearchRequestManager()
    {
        public string SearchText { get; set; }
        public string SearchType { get; set; }
        public string SearchCondition { get; set; }

        public string SearchTextAnd { get; set; }
        public string SearchTypeAnd { get; set; }
        public string SearchConditionAnd { get; set; }
    }
    /// <summary>
    /// Settable file name held in a static field, so a value set here is seen by every later reader
    /// in the process.
    /// </summary>
    public static class XMLFamilySearchContolFileName
    {
        private static string _xmlFileName = "FamilySearchContolSettings.xml";
        public static string XmlFileName { get => _xmlFileName; set => _xmlFileName = value; }
    }
    public static class XMLFamilyAssemblySearchContolFileName
    {
        private static string _xmlFileName = "FamilySearchAssemblyContolSettings.xml";
        public static string XmlFileName { get => _xmlFileName; set => _xmlFileName = value; }
    }
}
