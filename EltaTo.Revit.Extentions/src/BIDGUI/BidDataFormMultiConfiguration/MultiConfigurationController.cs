/*
 * Manages named saved configurations for a bid data view. It builds a combo box with Save As,
 * Save, Rename and Delete buttons into the host control's main table layout, and can add a formula
 * recalculation checkbox and extra schedule controls. Each saved configuration is a pair of XML
 * files, "sp_<name>.xml" (selected parameters) and "sg_<name>.xml" (grouping), under
 * "<configuration folder>/<category>". Picking one copies that pair over the host's working files
 * and asks the host to reload; saving copies the working files back. InitController must run first
 * because it supplies _bidData and the working file names. IsLoaded keeps selection changes made
 * by code from reopening a configuration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Revit.Extentions.Common.Forms;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;

public class MultiConfigurationController
{
    /// <summary>
    /// Stands in for the category name when the bid data holds more than one category, so all
    /// multi-category configurations share one subfolder.
    /// </summary>
    public string _multiCategoryName = "_MultiCategoryConfig";
    /// <summary>
    /// Set at the end of RefreshControls. Cleared around selection changes made by code so the
    /// combo handler does nothing then. While false, GetActiveConfigurationName and
    /// GetActiveConfigurationUID return "".
    /// </summary>
    public bool IsLoaded;
    /// <summary>
    /// Optional. When set, its sort/filter state is saved, renamed and deleted together with each
    /// configuration, and its FromSelection flag suppresses SetSortFilter and
    /// GetRowsFilterForCurrentConfiguration.
    /// </summary>
    public SortFilterController SortFilterController;
    /// <summary>
    /// Working selected-parameters file name, taken from the host controller and resolved through
    /// ApplicationData.GetFileName. Saved configurations are copied from and onto this file.
    /// </summary>
    protected string _selectedParametersFileName;

    /// <summary>
    /// Working grouping file. It is deserialized into _elementFilterSelected, and its stored
    /// configuration name decides which combo item is shown as selected.
    /// </summary>
    protected string _groupingFileName;
    /// <summary>
    /// Last deserialized contents of the working grouping file. It is reloaded after Save As and
    /// Rename so SetSavedConfigurationItem can match the new name.
    /// </summary>
    public ElementFilterSelected _elementFilterSelected;

    protected UcBidData _bidData;

    private FormShowData formShowData;
    /// <summary>
    /// Outer one-row panel built by RefreshControls: the configuration panel in column 0, then the
    /// optional checkbox and schedule controls.
    /// </summary>
    public TableLayoutPanel _tableLayoutPanelTopControls;

    /// <summary>
    /// Root folder, relative to ApplicationData, holding one subfolder per category. The
    /// constructor overwrites this default.
    /// </summary>
    protected string _multiConfigurationFolder = "MC";
    protected string panelTableLayoutControlName = "tlpPanel";
    public TableLayoutPanel _tableLayoutPanelConfigurationControls;
    public ComboBox _comboBoxSavedConfiguration;
    protected Button _buttonSaveAs;
    protected Button _buttonSave;

    protected Button _buttonRename;

    protected Button _buttonDelete;
    /// <summary>
    /// When false, RefreshControls creates no recalculation checkbox. InitController sets it from
    /// its argument.
    /// </summary>
    public bool InitFormulaRecalculateCheckBox = true;
    public CheckBox _checkBoxUpdateParametersByFormulas;

    /// <summary>
    /// Relative folder of the listed category's saved files. Only GetSavedConfigurations sets it.
    /// CopyConfigurationFiles(string), SetConfigurationUID and GetActiveConfigurationUID read it,
    /// so they depend on a list having been built first.
    /// </summary>
    protected string _folder;
    /// <summary>
    /// Category name, or _multiCategoryName, or null when there are no categories. Sort/filter
    /// calls are skipped while it is null or empty.
    /// </summary>
    protected string singleCategory;
    /// <summary>
    /// Optional callback that places extra controls into the top panel. It receives the panel, the
    /// column index to use and row 0.
    /// </summary>
    public Action<TableLayoutPanel, int, int> _addSheduleControls;

    /// <summary>
    /// Replaces the default "MC" root for all saved-configuration paths.
    /// </summary>
    public MultiConfigurationController(string ConfigurationFolder)
    {
        _multiConfigurationFolder = ConfigurationFolder;
    }

    public string SelectedParametersFileName
    {
        get => _selectedParametersFileName;
        set => _selectedParametersFileName = value;
    }

    public EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers.FormulasController _formulasController;

    /// <summary>
    /// Stores the host control. Nothing else happens when the host has no FormContentController.
    /// With full, it builds the controls. Otherwise it only refills the list and the button states
    /// of controls that an earlier RefreshControls call created. configDefaultName, when non-empty,
    /// replaces the caption of the first list row.
    /// </summary>
    public virtual void InitController(UcBidData ucBidData, bool full = true,
        bool initFormulaRecalculateCheckBox = true, string configDefaultName = "")
    {
        _bidData = ucBidData;
        var bidDataController = ucBidData.FormContentController;
        if (bidDataController != null)
        {
            InitFormulaRecalculateCheckBox = initFormulaRecalculateCheckBox;
            // A fresh FormulasController is made on each call. A non-null controller is what
            // enables the checkbox and the copying of formula files.
            _formulasController = new EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers.FormulasController();

            _groupingFileName = bidDataController.groupingFileName;
            _selectedParametersFileName = bidDataController.selectedParametersFileName;
            // "as" yields null if the file holds another type.
            _elementFilterSelected =
                ApplicationData.DeserializeXml(typeof(ElementFilterSelected), _groupingFileName) as
                    ElementFilterSelected;


            // Example: categories ["Walls"] give "Walls", ["Walls","Doors"] give
            // _multiCategoryName, and an empty list leaves singleCategory unchanged.
            var sheetNames = _bidData.BidDataHolder.GetBidDataCategoryNames();
            if (sheetNames.Count == 1)
                singleCategory = sheetNames[0];
            else if (sheetNames.Count > 1) singleCategory = _multiCategoryName;

            if (full)
            {
                RefreshControls(configDefaultName);
                // Routes row-filter changes from the host's filter control into the sort/filter
                // controller.
                if (SortFilterController != null)
                    _bidData.FilterAndSortControl.SetRowFilterEvent +=
                        SortFilterController.SetRowFilter;
            }
            else
            {
                SetSavedConfiguration();
                SetConfigurationControls();
            }
        }
    }


    public virtual void RefreshControls(string defaultConfigName = "")
    {
        try
        {
            // Does nothing when the host has no control with this name. Each call creates new
            // controls and adds the top panel at cell (0,0) of the main panel. Any exception is
            // swallowed, which leaves IsLoaded unchanged.
            if (GuiControlUtils.GetControlByName(_bidData, "tableLayoutPanelMainControl") is TableLayoutPanel
                tableLayoutPanelMain)
            {
                _tableLayoutPanelTopControls = new TableLayoutPanel();


                _tableLayoutPanelConfigurationControls = new TableLayoutPanel();
                _tableLayoutPanelConfigurationControls.Name = panelTableLayoutControlName;

                // Layout is suspended while the children are added and resumed once the panel is
                // complete.
                _tableLayoutPanelTopControls.SuspendLayout();
                _tableLayoutPanelConfigurationControls.SuspendLayout();
                _comboBoxSavedConfiguration = new ComboBox();
                _comboBoxSavedConfiguration.Dock = DockStyle.Fill;
                _comboBoxSavedConfiguration.FormattingEnabled = true;
                _comboBoxSavedConfiguration.Location = new System.Drawing.Point(0, 0);
                _comboBoxSavedConfiguration.Name = "comboBoxSavedConfiguration";
                _comboBoxSavedConfiguration.Size = new System.Drawing.Size(300, 23);
                _comboBoxSavedConfiguration.Margin = new Padding(0, 3, 3, 3);
                _comboBoxSavedConfiguration.TabIndex = 0;
                _comboBoxSavedConfiguration.Anchor = AnchorStyles.Left;
                // DropDownList allows only listed entries, so Text always equals some row's
                // display name. DeleteClick relies on this when it uses Text as the configuration
                // name.
                _comboBoxSavedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
                _comboBoxSavedConfiguration.SelectedIndexChanged +=
                    new EventHandler(comboBoxSavedConfiguration_SelectedIndexChanged);


                _buttonSaveAs = new Button();
                _buttonSaveAs.Anchor = AnchorStyles.Left;
                _buttonSaveAs.Location = new System.Drawing.Point(0, 0);
                _buttonSaveAs.Name = "_buttonSaveAs";
                _buttonSaveAs.Size = new System.Drawing.Size(64, 23);
                _buttonSaveAs.MinimumSize = new System.Drawing.Size(64, 23);
                _buttonSaveAs.TabIndex = 0;
                _buttonSaveAs.Text = Ac.Mui.Localization.GetString("globalCaptionSaveAs");
                _buttonSaveAs.UseVisualStyleBackColor = true;
                _buttonSaveAs.AutoSize = true;
                _buttonSaveAs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                _buttonSaveAs.Click += new EventHandler(buttonSaveAs_Click);

                _buttonSave = new Button();
                _buttonSave.Anchor = AnchorStyles.Left;
                _buttonSave.Location = new System.Drawing.Point(0, 0);
                _buttonSave.Name = "_buttonSave";
                _buttonSave.Size = new System.Drawing.Size(64, 23);
                _buttonSave.MinimumSize = new System.Drawing.Size(64, 23);
                _buttonSave.TabIndex = 0;
                _buttonSave.Text = Ac.Mui.Localization.GetString("globalCaptionSave");
                _buttonSave.UseVisualStyleBackColor = true;
                _buttonSave.AutoSize = true;
                _buttonSave.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                _buttonSave.Click += new EventHandler(buttonSave_Click);

                _buttonRename = new Button();
                _buttonRename.Anchor = AnchorStyles.Left;
                _buttonRename.Location = new System.Drawing.Point(0, 0);
                _buttonRename.Name = "_buttonRename";
                _buttonRename.Size = new System.Drawing.Size(64, 23);
                _buttonRename.MinimumSize = new System.Drawing.Size(64, 23);
                _buttonRename.TabIndex = 0;
                _buttonRename.Text = Ac.Mui.Localization.GetString("globalCaptionRename");
                _buttonRename.UseVisualStyleBackColor = true;
                _buttonRename.AutoSize = true;
                _buttonRename.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                _buttonRename.Click += new EventHandler(buttonRename_Click);


                _buttonDelete = new Button();
                _buttonDelete.Anchor = AnchorStyles.Left;
                _buttonDelete.Location = new System.Drawing.Point(0, 0);
                _buttonDelete.Name = "_buttonDelete";
                _buttonDelete.Size = new System.Drawing.Size(64, 23);
                _buttonDelete.MinimumSize = new System.Drawing.Size(64, 23);
                _buttonDelete.TabIndex = 0;
                _buttonDelete.Text = Ac.Mui.Localization.GetString("globalCaptionDelete");
                _buttonDelete.UseVisualStyleBackColor = true;
                _buttonDelete.AutoSize = true;
                _buttonDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                _buttonDelete.Click += new EventHandler(buttonDelete_Click);


                _tableLayoutPanelConfigurationControls.AutoSize = true;
                _tableLayoutPanelConfigurationControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                // Five auto-sized columns hold, in order, the combo box, Save As, Save, Rename and
                // Delete.
                _tableLayoutPanelConfigurationControls.ColumnCount = 5;
                _tableLayoutPanelConfigurationControls.ColumnStyles.Add(
                    new ColumnStyle());
                _tableLayoutPanelConfigurationControls.ColumnStyles.Add(
                    new ColumnStyle());
                _tableLayoutPanelConfigurationControls.ColumnStyles.Add(
                    new ColumnStyle());
                _tableLayoutPanelConfigurationControls.ColumnStyles.Add(
                    new ColumnStyle());
                _tableLayoutPanelConfigurationControls.ColumnStyles.Add(
                    new ColumnStyle());
                _tableLayoutPanelConfigurationControls.Margin = new Padding(0, 0, 0, 0);
                _tableLayoutPanelConfigurationControls.Padding = new Padding(0, 0, 0, 0);
                _tableLayoutPanelConfigurationControls.Controls.Add(_comboBoxSavedConfiguration, 0, 0);
                _tableLayoutPanelConfigurationControls.Controls.Add(_buttonSaveAs, 1, 0);
                _tableLayoutPanelConfigurationControls.Controls.Add(_buttonSave, 2, 0);
                _tableLayoutPanelConfigurationControls.Controls.Add(_buttonRename, 3, 0);
                _tableLayoutPanelConfigurationControls.Controls.Add(_buttonDelete, 4, 0);




                _tableLayoutPanelTopControls.Location = new System.Drawing.Point(0, 0);
                _tableLayoutPanelTopControls.Name = "tableLayoutPanelTopControls";
                _tableLayoutPanelTopControls.RowCount = 1;
                _tableLayoutPanelTopControls.RowStyles.Add(new RowStyle());

                _tableLayoutPanelTopControls.Size = new System.Drawing.Size(608, 29);
                _tableLayoutPanelTopControls.TabIndex = 0;
                _tableLayoutPanelTopControls.AutoSize = true;
                _tableLayoutPanelTopControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                _tableLayoutPanelTopControls.Dock = DockStyle.Fill;



                // Column 0 holds the configuration panel and column 1 takes the remaining width.
                // Later columns are added only for the optional controls.
                _tableLayoutPanelTopControls.ColumnCount = 2;
                _tableLayoutPanelTopControls.ColumnStyles.Add(
                    new ColumnStyle());
                _tableLayoutPanelTopControls.ColumnStyles.Add(
                    new ColumnStyle(SizeType.Percent, 100F));


                // The checkbox goes into the last column, index 2 once the count is 3.
                if (InitFormulaRecalculateCheckBox == true && _formulasController != null)
                {
                    _tableLayoutPanelTopControls.ColumnCount = 3;
                    _tableLayoutPanelTopControls.ColumnStyles.Add(
                        new ColumnStyle());

                    _checkBoxUpdateParametersByFormulas = new CheckBox();
                    _checkBoxUpdateParametersByFormulas.Anchor = AnchorStyles.Left;
                    _checkBoxUpdateParametersByFormulas.AutoSize = true;
                    _checkBoxUpdateParametersByFormulas.Location = new System.Drawing.Point(12, 279);
                    _checkBoxUpdateParametersByFormulas.Name = "checkBoxUpdateParametersByFormulas";
                    _checkBoxUpdateParametersByFormulas.Size = new System.Drawing.Size(134, 17);
                    _checkBoxUpdateParametersByFormulas.TabIndex = 13;
                    _checkBoxUpdateParametersByFormulas.Text = Ac.Mui.Localization.GetString("checkBoxUpdateParametersByFormulas");
                    _checkBoxUpdateParametersByFormulas.UseVisualStyleBackColor = true;

                    _checkBoxUpdateParametersByFormulas.CheckedChanged +=
                        new EventHandler(_checkBoxUpdateParametersByFormulas_CheckedChanged);

                    _tableLayoutPanelTopControls.Controls.Add(_checkBoxUpdateParametersByFormulas,
                        _tableLayoutPanelTopControls.ColumnCount - 1, 0);
                }

                if (_addSheduleControls != null)
                {
                    // The count depends only on whether a formulas controller exists, not on
                    // whether the checkbox was created. Example: with a controller the count is 4
                    // and the callback gets column 3; without one it is 3 and the callback gets
                    // column 2.
                    _tableLayoutPanelTopControls.ColumnCount = _formulasController != null ? 4 : 3;
                    _tableLayoutPanelTopControls.ColumnStyles.Add(
                        new ColumnStyle());
                    _addSheduleControls.Invoke(_tableLayoutPanelTopControls,
                        _tableLayoutPanelTopControls.ColumnCount - 1, 0);
                }

                _tableLayoutPanelTopControls.Controls.Add(_tableLayoutPanelConfigurationControls, 0, 0);
                tableLayoutPanelMain.Controls.Add(_tableLayoutPanelTopControls, 0, 0);




                // ResumeLayout(false) skips an immediate pass; PerformLayout then lays out once
                // with all children present.
                _tableLayoutPanelConfigurationControls.ResumeLayout(false);
                _tableLayoutPanelConfigurationControls.PerformLayout();
                _tableLayoutPanelTopControls.ResumeLayout(false);
                _tableLayoutPanelTopControls.PerformLayout();

                // A non-empty default name replaces the placeholder caption in the first row of
                // the list.
                if (defaultConfigName != "")
                    SetSavedConfiguration(null, null, defaultConfigName);
                else
                    SetSavedConfiguration();
                SetConfigurationControls();


                // Set only after the list and button states are in place, so selection events
                // raised while filling the list open nothing.
                IsLoaded = true;
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Copies the checkbox state into the formulas' automaticRecalculateOnLoad flag, then saves the
    /// formulas, which also copies them into the selected saved configuration. A change of Checked
    /// made by code raises this too.
    /// </summary>
    private void _checkBoxUpdateParametersByFormulas_CheckedChanged(object sender, EventArgs e)
    {
        if (_formulasController != null)
            if (_formulasController.AvailableFormulasForParameters != null)
            {
                _formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad =
                    _checkBoxUpdateParametersByFormulas.Checked;
                SaveFormulasByCurrentSelectedParametersFile();
            }
    }

    /// <summary>
    /// Fills a combo box with the saved configurations for the given category, or for the host's
    /// current categories when category is null. With an explicit comboBox only that box is filled.
    /// With null, the controller's own box is filled and then reselected from
    /// _elementFilterSelected.
    /// </summary>
    public void SetSavedConfiguration(ComboBox comboBox = null, Autodesk.Revit.DB.Category category = null,
        string configDefaultName = "")
    {
        try
        {
            var comboBoxSavedConfiguration2use = _comboBoxSavedConfiguration;
            if (comboBox != null)
                comboBoxSavedConfiguration2use = comboBox;

            // The binding is cleared first because Items cannot be modified while a DataSource is
            // set.
            comboBoxSavedConfiguration2use.DataSource = null;
            comboBoxSavedConfiguration2use.Items.Clear();


            var dataTable = GetSavedConfigurations("sp_", category, configDefaultName);

            if (dataTable != null)
            {
                // Binding goes through DefaultView; AddRow and DeleteClick later edit this view
                // and its table directly.
                comboBoxSavedConfiguration2use.DataSource =
                    dataTable.DefaultView;
                comboBoxSavedConfiguration2use.DisplayMember = "Files";
                comboBoxSavedConfiguration2use.ValueMember = "Value";
            }


            if (comboBox == null) SetSavedConfigurationItem();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Selects the first row whose display text equals the configuration name stored in the working
    /// grouping file. If no row matches, the selection is left alone. With lockEvent, IsLoaded is
    /// cleared during the change and always ends true, whatever it was before.
    /// </summary>
    private void SetSavedConfigurationItem(bool lockEvent = false)
    {
        if (lockEvent == true) IsLoaded = false;
        for (var i = 0; i < _comboBoxSavedConfiguration.Items.Count; i++)
            if ((_comboBoxSavedConfiguration.Items[i] as DataRowView)[_comboBoxSavedConfiguration.DisplayMember]
                    .ToString() == _elementFilterSelected.ConfigurationName)
            {
                _comboBoxSavedConfiguration.SelectedIndex = i;
                break;
            }

        if (lockEvent == true) IsLoaded = true;
    }

    /// <summary>
    /// Builds the list table: a placeholder row, then the host's default configurations, then one
    /// row per file in the category folder whose name starts with filePrefix. Returns null when no
    /// category can be found or on any exception.
    /// </summary>
    public DataTable GetSavedConfigurations(string filePrefix,
        Autodesk.Revit.DB.Category category = null, string configDefaultName = "")
    {
        try
        {
            string categoryName = null;
            List<string> sheetNames = null;
            if (category != null)
            {
                categoryName = category.Name;
            }
            else
            {
                sheetNames = _bidData.BidDataHolder.GetBidDataCategoryNames();
                if (sheetNames.Count == 1)
                    categoryName = sheetNames[0];
                else if (sheetNames.Count > 1) categoryName = _multiCategoryName;
            }

            // This happens when no category was passed and the holder reports no categories.
            if (categoryName == null) return null;

            // Side effect: _folder is updated even when a category is passed for another combo
            // box. Later copies and UID lookups then use that category.
            _folder = System.IO.Path.Combine(_multiConfigurationFolder, categoryName);

            var folder = ApplicationData.GetFileName(_folder);

            string[] files = null;
            try
            {
                // A missing or unreadable folder just leaves files null; the table is still built.
                if (!string.IsNullOrWhiteSpace(folder))
                    if (System.IO.Directory.Exists(folder))
                        files = System.IO.Directory.GetFiles(folder);
            }
            catch
            {
            }

            var dataTable = new DataTable();
            dataTable.Columns.Add("FullPath");
            dataTable.Columns.Add("Files");
            dataTable.Columns.Add("Value");
            dataTable.Columns.Add("IsDefault", typeof(bool));

            var captionSelectConfig = Ac.Mui.Localization.GetString("globalCaptionPleaseSelectGroupOfParameters");
            if (configDefaultName != "") captionSelectConfig = configDefaultName;
            // The placeholder row's Value is DBNull. The button logic and Delete, Rename and Save
            // treat that as "no saved configuration", and selecting index 0 resets the host's row
            // filter.
            dataTable.Rows.Add(null,
                captionSelectConfig, null);
            if (_bidData != null)
            {
                var bidDataController = _bidData.FormContentController;
                if (bidDataController != null)
                    if (bidDataController.DefaultConfiguration != null)
                        bidDataController.DefaultConfiguration.AddDefaultConfigurations(ref dataTable);
            }


            // Null is returned only when there are no files and the table has no rows at all.
            if (files == null || files.Length == 0)
                if (dataTable.Rows.Count < 1)
                    return null;

            if (files != null)
                foreach (var file in files)
                    try
                    {
                        var fileName = System.IO.Path.GetFileName(file);
                        // Substring throws for names shorter than the prefix, and the inner catch
                        // skips that file. Example: "sp_Walls A.xml" becomes display and value
                        // "Walls A"; "sg_Walls A.xml" fails the prefix test and is skipped.
                        if (fileName.Substring(0, filePrefix.Length) == filePrefix)
                        {
                            var displayName =
                                System.IO.Path.GetFileNameWithoutExtension(fileName).Substring(filePrefix.Length);
                            // FullPath holds the absolute path, and IsDefault stays DBNull for
                            // file rows.
                            dataTable.Rows.Add(new object[] {file, displayName, displayName});
                        }
                    }
                    catch
                    {
                    }

            GC.Collect();
            return dataTable;
        }
        catch (Exception e)
        {
        }

        return null;
    }

    /// <summary>
    /// Enables the configuration panel when there is exactly one category; this method never
    /// disables it. For a row whose Value is DBNull, Delete, Rename and Save are disabled and only
    /// Save As remains. With no selection the buttons are left as they are.
    /// </summary>
    public void SetConfigurationControls()
    {
        try
        {
            if (_bidData.BidDataHolder.GetBidDataCategoryNames().Count == 1)
                _tableLayoutPanelConfigurationControls.Enabled = true;


            if (_comboBoxSavedConfiguration.SelectedItem is DataRowView selectedItem)
                if (selectedItem["Value"] is DBNull)
                {
                    _buttonDelete.Enabled = false;
                    _buttonRename.Enabled = false;
                    _buttonSave.Enabled = false;
                }
                else
                {
                    _buttonDelete.Enabled = true;
                    _buttonRename.Enabled = true;
                    _buttonSave.Enabled = true;
                }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Runs the same Save As flow as the Save As button.
    /// </summary>
    private void miSave_Click(object sender, EventArgs e)
    {
        SaveFileAs();
    }


    /// <summary>
    /// Asks for a name, prefilled with the current selection's value. For a valid name not yet
    /// saved, it stamps the working grouping file with that name and a new GUID and copies both
    /// working files into the sp_/sg_ pair. It then copies formulas and sort/filter state and
    /// appends and selects a new list row. A cancelled dialog leaves the name null, and that is
    /// what IsFileNameValid receives.
    /// </summary>
    public virtual void SaveFileAs()
    {
        string configurationName = null;

        var form = new EltaTo.Revit.Extentions.Common.Controls.FormGetValue(_buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
        SetSelectedValue(ref form);

        if (form.ShowDialog() == DialogResult.OK)
            configurationName = form.ReturnValue;


        if (EltaTo.Revit.Extentions.Utilities.FileNameUtils.IsFileNameValid(configurationName))
        {
            string fileNameDsp;
            string fileNameDsg;
            GetFiles(configurationName, out fileNameDsp, out fileNameDsg);

            // Only the parameters file is checked for a name clash; an existing name shows a
            // warning and nothing is written.
            if (System.IO.File.Exists(fileNameDsp))
            {
                
                EltaTo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageConfiguration001",new []{configurationName}), MessageBoxIcon.Warning);
                return;
            }

            var selectedParametersFileName =
                ApplicationData.GetFileName(_selectedParametersFileName);
            var groupingFileName = ApplicationData.GetFileName(_groupingFileName);

            // The name and UID are written before the copy, so the saved sg_ file carries them.
            // SetSavedConfigurationItem later finds the new row by this name.
            ElementFilterSelected.SetConfigurationName(groupingFileName,
                configurationName);

            ElementFilterSelected.SetConfigurationUID(groupingFileName,
                Guid.NewGuid().ToString());

            InputOutputUtilities.CopyFile(selectedParametersFileName, fileNameDsp);
            InputOutputUtilities.CopyFile(groupingFileName, fileNameDsg);
            
            if (_formulasController != null)
                _formulasController.CopyFormulasToApropriateConfigurationBySelectedParametersFile(
                    selectedParametersFileName, fileNameDsp);
            
            SerializeSortFilterController(configurationName);
            if (SortFilterController != null) SortFilterController.FromSelection = false;


            // IsLoaded is cleared so adding and selecting the row does not copy the just-saved
            // files back over the working ones.
            IsLoaded = false;

            AddRow(fileNameDsp, configurationName);
            // The working grouping file is read again to pick up the new name for matching.
            _elementFilterSelected =
                ApplicationData.DeserializeXml(typeof(ElementFilterSelected), _groupingFileName) as
                    ElementFilterSelected;
            SetSavedConfigurationItem();
            SetConfigurationControls();
            IsLoaded = true;
        }
    }

    /// <summary>
    /// Prefills the dialog with the selected Value. The placeholder's DBNull gives "", so no
    /// default is set for it.
    /// </summary>
    protected void SetSelectedValue(ref EltaTo.Revit.Extentions.Common.Controls.FormGetValue form)
    {
        var selectedValue = GetSelectedValue();
        if (!string.IsNullOrEmpty(selectedValue))
            form.SetDefaultValueString(
                selectedValue);
    }

    /// <summary>
    /// Returns null when nothing is selected; the resulting NullReferenceException is caught.
    /// </summary>
    protected string GetSelectedValue()
    {
        try
        {
            return _comboBoxSavedConfiguration.SelectedValue.ToString();
        }
        catch (Exception e)
        {
        }

        return null;
    }

    /// <summary>
    /// Appends to the table behind the combo's DataView. Any failure is swallowed, for example when
    /// DataSource is not a DataView.
    /// </summary>
    private void AddRow(string FullPath, string name)
    {
        try
        {
            var dataTable = (_comboBoxSavedConfiguration.DataSource as DataView).Table;
            var dataRow = dataTable.NewRow();
            dataRow["FullPath"] = FullPath;
            dataRow["Files"] = name;
            dataRow["Value"] = name;
            dataTable.Rows.Add(dataRow);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Computes the absolute paths of a configuration's file pair without checking that they exist.
    /// The folder is derived again here instead of read from _folder. Both outputs stay null when
    /// no category is found. Example: name "Base", single category "Walls" and root "MC" give
    /// "MC/Walls/sp_Base.xml" and "MC/Walls/sg_Base.xml", each resolved through
    /// ApplicationData.GetFileName.
    /// </summary>
    protected void GetFiles(string configurationName, out string dspFFN, out string dsgFFN)
    {
        dspFFN = null;
        dsgFFN = null;
        try
        {
            var sheetNames = _bidData.BidDataHolder.GetBidDataCategoryNames();
            string categoryName = null;
            if (sheetNames.Count == 1)
                categoryName = sheetNames[0];
            else if (sheetNames.Count > 1) categoryName = _multiCategoryName;

            if (categoryName == null) return;

            var folder = System.IO.Path.Combine(_multiConfigurationFolder, categoryName);

            var fileName = System.IO.Path.Combine(folder, "sp_" + configurationName + ".xml");
            var fileGrouping = System.IO.Path.Combine(folder, "sg_" + configurationName + ".xml");

            dspFFN = ApplicationData.GetFileName(fileName);
            dsgFFN = ApplicationData.GetFileName(fileGrouping);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Ignored until IsLoaded is set. SelectedValue is the whole DataRowView while ValueMember is
    /// not yet applied during binding, and that case returns early.
    /// </summary>
    public virtual void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (IsLoaded && _comboBoxSavedConfiguration.SelectedValue != null)
            {
                if (_comboBoxSavedConfiguration.SelectedValue is DataRowView) return;

                // A non-empty Value names a saved file pair. An empty Value (DBNull gives "") is
                // opened from FullPath only when the row is flagged IsDefault. The placeholder
                // does neither.
                if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                {
                    OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                    UpdateBIDDataBySelectedConfiguration();
                }
                else
                {
                    if (_comboBoxSavedConfiguration.SelectedItem is DataRowView row)
                        if (EltaTo.Revit.Extentions.Utilities.DataSetUtilities.GetValueBool(row.Row, "IsDefault"))
                        {
                            OpenConfigurationDefault(row["FullPath"].ToString());
                            UpdateBIDDataBySelectedConfiguration();
                        }
                }

                // Index 0 is the placeholder, so picking it clears the host's internal row filter.
                if (_comboBoxSavedConfiguration.SelectedIndex == 0 && _bidData != null)
                {
                    _bidData.ResetInternalRowFilter();
                }

                SetConfigurationControls();
            }
        }
        catch (Exception exception)
        {
        }
    }

    /// <summary>
    /// Makes the host reload its data from the working parameters and grouping files that were just
    /// replaced.
    /// </summary>
    public void UpdateBIDDataBySelectedConfiguration()
    {
        if (_bidData != null) _bidData.RefreshBIDDataByReloadingSelectedParametersAndGrouping();
    }

    /// <summary>
    /// Copies the saved pair into place, marks the sort/filter state as not from a selection, and
    /// then calls the CloseDataRefresh hook.
    /// </summary>
    protected void OpenConfiguration1(string configurationName)
    {
        CopyConfigurationFiles(configurationName);

        if (SortFilterController != null) SortFilterController.FromSelection = false;

        CloseDataRefresh();
    }

    /// <summary>
    /// Uses _folder from the last GetSavedConfigurations call. Copies the saved pair over the
    /// working files. When a formulas controller exists, it copies the formula files too and
    /// reloads them, which also syncs the checkbox.
    /// </summary>
    public void CopyConfigurationFiles(string configurationName)
    {
        var dspfromfile = "sp_" + configurationName + ".xml";
        var fileDsp = ApplicationData.GetFileName(System.IO.Path.Combine(_folder, dspfromfile));
        var dsgfromfile = "sg_" + configurationName + ".xml";
        var fileDsg = ApplicationData.GetFileName(System.IO.Path.Combine(_folder, dsgfromfile));

        var selectedParametersCurrentFileName = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.CreateNew);
        var groupingCurrentFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.CreateNew);

        InputOutputUtilities.CopyFile(fileDsp, selectedParametersCurrentFileName);
        InputOutputUtilities.CopyFile(fileDsg, groupingCurrentFileName);

        if (_formulasController != null)
        {
            _formulasController.CopyFormulasFilesBySelectedParametersFile(
                fileDsp,
                selectedParametersCurrentFileName);

            OpenFormulasByCurrentSelectedParametersFile();
        }
    }

    /// <summary>
    /// Overload that ignores _folder and the host's file names. Its working files are
    /// "sp_&lt;category&gt;.xml" and "grouping_sp_&lt;category&gt;.xml". Example: category "Walls",
    /// name "Base" copies MC/Walls/sp_Base.xml to sp_Walls.xml and sg_Base.xml to
    /// grouping_sp_Walls.xml. Formulas are copied but not reloaded.
    /// </summary>
    public void CopyConfigurationFiles(string categoryName, string configurationName)
    {
        var folder = System.IO.Path.Combine(_multiConfigurationFolder, categoryName);

        var dspfromfile = System.IO.Path.Combine(folder,
            "sp_" + configurationName + ".xml");
        var fileDsp = ApplicationData.GetFileName(dspfromfile);
        var dsgfromfile = System.IO.Path.Combine(folder,
            "sg_" + configurationName + ".xml");
        var fileDsg = ApplicationData.GetFileName(dsgfromfile);

        var selectedParametersCurrentFileName = ApplicationData.GetFileName("sp_" + categoryName + ".xml", ApplicationData.FileExistsAction.CreateNew);
        var groupingCurrentFileName = ApplicationData.GetFileName("grouping_" + "sp_" + categoryName + ".xml", ApplicationData.FileExistsAction.CreateNew);

        InputOutputUtilities.CopyFile(fileDsp, selectedParametersCurrentFileName);
        InputOutputUtilities.CopyFile(fileDsg, groupingCurrentFileName);

        if (_formulasController != null)
            _formulasController.CopyFormulasFilesBySelectedParametersFile(
                fileDsp,
                selectedParametersCurrentFileName);
    }

    /// <summary>
    /// A default configuration's grouping file must lie next to its parameters file with a
    /// "grouping_" prefix. Example: ".../sp_Walls.xml" pairs with ".../grouping_sp_Walls.xml". No
    /// formula files are copied here.
    /// </summary>
    protected void OpenConfigurationDefault(string fileName)
    {
        var fileDsp = fileName;

        var directory = System.IO.Path.GetDirectoryName(fileName);
        var prefix = "grouping_";
        var fileNameOnly = System.IO.Path.GetFileName(fileName);
        var dsgFileName = prefix + fileNameOnly;
        var fileDsg = System.IO.Path.Combine(directory, dsgFileName);

        
        var selectedParametersCurrentFileName = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.CreateNew);
        var groupingCurrentFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.CreateNew);

        InputOutputUtilities.CopyFile(fileDsp, selectedParametersCurrentFileName);
        InputOutputUtilities.CopyFile(fileDsg, groupingCurrentFileName);
        CloseDataRefresh();
    }

    /// <summary>
    /// Exceptions from the dialog or the file copies are swallowed.
    /// </summary>
    private void buttonSaveAs_Click(object sender, EventArgs e)
    {
        try
        {
            SaveFileAs();
        }
        catch (Exception exception)
        {
        }
    }

    private void buttonDelete_Click(object sender, EventArgs e)
    {
        DeleteClick();
    }

    /// <summary>
    /// Rows with a DBNull Value cannot be deleted. Text and the index are read before the selection
    /// moves to the placeholder. That move raises the handler, which only resets the row filter.
    /// The pair is then deleted, and the row is removed at its original index.
    /// </summary>
    public virtual void DeleteClick()
    {
        try
        {
            if (_comboBoxSavedConfiguration.SelectedItem is DataRowView selectedItem)
                if (selectedItem["Value"] is DBNull)
                    return;
            var selectedIndex = _comboBoxSavedConfiguration.SelectedIndex;
            var configuration = _comboBoxSavedConfiguration.Text;

            string dspFFN, fileNameDsg;
            GetFiles(configuration, out dspFFN, out fileNameDsg);

            _comboBoxSavedConfiguration.SelectedIndex = 0;
            InputOutputUtilities.DeleteFile(dspFFN);
            InputOutputUtilities.DeleteFile(fileNameDsg);
            
            if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                SortFilterController.Delete(singleCategory, configuration);

            ((DataView) _comboBoxSavedConfiguration.DataSource).Delete(selectedIndex);
        }
        catch (Exception exception)
        {
        }
    }

    private void buttonRename_Click(object sender, EventArgs e)
    {
        RenameClick();
    }

    /// <summary>
    /// Needs at least one row besides the placeholder. The old pair is deleted and the working
    /// files, not the old saved ones, are written under the new name, so a rename also saves the
    /// current state. The case-insensitive check lets a name change only its letter case without a
    /// clash warning.
    /// </summary>
    public virtual void RenameClick()
    {
        try
        {
            if (_comboBoxSavedConfiguration.Items.Count < 2) return;

            string oldConfigurationName = null;

            var selectedRow = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
            if (selectedRow["Value"] is DBNull) return;
            oldConfigurationName = selectedRow["Value"].ToString();

            string newConfigurationName = null;

            var form = new EltaTo.Revit.Extentions.Common.Controls.FormGetValue(_buttonRename.Text, typeof (string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));

            SetSelectedValue(ref form);
            if (form.ShowDialog() == DialogResult.OK)
                newConfigurationName = form.ReturnValue;
            
            if (EltaTo.Revit.Extentions.Utilities.FileNameUtils.IsFileNameValid(newConfigurationName))
            {
                GetFiles(newConfigurationName, out var newDspFFN, out var newDsgFFN);
                if (!string.Equals(newConfigurationName, oldConfigurationName, StringComparison.OrdinalIgnoreCase) &&
                    System.IO.File.Exists(newDspFFN))
                {
                    EltaTo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageConfiguration001",new []{newConfigurationName}), MessageBoxIcon.Warning);
                    return;
                }

                string dspFFN;
                string dsgFFN;
                GetFiles(oldConfigurationName, out dspFFN, out dsgFFN);

                InputOutputUtilities.DeleteFile(dspFFN);
                InputOutputUtilities.DeleteFile(dsgFFN);

                var selectedParametersCurrentFileName =
                    ApplicationData.GetFileName(_selectedParametersFileName);
                var groupingCurrCurrentFileName = ApplicationData.GetFileName(_groupingFileName);
                // The new name is stamped into the working grouping file before the copy, so the
                // saved file and _elementFilterSelected both carry it.
                ElementFilterSelected.SetConfigurationName(
                    groupingCurrCurrentFileName,
                    newConfigurationName);
                GetFiles(newConfigurationName, out dspFFN, out dsgFFN);

                InputOutputUtilities.CopyFile(selectedParametersCurrentFileName,
                    dspFFN);
                InputOutputUtilities.CopyFile(groupingCurrCurrentFileName, dsgFFN);

                if (_formulasController != null)
                    _formulasController.MoveFileBySelectedParametersFile(selectedParametersCurrentFileName,
                        dspFFN);

                if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                    SortFilterController.Rename(singleCategory, oldConfigurationName, newConfigurationName);

                _elementFilterSelected =
                    ApplicationData.DeserializeXml(typeof (ElementFilterSelected), _groupingFileName) as
                        ElementFilterSelected;
                
                // The selected row is updated in place, then index 0 and reselection run with
                // IsLoaded cleared so nothing is reopened.
                var configView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                configView["Files"] = _elementFilterSelected.ConfigurationName;
                configView["Value"] = _elementFilterSelected.ConfigurationName;
                configView["FullPath"] = dspFFN;

                IsLoaded = false;
                _comboBoxSavedConfiguration.SelectedIndex = 0;
                SetSavedConfigurationItem();
                IsLoaded = true;
            }
        }
        catch (Exception e)
        {
        }
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
        SaveClick();
    }

    /// <summary>
    /// Overwrites the selected saved configuration with the working files. It falls back to Save As
    /// when only the placeholder exists or the selected row has no Value. The old pair is deleted
    /// and then rewritten. The name is restamped into the working grouping file, but its UID is not
    /// changed.
    /// </summary>
    public virtual void SaveClick()
    {
        try
        {
            if (_comboBoxSavedConfiguration.Items.Count < 2)
            {
                SaveFileAs();
                return;
            }

            if (_comboBoxSavedConfiguration.SelectedItem is DataRowView dataRowView)
            {
                if (dataRowView["Value"] is DBNull)
                {
                    SaveFileAs();
                    return;
                }
                
                var oldConfigurationName = dataRowView["Value"].ToString();
                
                string dspFFN;
                string dsgFFN;
                GetFiles(oldConfigurationName, out dspFFN, out dsgFFN);

                InputOutputUtilities.DeleteFile(dspFFN);
                InputOutputUtilities.DeleteFile(dsgFFN);

                var selectedParametersCurrentFileName =
                    ApplicationData.GetFileName(_selectedParametersFileName);
                var groupingCurrentFileName = ApplicationData.GetFileName(_groupingFileName);

                ElementFilterSelected.SetConfigurationName(groupingCurrentFileName,
                    oldConfigurationName);

                InputOutputUtilities.CopyFile(selectedParametersCurrentFileName, dspFFN);
                InputOutputUtilities.CopyFile(groupingCurrentFileName, dsgFFN);

                // The sort/filter key uses the selected value, which equals the old name, so it
                // matches the key SetSortFilter reads.
                SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());


                if (_formulasController != null)
                    _formulasController.CopyFormulasFilesBySelectedParametersFile(
                        selectedParametersCurrentFileName,
                        dspFFN);
            }
        }
        catch (Exception exception)
        {
        }
    }

    /// <summary>
    /// Applies the stored sort/filter of the selected configuration, keyed "&lt;value&gt;.xml"
    /// under singleCategory, to the host. It is skipped when the state came from a selection, and
    /// errors are swallowed.
    /// </summary>
    public void SetSortFilter()
    {
        if (SortFilterController != null)
        {
            if (SortFilterController.FromSelection) return;
            if (!string.IsNullOrEmpty(singleCategory))
                try
                {
                    SortFilterController.SetSortAndFilter(ref _bidData, singleCategory,
                        _comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml",
                        true);
                }
                catch
                {
                }
        }
    }

    /// <summary>
    /// Mirror of SetSortFilter with the same guards and the same "&lt;value&gt;.xml" key, passed to
    /// GetSortAndFilter.
    /// </summary>
    public void GetRowsFilterForCurrentConfiguration()
    {
        if (SortFilterController != null)
        {
            if (SortFilterController.FromSelection) return;
            if (!string.IsNullOrEmpty(singleCategory))
                try
                {
                    SortFilterController.GetSortAndFilter(ref _bidData, singleCategory,
                        _comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml");
                }
                catch
                {
                }
        }
    }

    /// <summary>
    /// Key "&lt;name&gt;.xml" under singleCategory. Save As and Save must use the same name that
    /// Rename, Delete and SetSortFilter use for the entry.
    /// </summary>
    protected void SerializeSortFilterController(string serializationName)
    {
        if (SortFilterController != null)
            SortFilterController.Serialize(singleCategory,
                serializationName + ".xml", _bidData);
    }

    /// <summary>
    /// Hook called after a configuration's files are copied into place; the base version does
    /// nothing.
    /// </summary>
    public virtual void CloseDataRefresh()
    {
    }

    /// <summary>
    /// Returns "" when not loaded, when the placeholder or a default row is selected, or when
    /// nothing is selected (the exception is caught).
    /// </summary>
    public string GetActiveConfigurationName()
    {
        try
        {
            if (IsLoaded)
                if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                    return _comboBoxSavedConfiguration.SelectedValue.ToString();
                else return "";
        }
        catch (Exception e)
        {
        }

        return "";
    }

    /// <summary>
    /// Writes the UID into the active configuration's saved sg_ file under _folder, not into the
    /// working grouping file.
    /// </summary>
    public void SetConfigurationUID(string UID)
    {
        try
        {
            var configurationName = GetActiveConfigurationName();
            if (!string.IsNullOrWhiteSpace(configurationName))
            {
                ElementFilterSelected.SetConfigurationUID(
                    ApplicationData.GetFileName(
                        System.IO.Path.Combine(_folder, "sg_" +
                                                        configurationName +
                                                        ".xml")), UID);
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Reads the UID from the active configuration's saved sg_ file under _folder. Returns "" if
    /// not loaded, if no file configuration is active, or if reading fails.
    /// </summary>
    public string GetActiveConfigurationUID()
    {
        try
        {
            if (IsLoaded)
            {
                var configurationName = GetActiveConfigurationName();
                if (!string.IsNullOrWhiteSpace(configurationName))
                {
                    ElementFilterSelected elementFilterSelected =
                        ElementFilterSelected.DeserializeXml(ApplicationData.GetFileName(
                            System.IO.Path.Combine(_folder, "sg_" +
                                                            configurationName +
                                                            ".xml")));
                    return elementFilterSelected.UID;
                }
            }
        }
        catch (Exception e)
        {
        }

        return "";
    }

    /// <summary>
    /// After the formulas load, the checkbox is synced from their flag. When that changes Checked,
    /// CheckedChanged saves the formulas back.
    /// </summary>
    internal void OpenFormulasByCurrentSelectedParametersFile()
    {
        if (_formulasController != null)
        {
            _formulasController.OpenFormulasByCurrentSelectedParametersFile(_selectedParametersFileName);
            if (_checkBoxUpdateParametersByFormulas != null)
                if (_formulasController.AvailableFormulasForParameters != null)
                    _checkBoxUpdateParametersByFormulas.Checked =
                        _formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad;
        }
    }


    /// <summary>
    /// Saves the formulas for the working parameters file, then copies them to the selected saved
    /// configuration.
    /// </summary>
    internal void SaveFormulasByCurrentSelectedParametersFile()
    {
        if (_formulasController != null)
        {
            _formulasController.SaveFormulas(_selectedParametersFileName);
            CopyFormulasFileToApropriateConfigurationPlace();
        }
    }

    /// <summary>
    /// Acts only when the selected row has a Value; the placeholder and default rows get no formula
    /// copy. Failures are swallowed.
    /// </summary>
    private void CopyFormulasFileToApropriateConfigurationPlace()
    {
        try
        {
            if (_comboBoxSavedConfiguration.SelectedItem is DataRowView selectedItem &&
                !(selectedItem["Value"] is DBNull))
            {
                var configurationName = selectedItem["Value"].ToString();

                string dspFFN;
                string dsgFFN;
                GetFiles(configurationName, out dspFFN, out dsgFFN);

                var selectedParametersCurrentFileName =
                    ApplicationData.GetFileName(_selectedParametersFileName);

                _formulasController.CopyFormulasToApropriateConfigurationBySelectedParametersFile(selectedParametersCurrentFileName,
                    dspFFN);
            }
        }
        catch (Exception e)
        {
            
        }
    }
}
