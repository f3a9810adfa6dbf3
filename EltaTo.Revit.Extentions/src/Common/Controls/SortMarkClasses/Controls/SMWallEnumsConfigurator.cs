/*
 * An editor for the marks of wall-function enums. The left list shows each enum whose parameter
 * exists. The right grid shows every value of the selected enum with its bearing and non-bearing
 * marks. Assigning Params or Enums rebuilds the list through RefreshEnumsList. A selection change
 * loads the grid through LoadEnum, which builds a fresh DataTable. Each finished cell edit calls
 * SaveEnum, which writes the trimmed marks of all grid rows back into the dictionaries of the
 * SMEnumWallFunction last loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using static Ac.Mui.Localization;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
  [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
  internal class SMWallEnumsConfigurator : UserControl
  {
    private SMParameters _params;
    private SMEnums _enums;
    /// <summary>
    /// Index of the enum currently shown in the grid. A value of -1 means nothing has been loaded
    /// yet, so SaveEnum does nothing.
    /// </summary>
    private int _lastSelectedEnumIndex = -1;
    private bool _nonCompactNumbering = false;

    private IContainer components;
    internal TableLayoutPanel TableLayoutPanel2;
    internal Label LabelEnums;
    internal DataGridView DataGridViewEnumMarks;
    internal Label LabelEnumMarks;
    internal ListBox ListBoxEnums;
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumValue;
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumName;
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnBearingMark;
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnNonBearingMark;

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SMParameters Params
    {
      get { return _params; }
      set
      {
        _params = value;
        RefreshEnumsList();
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SMEnums Enums
    {
      get { return _enums; }
      set
      {
        _enums = value;
        RefreshEnumsList();
      }
    }

    public bool NonCompactNumbering
    {
      get { return _nonCompactNumbering; }
      set
      {
        _nonCompactNumbering = value;
      }
    }

    public SMWallEnumsConfigurator()
    {
      InitializeComponent();
      this.Load += new EventHandler(this.SMEnumsConfigurator_Load);
    }

    private void SMEnumsConfigurator_Load(object sender, EventArgs e)
    {
      SetMultiLanguage();
    }

    private void RefreshEnumsList()
    {
      // The list is rebuilt only once both Params and Enums are set. Until then, LoadEnum just
      // clears the grid if nothing is selected.
      if (_enums == null || _params == null)
      {
        LoadEnum();
        return;
      }

      ListBoxEnums.Items.Clear();

      var items = new MyListBoxItems();
      // Each key of _enums is looked up in _params. Entries whose parameter is missing or does not
      // exist are skipped, so the list can hold fewer items than _enums.
      foreach (var pair in _enums)
      {
        SMParameter param = _params.GetItem(pair.Key);
        if (param == null || !param.Exists) { continue; }
        items.Add(pair.Value, param.DisplayName);
      }

      items.ToListBoxItems(ListBoxEnums.Items);

      // Selecting index 0 already triggers LoadEnum through SelectedIndexChanged. The explicit
      // call after it also covers an empty list, where the grid is cleared.
      if (ListBoxEnums.Items.Count > 0) { ListBoxEnums.SelectedIndex = 0; }
      LoadEnum();
    }

    private void LoadEnum()
    {
      if (ListBoxEnums.SelectedItem == null)
      {
        DataGridViewEnumMarks.DataSource = null;
        return;
      }

      // Each list item's key is expected to be an SMEnumWallFunction.
      var enumWithMarks = (SMEnumWallFunction)((MyListBoxItem)ListBoxEnums.SelectedItem).Key;

      _lastSelectedEnumIndex = ListBoxEnums.SelectedIndex;

      var dataTable = new DataTable(@"table");
      dataTable.Columns.Add("EnumValue", typeof(string));
      dataTable.Columns.Add("EnumName", typeof(string));
      dataTable.Columns.Add("BearingMark", typeof(string));
      dataTable.Columns.Add("NonBearingMark", typeof(string));

      // Marks and MarksNonBearing are read with the same keys as Names, so they are expected to
      // hold an entry for every enum value.
      foreach (KeyValuePair<int, string> pair in enumWithMarks.Names)
      {
        DataRow row = dataTable.NewRow();
        row["EnumValue"] = pair.Key;
        row["EnumName"] = pair.Value;
        row["BearingMark"] = enumWithMarks.Marks[pair.Key];
        row["NonBearingMark"] = enumWithMarks.MarksNonBearing[pair.Key];
        dataTable.Rows.Add(row);
      }

      DataGridViewEnumMarks.AutoGenerateColumns = false;
      DataGridViewEnumMarks.DataSource = dataTable;

      // The name column is read-only. Its selection colors are set to the normal grid colors, so
      // selecting a name cell shows no highlight.
      DataGridViewEnumMarks.Columns[DataGridViewTextBoxColumnEnumName.Name].DefaultCellStyle.SelectionBackColor = DataGridViewEnumMarks.BackgroundColor;
      DataGridViewEnumMarks.Columns[DataGridViewTextBoxColumnEnumName.Name].DefaultCellStyle.SelectionForeColor = DataGridViewEnumMarks.ForeColor;
    }

    private void SaveEnum()
    {

      // Uses the index recorded by LoadEnum rather than the current selection, so edits go to the
      // enum whose rows are in the grid.
      if (_lastSelectedEnumIndex < 0) { return; }

      var enumWithMarks = (SMEnumWallFunction)((MyListBoxItem)ListBoxEnums.Items[_lastSelectedEnumIndex]).Key;

      foreach (DataRow row in ((DataTable)DataGridViewEnumMarks.DataSource).Rows)
      {
        // The enum value travels through the hidden text column, so it is parsed back into the int
        // key; for example "3" becomes 3.
        var enumValue = int.Parse(row["EnumValue"].ToString());
        // An empty cell holds DBNull, which the as cast turns into null and then into an empty
        // mark. A mark of " A1 " is stored as "A1".
        var bearingMark = row["BearingMark"] as string ?? string.Empty;
        var nonBearingMark = row["NonBearingMark"] as string ?? string.Empty;

        enumWithMarks.Marks[enumValue] = bearingMark.Trim();
        enumWithMarks.MarksNonBearing[enumValue] = nonBearingMark.Trim();
      }
    }

    private void ListBoxEnums_SelectedIndexChanged(object sender, EventArgs e)
    {
      LoadEnum();
    }

    /// <summary>
    /// Every finished cell edit rewrites all rows of the current enum, not just the edited cell.
    /// </summary>
    private void DataGridViewEnumMarks_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      SaveEnum();
    }

    private void SetMultiLanguage()
    {
      LabelEnums.Text = GetString(@"SMEnumsConfigurator_LabelEnums");
      LabelEnumMarks.Text = GetString(@"SMEnumsConfigurator_LabelEnumMarks");

      DataGridViewTextBoxColumnEnumName.HeaderText = GetString(@"SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName");
      DataGridViewTextBoxColumnEnumName.HeaderText = GetString(@"SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName");
      DataGridViewTextBoxColumnBearingMark.HeaderText = GetString(@"labelBearing", @"Bearing.");
      DataGridViewTextBoxColumnNonBearingMark.HeaderText = GetString(@"labelNonBearing", @"Non-bearing.");
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Lays out two equal columns, each with a label row of automatic height above a filling row.
    /// The list sits on the left and the grid on the right. The hidden EnumValue column carries the
    /// key that SaveEnum reads.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.TableLayoutPanel2 = new TableLayoutPanel();
      this.LabelEnums = new Label();
      this.DataGridViewEnumMarks = new DataGridView();
      this.DataGridViewTextBoxColumnEnumValue = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumnEnumName = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumnBearingMark = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumnNonBearingMark = new DataGridViewTextBoxColumn();
      this.LabelEnumMarks = new Label();
      this.ListBoxEnums = new ListBox();
      this.TableLayoutPanel2.SuspendLayout();
      ((ISupportInitialize)this.DataGridViewEnumMarks).BeginInit();
      this.SuspendLayout();
      // 
      // TableLayoutPanel2
      // 
      this.TableLayoutPanel2.ColumnCount = 2;
      this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.TableLayoutPanel2.Controls.Add(this.LabelEnums, 0, 0);
      this.TableLayoutPanel2.Controls.Add(this.DataGridViewEnumMarks, 1, 1);
      this.TableLayoutPanel2.Controls.Add(this.LabelEnumMarks, 1, 0);
      this.TableLayoutPanel2.Controls.Add(this.ListBoxEnums, 0, 1);
      this.TableLayoutPanel2.Dock = DockStyle.Fill;
      this.TableLayoutPanel2.Location = new Point(0, 0);
      this.TableLayoutPanel2.Name = "TableLayoutPanel2";
      this.TableLayoutPanel2.RowCount = 2;
      this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
      this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.TableLayoutPanel2.Size = new Size(400, 200);
      this.TableLayoutPanel2.TabIndex = 6;
      // 
      // LabelEnums
      // 
      this.LabelEnums.AutoSize = true;
      this.LabelEnums.Location = new Point(3, 0);
      this.LabelEnums.Name = "LabelEnums";
      this.LabelEnums.Size = new Size(63, 13);
      this.LabelEnums.TabIndex = 3;
      this.LabelEnums.Text = "Parameters:";
      // 
      // DataGridViewEnumMarks
      // 
      this.DataGridViewEnumMarks.AllowUserToAddRows = false;
      this.DataGridViewEnumMarks.AllowUserToDeleteRows = false;
      this.DataGridViewEnumMarks.AllowUserToResizeRows = false;
      this.DataGridViewEnumMarks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.DataGridViewEnumMarks.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.DataGridViewEnumMarks.BackgroundColor = SystemColors.Window;
      this.DataGridViewEnumMarks.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DataGridViewEnumMarks.Columns.AddRange(new DataGridViewColumn[] {
        this.DataGridViewTextBoxColumnEnumValue,
        this.DataGridViewTextBoxColumnEnumName,
        this.DataGridViewTextBoxColumnBearingMark,
        this.DataGridViewTextBoxColumnNonBearingMark});
      this.DataGridViewEnumMarks.EditMode = DataGridViewEditMode.EditOnEnter;
      this.DataGridViewEnumMarks.Location = new Point(203, 16);
      this.DataGridViewEnumMarks.MultiSelect = false;
      this.DataGridViewEnumMarks.Name = "DataGridViewEnumMarks";
      this.DataGridViewEnumMarks.RowHeadersVisible = false;
      this.DataGridViewEnumMarks.RowHeadersWidth = 62;
      this.DataGridViewEnumMarks.RowTemplate.Height = 18;
      this.DataGridViewEnumMarks.SelectionMode = DataGridViewSelectionMode.CellSelect;
      this.DataGridViewEnumMarks.ShowCellToolTips = false;
      this.DataGridViewEnumMarks.Size = new Size(194, 181);
      this.DataGridViewEnumMarks.TabIndex = 2;
      this.DataGridViewEnumMarks.CellEndEdit += new DataGridViewCellEventHandler(this.DataGridViewEnumMarks_CellEndEdit);
      // 
      // DataGridViewTextBoxColumnEnumValue
      // 
      this.DataGridViewTextBoxColumnEnumValue.DataPropertyName = "EnumValue";
      this.DataGridViewTextBoxColumnEnumValue.HeaderText = "ColumnEnumValue";
      this.DataGridViewTextBoxColumnEnumValue.MinimumWidth = 8;
      this.DataGridViewTextBoxColumnEnumValue.Name = "DataGridViewTextBoxColumnEnumValue";
      this.DataGridViewTextBoxColumnEnumValue.Visible = false;
      // 
      // DataGridViewTextBoxColumnEnumName
      // 
      this.DataGridViewTextBoxColumnEnumName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      this.DataGridViewTextBoxColumnEnumName.DataPropertyName = "EnumName";
      this.DataGridViewTextBoxColumnEnumName.HeaderText = "Value";
      this.DataGridViewTextBoxColumnEnumName.MinimumWidth = 8;
      this.DataGridViewTextBoxColumnEnumName.Name = "DataGridViewTextBoxColumnEnumName";
      this.DataGridViewTextBoxColumnEnumName.ReadOnly = true;
      this.DataGridViewTextBoxColumnEnumName.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.DataGridViewTextBoxColumnEnumName.Width = 40;
      // 
      // DataGridViewTextBoxColumnBearingMark
      // 
      this.DataGridViewTextBoxColumnBearingMark.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.DataGridViewTextBoxColumnBearingMark.DataPropertyName = "BearingMark";
      this.DataGridViewTextBoxColumnBearingMark.HeaderText = "Bearing";
      this.DataGridViewTextBoxColumnBearingMark.MinimumWidth = 8;
      this.DataGridViewTextBoxColumnBearingMark.Name = "DataGridViewTextBoxColumnBearingMark";
      this.DataGridViewTextBoxColumnBearingMark.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // DataGridViewTextBoxColumnNonBearingMark
      // 
      this.DataGridViewTextBoxColumnNonBearingMark.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.DataGridViewTextBoxColumnNonBearingMark.DataPropertyName = "NonBearingMark";
      this.DataGridViewTextBoxColumnNonBearingMark.HeaderText = "Non-bearing";
      this.DataGridViewTextBoxColumnNonBearingMark.MinimumWidth = 8;
      this.DataGridViewTextBoxColumnNonBearingMark.Name = "DataGridViewTextBoxColumnNonBearingMark";
      this.DataGridViewTextBoxColumnNonBearingMark.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // LabelEnumMarks
      // 
      this.LabelEnumMarks.AutoSize = true;
      this.LabelEnumMarks.Location = new Point(203, 0);
      this.LabelEnumMarks.Name = "LabelEnumMarks";
      this.LabelEnumMarks.Size = new Size(39, 13);
      this.LabelEnumMarks.TabIndex = 4;
      this.LabelEnumMarks.Text = "Marks:";
      // 
      // ListBoxEnums
      // 
      this.ListBoxEnums.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.ListBoxEnums.FormattingEnabled = true;
      this.ListBoxEnums.IntegralHeight = false;
      this.ListBoxEnums.Location = new Point(3, 16);
      this.ListBoxEnums.Name = "ListBoxEnums";
      this.ListBoxEnums.Size = new Size(194, 181);
      this.ListBoxEnums.TabIndex = 1;
      this.ListBoxEnums.SelectedIndexChanged += new EventHandler(this.ListBoxEnums_SelectedIndexChanged);
      // 
      // SMWallEnumsConfigurator
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.TableLayoutPanel2);
      this.Name = "SMWallEnumsConfigurator";
      this.Size = new Size(400, 200);
      this.Load += new EventHandler(this.SMEnumsConfigurator_Load);
      this.TableLayoutPanel2.ResumeLayout(false);
      this.TableLayoutPanel2.PerformLayout();
      ((ISupportInitialize)this.DataGridViewEnumMarks).EndInit();
      this.ResumeLayout(false);
    }
  }
}
