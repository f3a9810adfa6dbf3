/*
 * Lets the user build an ordered list of parameter parts, each with a prefix and suffix, and
 * manage named rename configurations stored in the file at ConfigFilePath. The caller constructs
 * the form with the path, sets AllParameters, then calls InitializeData before showing it.
 * InitializeData opens the stored RenameConfiguration and copies into _validConfigs every
 * configuration whose parts all exist in the current parameters. That list is bound to the combo
 * box of the shared configuration control; picking an entry loads its parts into dataGridViewMark.
 * The Save, Save As, Rename and OK actions read the grid back through RowToMarkPart, and
 * _setSelectionData mutes the combo handler while the combo is rebound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;

namespace EltaTo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration;

public partial class FormNamingConfiguration
    : Form
{
    /// <summary>
    /// Bound as the combo box's DataSource, so adding or removing entries here changes the combo
    /// directly. InitializeData puts the placeholder entry first, at index 0, and appends the
    /// usable stored configurations after it.
    /// </summary>
    BindingList<RenameConfig> _validConfigs = new BindingList<RenameConfig>();
    /// <summary>
    /// Supplied by the caller through AllParameters before InitializeData runs. If it is null or
    /// empty, the list box stays empty and no stored configuration is offered.
    /// </summary>
    List<ParameterInfoRename> _allParameters;

    /// <summary>
    /// Loaded in InitializeData; the configuration handlers below use it, so InitializeData has to
    /// run before the user can click them.
    /// </summary>
    RenameConfiguration _configuration;
    /// <summary>
    /// The configuration whose parts the grid shows. It starts as the placeholder, is replaced by
    /// the configuration matching CurrentConfigGuid, follows the combo selection, and has its parts
    /// rewritten on OK.
    /// </summary>
    RenameConfig _selectedRenameConfig;
    /// <summary>
    /// FillConfigurations sets this to false while it rebinds the combo, so the
    /// SelectedIndexChanged events raised by binding do not save a current GUID or reload the grid.
    /// </summary>
    bool _setSelectionData = true;

    public string ConfigFilePath { get; set; }

    public List<ParameterInfoRename> AllParameters
    {
        get
        {
            return
                _allParameters;
        }
        set
        {
            _allParameters =
                value;
        }
    }

    /// <summary>
    /// After OK this holds the grid rows in their displayed order, as rebuilt by
    /// FillSelectedParametersForNumberting; after Cancel it holds the selected configuration's
    /// stored parts.
    /// </summary>
    public List<ParameterInfoRename> SelectedParametersForNumbering
    {
        get
        {
            return
                _selectedRenameConfig.RenameParts;
        }
    }

    /// <summary>
    /// Only wires events and translations here; no configuration or parameter data is loaded until
    /// InitializeData is called.
    /// </summary>
    public
        FormNamingConfiguration(
        string configFilePath)
    {
        InitializeComponent();

        ConfigFilePath
            = configFilePath;

        // Asigurare delegati pentru butoanele din UserControl-ul References Config

        smConfigurationControl
            .buttonSaveAs.Click
            += new EventHandler(
                buttonSaveAs_Click);

        smConfigurationControl
            .buttonSave.Click
            += new EventHandler(
                buttonSave_Click);

        smConfigurationControl
            .buttonRename.Click
            += new EventHandler(
                buttonRename_Click);

        smConfigurationControl
            .buttonDelete.Click
            += new EventHandler(
                buttonDelete_Click);

        smConfigurationControl
            .comboBoxConfigurations
            .SelectedIndexChanged
            += new EventHandler(
                comboBoxConfigurations_SelectedIndexChanged);

        // Runs after InitializeComponent so that every control whose text gets translated already
        // exists.
        SetTranslations();
    }

    #region Events implementation

    /// <summary>
    /// Creates a new configuration from the current grid rows and adds it to both the bound list
    /// and the stored configuration. It then makes it current, writes the file, and selects it in
    /// the combo, which raises the combo handler and reloads the grid from the new configuration.
    /// </summary>
    void buttonSaveAs_Click(
        Object
            sender,
        EventArgs
            e)
    {
        FormGetValue formGetValue
            = new FormGetValue(
                smConfigurationControl.buttonSaveAs.Text,
                typeof(string),
                Localization.GetString("messageEnterConfigurationName"));

        List<string> invalidConfigNames
            = _configuration.GetConfigNames();

        if (invalidConfigNames == null)
        {
            invalidConfigNames
                = new List<string>();
        }

        // The placeholder caption is banned as a name because the combo handler recognises the
        // placeholder by that name alone; a saved configuration with the same name would lose its
        // management buttons.
        invalidConfigNames.Add(
            Localization.GetString("globalCaptionPleaseSelectConfiguration"));

        formGetValue
            .InvalidStringValues
            = invalidConfigNames;

        // When the dialog is cancelled or the name fails FileNameUtils.IsFileNameValid, nothing is
        // changed or saved.
        if (formGetValue.ShowDialog()
            == DialogResult.OK
            && FileNameUtils.IsFileNameValid(
                formGetValue.ReturnValue,
                true))
        {
            RenameConfig config
                = new RenameConfig(formGetValue.ReturnValue);

            config.RenameParts
                = GetPartsFromDataGridView();

            _validConfigs.Add(config);

            _configuration.Add(config);

            _configuration
                .CurrentConfigGuid = config.ConfigGuid;

            _configuration
                .SaveConfiguration();

            smConfigurationControl
                .comboBoxConfigurations
                .SelectedItem = config;
        }
    }

    /// <summary>
    /// Overwrites the selected configuration's parts with the grid rows and writes the file. With
    /// an empty grid nothing happens, so this button cannot store an empty part list.
    /// </summary>
    void buttonSave_Click(
        Object
            sender,
        EventArgs
            e)
    {
        if (dataGridViewMark.Rows != null
            && dataGridViewMark.Rows
                .Count > 0)
        {
            RenameConfig renameConfig
                = smConfigurationControl
                    .comboBoxConfigurations
                    .SelectedItem as RenameConfig;

            if (renameConfig != null)
            {
                List<ParameterInfoRename> renameParts
                    = GetPartsFromDataGridView();

                renameConfig
                    .RenameParts
                        = renameParts;

                // Both the stored configuration and the bound list copy are updated, so the combo
                // entry and the file agree.
                _configuration
                    .UpdateRenameCofig(
                        renameConfig);

                RenameConfiguration
                    .UpdateConfigInList(
                        renameConfig,
                        ref _validConfigs);

                _configuration
                    .SaveConfiguration();
            }
        }
    }

    /// <summary>
    /// Prefills the dialog with the current name and only acts when a valid name that differs from
    /// the current one is entered. Unsaved grid rows are stored together with the new name.
    /// </summary>
    void buttonRename_Click(
        Object
            sender,
        EventArgs
            e)
    {
        RenameConfig renameConfig
            = smConfigurationControl
                .comboBoxConfigurations
                .SelectedItem as RenameConfig;

        if (renameConfig != null)
        {
            FormGetValue formGetValue
                = new(
                    smConfigurationControl.buttonSaveAs.Text,
                    typeof(string),
                    Localization.GetString(
                        "messageEnterConfigurationName"));

            formGetValue
                .TexBoxValue.Text
                    = renameConfig.ConfigName;

            List<string> invalidConfigNames
                = _configuration
                    .GetConfigNames();

            if (invalidConfigNames == null)
            {
                invalidConfigNames
                    = new List<string>();
            }

            invalidConfigNames.Add(
                Localization
                    .GetString(
                        "globalCaptionPleaseSelectConfiguration"));

            formGetValue
                .InvalidStringValues = invalidConfigNames;

            if (formGetValue.ShowDialog()
                == DialogResult.OK
                && FileNameUtils
                    .IsFileNameValid(
                        formGetValue.ReturnValue,
                        true)
                && formGetValue.ReturnValue
                != renameConfig.ConfigName)
            {
                renameConfig.Name
                    = formGetValue.ReturnValue;

                smConfigurationControl
                    .comboBoxConfigurations
                    .SelectedText
                    = formGetValue.ReturnValue;

                List<ParameterInfoRename> renameParts
                    = GetPartsFromDataGridView();

                renameConfig.RenameParts
                    = renameParts;

                RenameConfiguration
                    .UpdateConfigInList(
                        renameConfig,
                        ref _validConfigs);

                _configuration
                    .UpdateRenameCofig(
                        renameConfig);

                // Clearing and re-setting the DataSource makes the combo show the new name.
                // FillConfigurations mutes the handler during binding, and the SelectedItem
                // assignment that follows runs with the handler active, so it stores the GUID and
                // reloads the grid.
                smConfigurationControl
                    .comboBoxConfigurations
                    .DataSource = null;

                FillConfigurations();

                smConfigurationControl
                    .comboBoxConfigurations
                    .SelectedItem = renameConfig;

                _configuration
                    .SaveConfiguration();
            }
        }
    }

    /// <summary>
    /// Finds the bound entry by ConfigGuid rather than by reference, removes it from the list and
    /// the stored configuration, and writes the file. It then selects index 0, where InitializeData
    /// put the placeholder, which disables the management buttons.
    /// </summary>
    void buttonDelete_Click(
        Object
            sender,
        EventArgs
            e)
    {
        RenameConfig
            renameConfigSelected
                = smConfigurationControl
                    .comboBoxConfigurations
                    .SelectedItem as RenameConfig;

        if (renameConfigSelected != null)
        {
            RenameConfig configToRemove
                = _validConfigs
                    .Where(
                        config =>
                            config.ConfigGuid
                            == renameConfigSelected
                                .ConfigGuid)
                    .FirstOrDefault();

            if (configToRemove != null)
            {
                _validConfigs
                    .Remove(
                        configToRemove);
            }

            _configuration
                .RemoveItemFromConfig(
                    renameConfigSelected);

            _configuration
                .SaveConfiguration();

            smConfigurationControl
                .comboBoxConfigurations
                .SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Skipped while FillConfigurations is binding. The placeholder is recognised by comparing its
    /// name with the localised caption; it leaves CurrentConfigGuid unchanged. Any other entry
    /// becomes current and is written to the file at once. Either way the grid is reloaded from the
    /// chosen configuration, so unsaved grid edits are discarded.
    /// </summary>
    void comboBoxConfigurations_SelectedIndexChanged(
        Object
            sender,
        EventArgs
            e)
    {
        if (_setSelectionData)
        {
            RenameConfig cmb
                = smConfigurationControl
                    .comboBoxConfigurations
                    .SelectedItem as RenameConfig;

            if (cmb != null)
            {
                if (cmb.Name
                    == Localization.GetString(
                        "globalCaptionPleaseSelectConfiguration"))
                {
                    EnableCofigurationManagementButtons(false);
                }
                else
                {
                    EnableCofigurationManagementButtons(true);

                    _configuration.CurrentConfigGuid
                        = cmb.ConfigGuid;

                    _configuration.SaveConfiguration();
                }

                _selectedRenameConfig = cmb;

                FillSelectedParameters();
            }
        }
    }

    #endregion


    /// <summary>
    /// Save As is not toggled here, so a new configuration can still be created while the
    /// placeholder is selected.
    /// </summary>
    void EnableCofigurationManagementButtons(
        bool enable)
    {
        smConfigurationControl
            .buttonDelete.Enabled
                = enable;

        smConfigurationControl
            .buttonRename.Enabled
                = enable;

        smConfigurationControl
            .buttonSave.Enabled
                = enable;
    }

    void buttonAddItem_Click(
        Object
            sender,
        EventArgs
            e)
    {
        AddParameterInfoForNaming();
    }

    void buttonRemoveItem_Click(
        Object
            sender,
        EventArgs
            e)
    {
        RemoveParameterInfoFromNaming();
    }

    void buttonMoveUp_Click(
        Object
            sender,
        EventArgs
            e)
    {
        MoveUp();
    }

    void buttonMoveDown_Click(
        Object
            sender,
        EventArgs
            e)
    {
        MoveDown();
    }

    /// <summary>
    /// FillAllParametersListBox selects the first item when there is one, so the Add button
    /// normally starts enabled.
    /// </summary>
    void FormNamingConfiguration_Load(
        Object
            sender,
        EventArgs
            e)
    {
        MyGUI.SetFormLocationByMouse(this);

        RefreshAddButtonState();
    }

    /// <summary>
    /// Iterates _allParameters directly, so callers check it first, as FillAllParametersListBox
    /// does.
    /// </summary>
    public MyListBoxItems
        ToMyListBoxItems()
    {
        MyListBoxItems rval = new MyListBoxItems();

        foreach (ParameterInfoRename renameParam in _allParameters)
        {
            rval.Add(
                renameParam.ToListBoxItem());
        }

        return
            rval;
    }

    void SetTranslations()
    {
        Localization.SetControlsText(this);
    }

    void listBoxParameters_DoubleClick(
        Object
            sender,
        EventArgs
            e)
    {
        AddParameterInfoForNaming();
    }

    void listBoxParameters_Click(
        Object
            sender,
        EventArgs
            e)
    {
        RefreshAddButtonState();
    }

    /// <summary>
    /// Setting DialogResult closes a modal form only after this handler returns, so the grid is
    /// still readable when the parts are copied on the next line.
    /// </summary>
    void buttonOk_Click(
        Object
            sender,
        EventArgs
            e)
    {
        DialogResult =
            DialogResult.OK;

        FillSelectedParametersForNumberting();
    }

    /// <summary>
    /// Rebuilds the selected configuration's parts from the grid without writing the file. When a
    /// stored configuration is selected, its in-memory parts are replaced as well.
    /// </summary>
    void FillSelectedParametersForNumberting()
    {
        if (_selectedRenameConfig == null)
        {
            _selectedRenameConfig
                = new RenameConfig();
        }

        _selectedRenameConfig
            .RenameParts
                = new List<ParameterInfoRename>();

        if (dataGridViewMark.Rows != null
            && dataGridViewMark.Rows.Count > 0)
        {
            foreach (DataGridViewRow row in dataGridViewMark.Rows)
            {
                ParameterInfoRename cuurentRenamePart
                    = RowToMarkPart(row);

                if (cuurentRenamePart != null)
                {
                    _selectedRenameConfig.RenameParts.Add(cuurentRenamePart);
                }
            }
        }
    }

    void buttonCancel_Click(
        Object
            sender,
        EventArgs
            e)
    {
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// A double-click on any grid cell removes whichever rows DgvUtils.GetSelectedRows reports for
    /// the grid.
    /// </summary>
    void dataGridViewMark_CellDoubleClick(
        Object
            sender,
        DataGridViewCellEventArgs
            e)
    {
        RemoveParameterInfoFromNaming();
    }

    /// <summary>
    /// Order matters here: the placeholder is added first so it lands at index 0. The matching
    /// configurations are appended, and may replace _selectedRenameConfig when one matches
    /// CurrentConfigGuid. The combo is then bound, and setting SelectedItem with the handler active
    /// fills the grid.
    /// </summary>
    public void InitializeData()
    {
        _configuration
            = RenameConfiguration
                .OpenConfiguration(
                    ConfigFilePath);

        RenameConfig selectConfig
            = new RenameConfig(
                Localization.GetString(
                    "globalCaptionPleaseSelectConfiguration"));

        _selectedRenameConfig
            = selectConfig;

        _validConfigs.Add(
            selectConfig);

        // When no configuration could be opened, only the placeholder is offered.
        if (_configuration != null)
        {
            GetAllValidConfigsForCurrentParameters();
        }

        FillConfigurations();

        FillAllParametersListBox();

        smConfigurationControl.comboBoxConfigurations.SelectedItem
            = _selectedRenameConfig;

        if (_selectedRenameConfig.ConfigName
            == Localization.GetString(
                "globalCaptionPleaseSelectConfiguration"))
        {
            EnableCofigurationManagementButtons(false);
        }
    }

    #region Fill UserControl from data

    /// <summary>
    /// Binding the DataSource raises SelectedIndexChanged; the flag makes the handler ignore those
    /// events.
    /// </summary>
    void FillConfigurations()
    {
        _setSelectionData = false;

        smConfigurationControl
            .comboBoxConfigurations
            .DataSource = _validConfigs;

        smConfigurationControl
            .comboBoxConfigurations
            .DisplayMember = "ConfigName";

        _setSelectionData = true;
    }

    /// <summary>
    /// Keeps a configuration only if every one of its parts matches some current parameter through
    /// isEqual; configurations with null or empty parts are always kept. For example, with
    /// parameters {A, B}, parts {A, C} are dropped, while {B} and {} are kept. A dropped
    /// configuration is never selected, even when its GUID is current.
    /// </summary>
    void GetAllValidConfigsForCurrentParameters()
    {
        if (_allParameters != null
            && _allParameters.Count > 0
            && _configuration.RenameConfigs != null
            && _configuration
                .RenameConfigs.Count > 0)
        {
            string currentConig
                = _configuration
                    .CurrentConfigGuid;

            foreach (RenameConfig config in _configuration.RenameConfigs)
            {
                if (config.RenameParts != null
                    && config.RenameParts.Count > 0)
                {
                    // toti parametrii trebuie sa fie comuni

                    bool someParamsNotFound = false;

                    foreach (ParameterInfoRename param in config.RenameParts)
                    {
                        if (_allParameters.Where(
                                        p =>
                                            p.isEqual(param))
                                .FirstOrDefault()
                            == null)
                        {
                            someParamsNotFound = true;

                            break;
                        }
                    }

                    if (!someParamsNotFound)
                    {
                        if (!string.IsNullOrWhiteSpace(currentConig)
                            && config.ConfigGuid == currentConig)
                        {
                            _selectedRenameConfig
                                = config;
                        }

                        _validConfigs
                            .Add(config);
                    }
                } else
                {
                    if (!string.IsNullOrWhiteSpace(currentConig)
                        && config.ConfigGuid == currentConig)
                    {
                        _selectedRenameConfig
                            = config;
                    }

                    _validConfigs
                        .Add(config);
                }
            }
        }
    }

    /// <summary>
    /// The list box is Sorted, so items appear in alphabetical order whatever the order of
    /// _allParameters.
    /// </summary>
    void FillAllParametersListBox()
    {
        if (_allParameters != null
            && _allParameters.Count > 0)
        {
            ToMyListBoxItems()
                .ToListBoxItems(listBoxParameters.Items);
        }

        if (listBoxParameters.Items
            .Count > 0)
        {
            listBoxParameters.SelectedIndex
                = 0;
        }
    }

    /// <summary>
    /// Any exception thrown while clearing the rows is swallowed and filling goes on. The selected
    /// parts are then appended in their stored order.
    /// </summary>
    void FillSelectedParameters()
    {
        try
        {
            dataGridViewMark.Rows.Clear();
        }
        catch
        {
            // no rows
        }

        if (_selectedRenameConfig != null
            && _selectedRenameConfig.RenameParts != null
            && _selectedRenameConfig.RenameParts
                .Count > 0)
        {
            foreach (ParameterInfoRename renamePart in _selectedRenameConfig.RenameParts)
            {
                MarkPartToRow(renamePart);
            }
        }
    }

    #endregion

    /// <summary>
    /// Appends each selected list item to the end of the grid. Nothing checks for duplicates, so
    /// the same parameter can appear in more than one row.
    /// </summary>
    void AddParameterInfoForNaming()
    {
        foreach (MyListBoxItem item in listBoxParameters.SelectedItems)
        {
            MarkPartToRow(
                item.Key as
                    ParameterInfoRename);
        }
    }

    void RemoveParameterInfoFromNaming()
    {
        List<DataGridViewRow> selectedRows
            = DgvUtils.GetSelectedRows(
                dataGridViewMark);

        if (selectedRows != null
            && selectedRows.Count > 0)
        {
            foreach (DataGridViewRow row in selectedRows)
            {
                dataGridViewMark.Rows
                    .Remove(row);
            }
        }
    }

    /// <summary>
    /// For each selected row below the top, inserts a copy one index higher, selects the copy, then
    /// removes the original. For example, with [A, B, C] and B at index 1, the copy goes to index 0
    /// giving [B', A, B, C], and removing B leaves [B', A, C].
    /// </summary>
    void MoveUp()
    {
        foreach (DataGridViewRow row in DgvUtils.GetSelectedRows(dataGridViewMark))
        {
            if (row.Index >= 1)
            {
                int newRowAt
                    = row.Index - 1;

                ParameterInfoRename info
                    = RowToMarkPart(row);

                MarkPartToRow(info, newRowAt);

                SelectRow(newRowAt);

                dataGridViewMark.Rows
                    .Remove(row);
            }
        }
    }

    /// <summary>
    /// Inserts the copy at index + 2 so that it lands after the next row. For example, with [A, B,
    /// C] and A at index 0 (0 &lt;= Count - 2 = 1), the copy goes to index 2 giving [A, B, A', C],
    /// and removing A leaves [B, A', C]. The last row is skipped.
    /// </summary>
    void MoveDown()
    {
        foreach (DataGridViewRow row in DgvUtils.GetSelectedRows(dataGridViewMark))
        {
            if (row.Index <= dataGridViewMark.Rows.Count - 2)
            {
                int newRowAt
                    = row.Index + 2;

                ParameterInfoRename info
                    = RowToMarkPart(row);

                MarkPartToRow(info, newRowAt);

                SelectRow(newRowAt);

                dataGridViewMark.Rows
                    .Remove(row);
            }
        }
    }

    /// <summary>
    /// Cell index 2 is the third column in designer order, the Suffix column.
    /// </summary>
    void SelectRow(
        int index)
    {
        dataGridViewMark.Rows[index]
            .Cells[2].Selected = true;
    }

    /// <summary>
    /// A negative insertAt, the default, appends the row. The values follow the column order
    /// ParameterName, Prefix, Suffix and the hidden Parameter column; the hidden cell keeps the
    /// ParameterInfo object itself so RowToMarkPart can rebuild the part. The part's Postfix is
    /// stored in the Suffix column.
    /// </summary>
    void
        MarkPartToRow(
            ParameterInfoRename
                part,
            int insertAt = -1)
    {
        int insertAtCopy
            = insertAt;

        if (insertAtCopy < 0)
        {
            insertAtCopy
                = dataGridViewMark.Rows
                    .Count;
        }

        dataGridViewMark
            .Rows
            .Insert(
                insertAtCopy,
                part.ParameterInfo.Name,
                part.Prefix,
                part.Postfix,
                part.ParameterInfo);
    }

    /// <summary>
    /// Reads the cells by column name, so reordering the columns does not affect it. The hidden
    /// Parameter cell supplies the ParameterInfo that MarkPartToRow stored.
    /// </summary>
    ParameterInfoRename
        RowToMarkPart(
            DataGridViewRow row)
    {
        return
            new ParameterInfoRename(
                (string)
                    row.Cells[DataGridViewTextBoxColumnPrefix.Name].Value,
                (string)
                    row.Cells[DataGridViewTextBoxColumnSuffix.Name].Value,
                (ParameterInfo)
                    row.Cells[DataGridViewTextBoxColumnParameter.Name].Value);
    }

    /// <summary>
    /// Called only on form load and on a list box click.
    /// </summary>
    void RefreshAddButtonState()
    {
        buttonAddItem.Enabled
            = listBoxParameters.SelectedItems.Count > 0;
    }

    /// <summary>
    /// Same row walk as FillSelectedParametersForNumberting, but returns a new list; an empty grid
    /// gives an empty list, not null.
    /// </summary>
    List<ParameterInfoRename>
        GetPartsFromDataGridView()
    {
        List<ParameterInfoRename> parts
            = [];

        if (dataGridViewMark.Rows != null
            && dataGridViewMark.Rows.Count > 0)
        {
            foreach (DataGridViewRow row in dataGridViewMark.Rows)
            {
                ParameterInfoRename renamePart
                    = RowToMarkPart(row);

                if (renamePart != null)
                {
                    parts.Add(renamePart);
                }
            }
        }

        return
            parts;
    }
}
