/*
 * Collects a search type, a condition and a text from two drop-down lists and a text box, wraps
 * them in an MSearchRequestManager and hands it, with a set of element ids, to MSearchManager. The
 * ids come from SetFamilyIdHash or, when FilterAssemblys is true, from GetAssembliesForReplace,
 * which scans window types in the active document. Every search ends by invoking the callback from
 * SetSearchCallback with the ids, the request and a message flag. Hosts call SetuiApp,
 * SetDocument, both InitializeDefault methods and SetSearchCallback before a search.
 * SearchBySearchRequest also writes a stored request back into the inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using System.Drawing;

namespace EltaTo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    /// <summary>
    /// Filter panel: the user picks a property, a condition and a text, and the matching element
    /// ids are handed to a callback set by the host.
    /// </summary>
    public class MFamilySearchControl1 : UserControl
    {
        /// <summary>
        /// Backing set for SearchTypes. The combo box is bound to a list copied from it, so later
        /// changes to the set do not reach the drop-down.
        /// </summary>
        private HashSet<string> _searchTypes;
        /// <summary>
        /// Backing set for SearchCondition, copied into the condition drop-down the same way.
        /// </summary>
        private HashSet<string> _searchCondition;
        /// <summary>
        /// Stored by reference. A blank-text search hands this same instance to the callback, so
        /// the callback gets the host's own set. It stays null until SetFamilyIdHash is called.
        /// </summary>
        private HashSet<ElementId> _familyIdHash;

        /// <summary>
        /// Invoked as (ids, request, showMessage). Its parameter list must match these three
        /// arguments, or DynamicInvoke throws at run time.
        /// </summary>
        private Delegate _returnCallback;

        /// <summary>
        /// When true, searches run over window families from GetAssembliesForReplace instead of the
        /// ids set by SetFamilyIdHash.
        /// </summary>
        private bool _filterAssemblys = false;

        /// <summary>
        /// Marks search-type entries that name a type parameter. The search code may rely on this
        /// exact text.
        /// </summary>
        public static string _prefix = "Type Parameter. ";
        /// <summary>
        /// Only forwarded to GetAssembliesForReplace. It stays null until SetAssemblyCategoryId is
        /// called.
        /// </summary>
        private ElementId _assemblyCategoryId = null;

        /// <summary>
        /// FormatFamilyNameList and GetAssembliesForReplace both read ActiveUIDocument through this
        /// field, so it must be set before window mode or name listing is used.
        /// </summary>
        private UIApplication _uiApp;
        /// <summary>
        /// Only passed on to MSearchManager. Id collection uses the active document instead, so
        /// both should be the same document.
        /// </summary>
        private Document _document;

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose disposes it only if it becomes
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.ComboBox comboBoxSearchType;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.ComboBox comboBoxFilterTerm;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxFilterBy;

        /// <summary>
        /// Read at the moment each search starts, so changing it affects only the next search, not
        /// one already run.
        /// </summary>
        public bool FilterAssemblys
        {
            set { _filterAssemblys = value; }
            get { return _filterAssemblys; }
        }

        /// <summary>
        /// Assigning a new set does not rebind the drop-down. Only InitializeDefaultSearchCondition
        /// sets its DataSource.
        /// </summary>
        public HashSet<string> SearchCondition
        {
            set
            {
                _searchCondition = value;
            }
            get
            {
                return _searchCondition;
            }
        }

        /// <summary>
        /// Assigning a new set does not rebind the drop-down. Only InitializeDefaultSearchTypes
        /// sets its DataSource.
        /// </summary>
        public HashSet<string> SearchTypes
        {
            set
            {
                _searchTypes = value;
            }
            get
            {
                return _searchTypes;
            }
        }

        public MFamilySearchControl1()
        {
            InitializeComponent();

            // Localization is skipped in the designer, where the resource lookup may not be
            // available.
            if (!DesignMode)
                Localization.SetControlsText(this);

        }

        /// <summary>
        /// Entries are localized labels, so the selected text differs with the UI language. Because
        /// the set is a HashSet, two parameters with the same label collapse into one entry.
        /// </summary>
        public void InitializeDefaultSearchTypes()
        {
            // A new set is created on each call, so any set given earlier through SearchTypes is
            // discarded.
            SearchTypes = new HashSet<string>();
            SearchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyName"));
            SearchTypes.Add(Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"));
            // Each parameter entry is _prefix followed by the Revit label, so its text is the
            // prefix plus whatever label LabelUtils returns in the current language.
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_MODEL));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.DOOR_MATERIAL_FINISH));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_TYPE_MARK));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_MANUFACTURER));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_COST));

            // These four entries take their parameter from ParameterUtilsAc helpers and are
            // labelled and prefixed in the same way as the built-in ones.
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(ParameterUtilsAc.GetAssemblyDescription()));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(ParameterUtilsAc.GetAssemblyCode()));

            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.UNIFORMAT_CODE));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(BuiltInParameter.UNIFORMAT_DESCRIPTION));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(ParameterUtilsAc.GetClassificationCode()));
            SearchTypes.Add(_prefix + LabelUtils.GetLabelFor(ParameterUtilsAc.GetClassificationDescription()));




            // The list is copied at this point. Because the style is DropDownList, the user can
            // pick only from these entries.
            comboBoxSearchType.DataSource = SearchTypes.ToList();
            // The default is chosen by its localized text. It must match the string added above
            // exactly.
            comboBoxSearchType.SelectedItem = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");



        }

        /// <summary>
        /// These setters only store references. Nothing is checked or loaded until a search or
        /// FormatFamilyNameList runs.
        /// </summary>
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
        public void SetAssemblyCategoryId(ElementId categoryId)
        {
            _assemblyCategoryId = categoryId;
        }
        /// <summary>
        /// Condition names are localized. The search manager receives the displayed text as the
        /// condition.
        /// </summary>
        public void InitializeDefaultSearchCondition()
        {
            // The HashSet drops repeated strings, so if two keys localize to the same text, the
            // list shows a single entry.
            SearchCondition = new HashSet<string> {
               Localization.GetString("comboBoxItemSearchEquals"),
               Localization.GetString("comboBoxItemSearchDoesNotEqual"),
               Localization.GetString("comboBoxItemSearchContains"),
               Localization.GetString("comboBoxItemSearchDoesNotContain"),
               Localization.GetString("comboBoxItemSearchBeginsWith"),
               Localization.GetString("comboBoxItemSearchDoesNotBeginWith"),
               Localization.GetString("comboBoxItemSearchEndsWith"),
               Localization.GetString("comboBoxItemSearchDoesNotEndWith")
           };


            // Bound to a fresh list copy, as with the search types.
            comboBoxFilterTerm.DataSource = SearchCondition.ToList();
            comboBoxFilterTerm.SelectedItem = Localization.GetString("comboBoxItemSearchContains");

        }
        /// <summary>
        /// Needs SetSearchCallback to have been called first, otherwise the invoke throws. With no
        /// item selected, the ToString calls throw.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // Form container is used to hold data from the textblocks.
            var searchRequest = new MSearchRequestManager();

            // The selected item is one of the list strings, so ToString gives the displayed text
            // unchanged.
            searchRequest.SearchType = comboBoxSearchType.SelectedItem.ToString();
            searchRequest.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();
            searchRequest.SearchText = textBoxSearch.Text;

            // Declared once and filled by whichever branch runs, then passed to the callback.
            HashSet<ElementId> ids;
            if (!FilterAssemblys)
            {
                // With blank text the full family set is returned unfiltered, without running a
                // search.
                if (!string.IsNullOrWhiteSpace(searchRequest.SearchText))
                {
                    // The whole request goes to the manager, including any _prefix on the search
                    // type.
                    var searchManager = new MSearchManager(_familyIdHash, searchRequest, _uiApp, _document);
                    ids = searchManager.Search();
                    if (ids != null)
                    {
                        _returnCallback.DynamicInvoke(ids, searchRequest, true);
                    }
                    else
                    {
                        // A null search result is passed on as an empty set, so the callback never
                        // gets null from a search.
                        ids = new HashSet<ElementId>();
                        _returnCallback.DynamicInvoke(ids, searchRequest, true);
                    }
                }
                else
                {
                    // Passes the stored reference, which is null if SetFamilyIdHash was never
                    // called.
                    _returnCallback.DynamicInvoke(_familyIdHash, searchRequest, true);
                }
            }
            else
            {
                // The window family set is rebuilt on every click, so it reflects the document at
                // that moment. There is no blank-text shortcut here.
                var searchManager = new MSearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp, _document);
                ids = searchManager.Search();
                if (ids != null)
                {
                    _returnCallback.DynamicInvoke(ids, searchRequest, true);
                }
                else
                {
                    ids = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(ids, searchRequest, true);
                }
            }
        }
        /// <summary>
        /// Runs a saved request and then copies its values back into the controls. It must run
        /// after the combo boxes are filled, or the selection cannot match.
        /// </summary>
        public void SearchBySearchRequest(MSearchRequestManager searchRequest, bool showMessage = true)
        {
            // Unlike the button handler, this path searches even when the stored SearchText is
            // blank.
            if (!FilterAssemblys)
            {
                var searchManager = new MSearchManager(_familyIdHash, searchRequest, _uiApp, _document);
                var ids = searchManager.Search();
                if (ids != null)
                {
                    _returnCallback.DynamicInvoke(ids, searchRequest, true);
                }
                else
                {
                    ids = new HashSet<ElementId>();
                    // showMessage is honoured only on this null-result path. Every other call
                    // passes true.
                    _returnCallback.DynamicInvoke(ids, searchRequest, showMessage);
                }
                // The controls are updated only after the callback has run, so during the callback
                // they still show the earlier values.
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                // Setting the text does not start a search. Only the Filter button's Click handler
                // does.
                textBoxSearch.Text = searchRequest.SearchText;
            }
            else
            {
                var searchManager = new MSearchManager(GetAssembliesForReplace(_assemblyCategoryId), searchRequest, _uiApp, _document);
                var ids = searchManager.Search();
                if (ids != null)
                {
                    _returnCallback.DynamicInvoke(ids, searchRequest, true);
                }
                else
                {
                    ids = new HashSet<ElementId>();
                    _returnCallback.DynamicInvoke(ids, searchRequest, true);
                }

                // Same write-back as in the family-id branch, again after the callback.
                comboBoxSearchType.SelectedItem = searchRequest.SearchType;
                comboBoxFilterTerm.SelectedItem = searchRequest.SearchCondition;
                textBoxSearch.Text = searchRequest.SearchText;
            }
        }
        /// <summary>
        /// Replaces any earlier callback. If null is stored, the next search throws on invoke.
        /// </summary>
        public void SetSearchCallback(Delegate d)
        {
            _returnCallback = d;
        }
        /// <summary>
        /// Lists names only for ids that resolve to Family elements. Nulls and other elements are
        /// skipped. Needs SetuiApp when ids are present.
        /// </summary>
        public List<string> FormatFamilyNameList()
        {
            // Returns an empty list, not null, when no id set has been stored.
            var familyNames = new List<string>();
            if (_familyIdHash != null)
            {
                // Ids are resolved in the active document, not in _document.
                Document doc = _uiApp.ActiveUIDocument.Document;
                foreach (var familyId in _familyIdHash)
                {
                    if (familyId != null)
                    {
                        Element elm = CollectorUtils.GetElement(doc, familyId);
                        if (elm != null)
                            if (elm is Family)
                            {
                                Family family = elm as Family;
                                familyNames.Add(family.Name);
                            }
                    }
                }
            }
            return familyNames;

        }
        /// <summary>
        /// The categoryId argument is not used. The search always covers window types in the active
        /// document, and the result is a set of family ids.
        /// </summary>
        private HashSet<ElementId> GetAssembliesForReplace(ElementId categoryId)
        {
            var familyIds = new HashSet<ElementId>();
            {
                // Collects window element types only, not placed instances, so each item is
                // normally a FamilySymbol.
                var listOfSymbols = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).
            OfCategory(BuiltInCategory.OST_Windows).WhereElementIsElementType().ToElements();

                Dictionary<ElementId, Family> dict = new Dictionary<ElementId, Family>();
                foreach (Element elem in listOfSymbols)
                {
                    if (elem != null)
                        if (elem is FamilySymbol)
                        {
                            var assemblySymbol = elem as FamilySymbol;
                            var assemblyFamily = assemblySymbol.Family;
                            // This parameter is read from the family, not the type. When it is
                            // missing, every type of that family is excluded.
                            var pAF = ParameterUtilsAc.GetParameter(assemblyFamily, BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS);
                            if (pAF != null)
                            {
                                // Only families whose cut-with-voids parameter reads 0 are kept.
                                if (pAF.AsInteger() == 0)
                                {
                                    var pAFPW = ParameterUtilsAc.GetParameter(assemblyFamily, BuiltInParameter.FAMILY_WIDTH_PARAM);
                                    var pAFPH = ParameterUtilsAc.GetParameter(assemblyFamily, BuiltInParameter.FAMILY_HEIGHT_PARAM);

                                    // Width and height are read from each type, so a family is
                                    // kept if any one of its types passes.
                                    var pAssemblySymbolW = ParameterUtilsAc.GetParameter(assemblySymbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                                    var pAssemblySymbolH = ParameterUtilsAc.GetParameter(assemblySymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);

                                    // Worked case: width 0.00005 and height 0.00005 gives both
                                    // under 0.0001, so the type is skipped. Width 0 and height 1.2
                                    // passes the size test and is kept if both parameters exist.
                                    var symbolWidth = pAssemblySymbolW?.AsDouble() ?? 0;
                                    var symbolHeight = pAssemblySymbolH?.AsDouble() ?? 0;
                                    // Skips types whose width and height are both near zero (under
                                    // 0.0001). A type with only one of them non-zero still passes.
                                    if (!((Math.Abs(symbolWidth) < 0.0001) && (Math.Abs(symbolHeight) < 0.0001)))
                                    {
                                        // Both parameters must exist. A missing one counted as 0
                                        // above, but the type is still dropped here.
                                        if ((pAssemblySymbolW != null) && (pAssemblySymbolH != null))
                                        {
                                            {
                                                // When several types of one family pass, the HashSet
                                                // keeps that family's id once.
                                                familyIds.Add(assemblyFamily.Id);
                                            }
                                        }
                                    }

                                }
                            }
                        }
                }
            }
            // The set may be empty, in which case MSearchManager receives an empty set.
            return familyIds;
        }

        /// <summary>
        /// Disposes the components container only when disposing is true and the container exists,
        /// then defers to the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the four inputs in one column of a table inside the group box. Only the button's
        /// Click is wired, so pressing Enter in the text box does not search. The control's Name is
        /// set to a string that differs from the class name.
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
            // MFamilySearchControl1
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
}
