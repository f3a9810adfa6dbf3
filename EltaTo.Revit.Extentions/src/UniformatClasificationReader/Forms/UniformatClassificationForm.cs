/*
 * Shows a picker over a classification file. On first show it reads a tab-separated file of code,
 * title, level and category-id lines, builds a tree of UniformatEntry objects and a DataTable from
 * them, and hands both to the embedded bidBrowser control. The constructor supplies the Revit
 * application, folder and file name, and the Shown event then calls ReadKeyNotes. ReadKeyNotes
 * reads the file once into lines and drives the recursive ReadLines walk through the shared cursor
 * _nextLineIndex. A category combo box, filled from the categories found in the file, re-filters
 * the browser. On OK, the chosen row's code and per-level values are left in codeValue and
 * SelectedRowCodes for the caller.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.Common.Controls;

using Ac.Mui;

using EltaTo.Revit.Extentions.UniformatClasificationReader.BidBrowserController;
using EltaTo.Utilities.AppDomainUtils;
using System.Linq;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.Forms
{
    /// <summary>
    /// Holds both the loaded file data and the result of the pick; callers read codeValue and
    /// SelectedRowCodes after the form closes with DialogResult.OK.
    /// </summary>
    public class UniformatClassificationForm : Form
    {
        /// <summary>
        /// Category table of the active document at construction. Category ids from the file are
        /// cast to BuiltInCategory and looked up here. Only the parameterized constructor sets it.
        /// </summary>
        readonly Autodesk.Revit.DB.Categories _categories;
        /// <summary>
        /// Every category resolved from the file, keyed by its numeric id. Each id is added once
        /// and the dictionary is never cleared, so a repeat read keeps earlier entries.
        /// </summary>
        public Dictionary<int, Autodesk.Revit.DB.Category> OpenedFileCategories = new Dictionary<int, Autodesk.Revit.DB.Category>();
        /// <summary>
        /// Top-level entries only, those with no parent; deeper entries hang off them through
        /// Childs. ReadKeyNotes replaces this list on every call.
        /// </summary>
        private List<UniformatEntry> uniformatEntries = new List<UniformatEntry>();
        /// <summary>
        /// Raw lines with exactly four tab-separated fields. ReadKeyNotes fills it from the file
        /// once and skips the file read while it already holds lines.
        /// </summary>
        private List<string> lines = new List<string>();
        /// <summary>
        /// Cursor into lines shared by every ReadLines call. It starts at 1 because lines[0]
        /// becomes the first root entry before the walk begins.
        /// </summary>
        private int _nextLineIndex = 1;
        private string _fileName;
        /// <summary>
        /// Maps a level number to its column title. It is filled from the file only when not flat,
        /// and it sets both the level columns of _dt and the keys of SelectedRowCodes.
        /// </summary>
        public Dictionary<int, string> LevelNameDic = new Dictionary<int, string>();
        /// <summary>
        /// Table shown by bidBrowser: level or title columns, then category and code columns, with
        /// one row per kept line in file order.
        /// </summary>
        private DataTable _dt;
        string _libraryLocationPath;
        /// <summary>
        /// Name of the code column, used both to build _dt and to read the picked row. It is copied
        /// to bidBrowser only when not flat.
        /// </summary>
        public string Column_Code = GlobalParameters.Column_Code;
        /// <summary>
        /// False while ReadKeyNotes rebuilds the data, so combo selections made during loading
        /// don't refresh the browser.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// When true, one combined title column replaces the per-level columns, and no level names
        /// are collected.
        /// </summary>
        public bool isFlat { get; set; }
        /// <summary>
        /// Passed with a level number to GlobalParameters.GetLevelNameTitle to form that level's
        /// column name. The same value serves when columns are created and when rows are filled, so
        /// it must not change between the two.
        /// </summary>
        public string LevelTitleString { get; set; }
        /// <summary>
        /// Code column value of the picked row, set only when OK finds one row.
        /// </summary>
        public string codeValue;
        /// <summary>
        /// Column name to cell value for each level column plus the code column of the picked row;
        /// null unless OK picked a row.
        /// </summary>
        public Dictionary<string, string> SelectedRowCodes;

        /// <summary>
        /// Category to filter by. If the caller sets it and it matches a category in the file,
        /// filtering starts on it; otherwise it is reset to the All entry after loading.
        /// </summary>
        public string SelectedElementCategoryName;
        /// <summary>
        /// Distinct category names resolved from the file, sorted before they fill the combo box.
        /// </summary>
        public List<string> FileCategoryNames;
        /// <summary>
        /// During loading this becomes true only when SelectedElementCategoryName matches a
        /// category in the file. Any later pick in the combo box sets it true as well.
        /// </summary>
        public bool FilterDataByCategories;

        //for BIDBrowser: size and position
        static int height = 0; static int width = 0; //for BIDBrowser: size and position

        /// <summary>
        /// Required by the Shown handler before any file is loaded; it stays null after the
        /// parameterless constructor.
        /// </summary>
        private Autodesk.Revit.UI.UIApplication _uiApp;

        /// <summary>
        /// With no folder set, the Shown handler warns and closes a form built this way.
        /// </summary>
        public UniformatClassificationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs an application with an active document, since the category table is read from it
        /// at once. The file itself is not read until the form is shown.
        /// </summary>
        public UniformatClassificationForm(UIApplication uiApp, string libraryLocationPath, string fileName) : this()
        {
            _uiApp = uiApp;
            _categories = uiApp.ActiveUIDocument.Document.Settings.Categories;
            _libraryLocationPath = libraryLocationPath;
            _fileName = fileName;
        }
        private void UniformatClassificationForm_Load(object sender, EventArgs e)
        {
            // Hides the browser's change and delete items and their separators, so the browser is
            // used only for picking.
            bidBrowser.menuItemChangeValue.Visible = false;
            bidBrowser.menuItemDeleteRows.Visible = false;
            bidBrowser.toolStripSeparator1.Visible = false;
            bidBrowser.toolStripSeparator3.Visible = false;
            MyGUI.SetFormLocationByMouse(this);
            Localization.SetControlsText(this);
            // Restores the size saved when an earlier instance closed, if there is one.
            SetPosition();
        }
        private void UniformatClassificationForm_Shown(object sender, EventArgs e)
        {
            // If the folder is set and the application is present, the file is either loaded or
            // reported with its full path before the form closes. If the application is missing
            // but a folder is set, nothing is loaded and the form stays open and empty.
            if (_uiApp != null && !string.IsNullOrEmpty(_libraryLocationPath))
            {
                string readFilePath = System.IO.Path.Combine(_libraryLocationPath,_fileName);
                if (File.Exists(readFilePath))
	            {
                    ReadKeyNotes(readFilePath);
                }
                else
                {
                    MessageBox.Show(string.Format( Localization.GetString("messageFileNotFoud") , readFilePath), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                }
            }
            // This check is independent of the one above, so it also covers the parameterless
            // constructor; the warning names only the file.
            if (string.IsNullOrEmpty(_libraryLocationPath))
	        {
                MessageBox.Show(string.Format(Localization.GetString("messageFileNotFoud"), _fileName), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
            }
        }

        /// <summary>
        /// Reads the file into lines once. Then, on every call, it rebuilds the columns, the first
        /// root row and the tree through ReadLines, and configures bidBrowser. If no line has
        /// exactly four fields, nothing is built and the browser stays empty.
        /// </summary>
        private void ReadKeyNotes(string path)
        {
            // Resetting the cursor lets a repeat call walk again from the second kept line.
            _nextLineIndex = 1;
            if (lines == null || (lines != null && lines.Count == 0))
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] pieces = line.Split('\t');
                        int levelParse = 1;
                        // Fields are code, title, level and category id. A level name is
                        // registered from any line with at least three fields whose third field
                        // parses, in first-seen order, even if the line is later dropped for not
                        // having four fields.
                        if (!isFlat && pieces.Length > 2 && int.TryParse(pieces[2].Trim(), out levelParse) && !LevelNameDic.ContainsKey(levelParse))
                        {
                            LevelNameDic.Add(levelParse, GlobalParameters.GetLevelNameTitle(LevelTitleString, levelParse));
                        }
                        // Lines with any other field count are skipped without notice.
                        if (pieces.Length == 4)
                        {
                            lines.Add(line);
                        }
                    }
                }
            }
            if (lines != null && lines.Count > 0)
            {
                // Blocks the combo handler while the combo box may be filled and selected below.
                _isLoaded = false;
                // Cleared before rows are scanned; only a category match sets it again.
                FilterDataByCategories = false;
                bidBrowser.treeView.Nodes.Clear();
                uniformatEntries = new List<UniformatEntry>();
                FileCategoryNames = new List<string>();
                _dt = new DataTable();

                if (!isFlat)
	            {
                    foreach (KeyValuePair<int, string> item in LevelNameDic)
	                {
                        // One string column per level name in LevelNameDic's enumeration order;
                        // levels 1, 2 and 3 give three columns ahead of category and code.
                        _dt.Columns.Add(item.Value, System.Type.GetType("System.String"));
	                }
	            }
                else
                {
                    _dt.Columns.Add(GlobalParameters.Column_Title, typeof(System.String));
                }
                _dt.Columns.Add(GlobalParameters.Column_Category, typeof(System.String));
                _dt.Columns.Add(Column_Code, typeof(System.String));

                // The first kept line always becomes a root entry with no parent, whatever its
                // level.
                string[] pieces = lines[0].Split('\t');
                int levelParse = 1;
                // If the level field doesn't parse, TryParse leaves levelParse at 0.
                int.TryParse(pieces[2].Trim(), out levelParse);

                UniformatEntry entry = new UniformatEntry(pieces[0], pieces[1], levelParse, pieces[3], lines[0], null);
                //Tree
                uniformatEntries.Add(entry);
                //table
                DataRow dr = _dt.NewRow();
                // The fourth field is parsed as an integer id, cast to BuiltInCategory and looked
                // up in the document's categories. A failed parse or lookup leaves the category
                // cell empty, and the row is still added.
                if (!string.IsNullOrEmpty(pieces[3]))
                {
                    try
                    {
                        int catid = 0;
                        if (int.TryParse(pieces[3], out catid))
                        {
                            Autodesk.Revit.DB.Category cat = null;
                            try
                            {
                                cat = _categories[(Autodesk.Revit.DB.BuiltInCategory)catid];
                            }
                            catch 
                            {
                                cat = null;
                            }
                            if (cat != null && !OpenedFileCategories.ContainsKey(catid))
                            {
                                OpenedFileCategories.Add(catid, cat);
                            }
                            if (cat != null)
                            {
                                try
                                {
                                    // Filtering switches on only for a category whose name equals
                                    // the caller's choice, and never for the All entry.
                                    if (!string.IsNullOrEmpty(SelectedElementCategoryName) && !SelectedElementCategoryName.Equals(GlobalParameters.All_CategoryName) && !FilterDataByCategories && !string.IsNullOrEmpty(cat.Name) && SelectedElementCategoryName.Equals(cat.Name))
                                    {
                                        FilterDataByCategories = true;
                                    }
                                }
                                catch 
                                {
                                }
                                dr[GlobalParameters.Column_Category] = cat.Name;
                                
                                if (!FileCategoryNames.Contains(cat.Name))
	                            {
                                    FileCategoryNames.Add(cat.Name);
                                }
                            }

                        }
                    }
                    catch
                    {
                    }
                }
                // Code "X1" with title "Name" gives code "X1" and title cell "X1 - Name".
                dr[Column_Code] = pieces[0];

                if (isFlat)
	            {
                    dr[GlobalParameters.Column_Title] = pieces[0] + " - " + pieces[1];
                }
                else
                {
                    // The title goes into the column for this row's own level, so each row fills
                    // exactly one level column.
                    dr[GlobalParameters.GetLevelNameTitle(LevelTitleString, levelParse)] = pieces[0] + " - " + pieces[1];
                }
                _dt.Rows.Add(dr);

                // Walks the remaining lines from index 1, with the first entry as the current
                // parent.
                ReadLines(entry, 1);
                // The browser is initialized only when at least one root exists.
                if (uniformatEntries != null && uniformatEntries.Count > 0)
                {
                    if (!FilterDataByCategories)
                    {
                        // Without a match the choice falls back to All, so the browser and the
                        // combo box agree.
                        SelectedElementCategoryName = GlobalParameters.All_CategoryName;
                    }
                    bidBrowser.SelectedCategoryForFilter = SelectedElementCategoryName;
                    bidBrowser.FilterDataByCategories = FilterDataByCategories;
                    bidBrowser.UniformatReader = true;
                    bidBrowser.UniformatEntries = uniformatEntries;
                    bidBrowser.isFlat = isFlat;
                    bidBrowser.LevelTitle = LevelTitleString;
                    if (!isFlat)
	                {
                        bidBrowser.Column_Code = this.Column_Code;
                    }
                    // All browser properties are set before Init, which receives the table and a
                    // new controller.
                    bidBrowser.Init(_uiApp, _dt, new BidBrowserControler());
                }
                
                // The combo box is filled only on the first load; a reload keeps its existing
                // items and selection.
                if (comboBoxCategoryFilter.Items.Count == 0)
                {
                    if (FileCategoryNames != null && FileCategoryNames.Count > 0)
                    {
                        FileCategoryNames = FileCategoryNames.OrderBy(x => x).ToList();
                        // All always comes first, then the sorted names. Setting SelectedItem
                        // below fires SelectedIndexChanged, which does nothing while _isLoaded is
                        // false.
                        comboBoxCategoryFilter.Items.Add(GlobalParameters.All_CategoryName);
                        foreach (string item in FileCategoryNames)
                        {
                            comboBoxCategoryFilter.Items.Add(item);
                        }
                        if (FilterDataByCategories)
                        {
                            comboBoxCategoryFilter.SelectedItem = SelectedElementCategoryName;
                        }
                        else
                        {
                            comboBoxCategoryFilter.SelectedItem = GlobalParameters.All_CategoryName;
                        }
                    }
                    else
                    {
                        // With no resolvable category in the file, the box holds only All and is
                        // disabled.
                        comboBoxCategoryFilter.Enabled = false;
                        comboBoxCategoryFilter.Items.Add(GlobalParameters.All_CategoryName);
                        comboBoxCategoryFilter.SelectedItem = GlobalParameters.All_CategoryName;
                    }
                }
                // From here on, combo box changes refresh the browser.
                _isLoaded = true;
            }
        }
        /// <summary>
        /// Depth-first walk over lines, with the shared field _nextLineIndex as the cursor for the next unread
        /// line. Each recursive call advances _nextLineIndex, so on return the loop jumps index to _nextLineIndex to skip
        /// lines the deeper calls already consumed.
        /// </summary>
        private void ReadLines(UniformatEntry entry, int level)
        {
            // Example with lines A, B, C, D at levels 1, 2, 2, 1. ReadLines(A) makes B a child and
            // recurses. ReadLines(B) sees C at the same level, not 1, and returns. Back in
            // ReadLines(A), C is deeper than A and becomes A's second child. ReadLines(C) returns
            // on D, and then D becomes a new root.
            for (int index = _nextLineIndex; index < lines.Count; index++)
            {
                if (_nextLineIndex != index)
                {
                    index = _nextLineIndex;
                }
                // After a nested call has consumed the last line, _nextLineIndex equals
                // lines.Count, so the jump lands past the end; this check lets the loop finish
                // without reading.
                if (index < lines.Count)
                {
                    string[] pieces = lines[index].Split('\t');
                    int levelParse = 1;
                    int.TryParse(pieces[2].Trim(), out levelParse);
                    // Any deeper line becomes a direct child of the current entry, however many
                    // levels deeper it is; level 3 right after level 1 is still a direct child.
                    if (levelParse > entry.Level)
                    {
                        #region IsChild1
                        UniformatEntry child = new UniformatEntry(pieces[0], pieces[1], levelParse , pieces[3], lines[index], entry);
                        //table
                        DataRow dr = _dt.NewRow();
                        if (!string.IsNullOrEmpty(pieces[3]))
                        {
                            try
                            {
                                int catid = 0;
                                if (int.TryParse(pieces[3], out catid))
                                {
                                    Autodesk.Revit.DB.Category cat = null;
                                    try
                                    {
                                        cat = _categories[(Autodesk.Revit.DB.BuiltInCategory)catid];
                                    }
                                    catch
                                    {
                                        cat = null;
                                    }
                                    if (cat != null && !OpenedFileCategories.ContainsKey(catid))
                                    {
                                        OpenedFileCategories.Add(catid, cat);
                                    }
                                    if (cat != null)
                                    {
                                        try
                                        {
                                            if (!string.IsNullOrEmpty(SelectedElementCategoryName) && !SelectedElementCategoryName.Equals(GlobalParameters.All_CategoryName) && !FilterDataByCategories && !string.IsNullOrEmpty(cat.Name) && SelectedElementCategoryName.Equals(cat.Name))
                                            {
                                                FilterDataByCategories = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        dr[GlobalParameters.Column_Category] = cat.Name;

                                        if (!FileCategoryNames.Contains(cat.Name))
                                        {
                                            FileCategoryNames.Add(cat.Name);
                                        }
                                    }

                                }
                            }
                            catch
                            {
                            }
                        }
                        dr[Column_Code] = pieces[0];
                        if (isFlat)
		                {
                            dr[GlobalParameters.Column_Title] = pieces[0] + " - " + pieces[1];
                        }
                        else
                        {
                            dr[GlobalParameters.GetLevelNameTitle(LevelTitleString, levelParse)] = pieces[0] + " - " + pieces[1];
                        }
                        _dt.Rows.Add(dr);
                        entry.Childs.Add(child);
                        // The cursor advances before recursing so the child's walk starts at the
                        // next line.
                        _nextLineIndex++;
                        ReadLines(child, levelParse);
                        #endregion
                    }
                    else if (levelParse == entry.Level)
                    {
                        #region IsSameLevel
                        // A same-level line below the top returns, so the parent's loop takes it
                        // as its own child. Only level 1 starts a new root here, so each later
                        // root runs one call deeper than the one before.
                        if (levelParse != 1)
                        {
                            return;
                        }
                        // A level-1 sibling becomes a new root with no parent.
                        UniformatEntry child = new UniformatEntry(pieces[0], pieces[1], levelParse, pieces[3], lines[index], null);
                        //Tree
                        uniformatEntries.Add(child);
                        //table
                        DataRow dr = _dt.NewRow();
                        // Root rows made here store the fourth field as is in the category column,
                        // without the category lookup or the filter check.
                        dr[GlobalParameters.Column_Category] = pieces[3];

                        dr[Column_Code] = pieces[0];
                        if (isFlat)
                        {
                            dr[GlobalParameters.Column_Title] = pieces[0] + " - " + pieces[1];
                        }
                        else
                        {
                            dr[GlobalParameters.GetLevelNameTitle(LevelTitleString, levelParse)] = pieces[0] + " - " + pieces[1];
                        }
                        _dt.Rows.Add(dr);

                        _nextLineIndex++;
                        ReadLines(child, levelParse);
                        #endregion
                    }
                    else if (levelParse < entry.Level)
                    {
                        //end Level
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored until loading finishes. Any pick, the All entry included, sets the filter flag
        /// and passes the name to bidBrowser.UpdateTree.
        /// </summary>
        private void comboBoxCategoryFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(_isLoaded)
            {
                try
                {
                    // A null SelectedItem makes ToString throw, and the empty catch absorbs it.
                    if (comboBoxCategoryFilter != null && comboBoxCategoryFilter.Items != null && comboBoxCategoryFilter.Items.Count > 0 &&
                        !string.IsNullOrEmpty(comboBoxCategoryFilter.SelectedItem.ToString()))
                    {
                        SelectedElementCategoryName = comboBoxCategoryFilter.SelectedItem.ToString();
                        bidBrowser.SelectedCategoryForFilter = SelectedElementCategoryName;
                        FilterDataByCategories = true;
                        bidBrowser.FilterDataByCategories = FilterDataByCategories;
                        bidBrowser.UpdateTree();
                    }
                }
                catch
                {
                }
            }
        }
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SelectedRowCodes = null;
            DataGridViewRow dgvr = null;
            // Exactly one selected row, or exactly one selected cell, identifies the row to
            // return.
            if (bidBrowser.dataGridView.SelectedRows.Count == 1) //if select one row
            {
                dgvr = bidBrowser.dataGridView.SelectedRows[0];
            }
            else if (bidBrowser.dataGridView.SelectedCells.Count == 1) //if select one cell
            {
                dgvr = bidBrowser.dataGridView.SelectedCells[0].OwningRow;
            }
            else
            {
                // With no selection or several selected, OK on the message returns and keeps the
                // form open for another pick, while Cancel closes the form with Cancel.
                if (MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneRow"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    return;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            if (dgvr != null)
            {
                codeValue = dgvr.Cells[Column_Code].Value.ToString();
                SelectedRowCodes = new Dictionary<string, string>();
                // Keys are the level column names. A missing column or empty cell throws and is
                // skipped, so the dictionary may hold fewer level keys than LevelNameDic.
                if (LevelNameDic != null && LevelNameDic.Count > 0)
                {
                    foreach (KeyValuePair<int, string> item in LevelNameDic)
                    {
                        try
                        {
                            if (!SelectedRowCodes.ContainsKey(item.Value))
                            {
                                SelectedRowCodes.Add(item.Value, dgvr.Cells[item.Value].Value.ToString());
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                try
                {
                    // The code entry is added after the level columns; if a level column shares
                    // its name, Add throws and the catch skips it.
                    SelectedRowCodes.Add(Column_Code, dgvr.Cells[Column_Code].Value.ToString());
                }
                catch (Exception)
                {
                }
                // On a form shown with ShowDialog, setting DialogResult closes it.
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        //size and location
        private void UniformatClassificationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The static fields outlive this form, so the next instance opens at this size.
            height = this.Height;
            width = this.Width;
        }

        void SetPosition()
        {
            // Applies only after an earlier instance has closed. The first form keeps the designer
            // client size of 764 by 405.
            if (width != 0 && height != 0)
            {
                this.Height = height;
                this.Width = width;
            }
        }
        //size and location

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, then lets the base form release its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanelSuper;
        /// <summary>
        /// Browser control that also hosts the OK and Cancel panel in column 5 of its own button
        /// row.
        /// </summary>
        private Bidbrowser2Uniformat bidBrowser;
        private ComboBox comboBoxCategoryFilter;
        private TableLayoutPanel tableLayoutPanelOKCancel;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion

        /// <summary>
        /// Lays out a one-column table: the combo box in an auto-sized top row and the browser
        /// filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            this.bidBrowser = new EltaTo.Revit.Extentions.UniformatClasificationReader.BidBrowserController.Bidbrowser2Uniformat();
            this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxCategoryFilter = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.AutoSize = true;
            this.tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Controls.Add(this.comboBoxCategoryFilter, 0, 0);
            this.tableLayoutPanelSuper.Controls.Add(this.bidBrowser, 0, 1);
            this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.RowCount = 2;
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(764, 405);
            this.tableLayoutPanelSuper.TabIndex = 0;
            // 
            // bidBrowser
            // 
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Location = new System.Drawing.Point(3, 3);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(758, 399);
            this.bidBrowser.TabIndex = 0;
            this.bidBrowser.tableLayoutPanelButtons.Controls.Add(this.tableLayoutPanelOKCancel, 5, 0);
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOKCancel.ColumnCount = 2;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(585, 371);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            this.tableLayoutPanelOKCancel.Padding = new System.Windows.Forms.Padding(this.tableLayoutPanelOKCancel.Padding.Left, 0, this.tableLayoutPanelOKCancel.Padding.Right, 0);
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // comboBoxCategoryFilter
            // 
            this.comboBoxCategoryFilter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBoxCategoryFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategoryFilter.FormattingEnabled = true;
            this.comboBoxCategoryFilter.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.comboBoxCategoryFilter.Name = "comboBoxCategoryFilter";
            this.comboBoxCategoryFilter.Size = new System.Drawing.Size(200, 21);
            this.comboBoxCategoryFilter.TabIndex = 2;
            this.comboBoxCategoryFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategoryFilter_SelectedIndexChanged);
            // 
            // UniformatClassificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 405);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UniformatClassificationForm_FormClosing);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "UniformatClassificationForm";
            this.ShowIcon = false;
            this.Text = "Uniformat Classifications";
            this.Load += new System.EventHandler(this.UniformatClassificationForm_Load);
            this.Shown += new System.EventHandler(this.UniformatClassificationForm_Shown);
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
