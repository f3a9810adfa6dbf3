using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using EltaTo.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using EltaTo.Revit.Extentions.BIDGUI.CommandsController;
using EltaTo.Revit.Extentions.BIDGUI.Interfaces;
using EltaTo.Revit.Extentions.BIDGUI.Utils;

namespace EltaTo.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    /// Bid data browser: a grouping tree on the left (with room for a side menu), the element grid on
    /// the right and a panel above the grid that tools fill with their own options. Grid commands
    /// are bound by a BidDataCommandsController.
    /// </summary>
    public class UcBidData : UserControl
    {
        public TableLayoutPanel tableLayoutPanelLeftSide;
        public TableLayoutPanel tableLayoutPanelDynamic;
        public TreeView treeView;
        public DataGridView dataGridView;
        private SplitContainer splitContainer;
        private TableLayoutPanel tableLayoutPanelMainControl;
        private TableLayoutPanel tableLayoutPanelRightSide;

        /// <summary>
        /// Name of the modeless task domain model changes of this browser go through; empty for a
        /// modal form.
        /// </summary>
        public string ModelessDomainName = "";

        public BidDataCommandsController CommandsController;

        /// <summary>
        /// Tree filter, cell filter and sort of the grid, kept across rebuilds of the data.
        /// </summary>
        public InternalFilterAndSortControl FilterAndSortControl;

        /// <summary>
        /// Each row the grid shows, mapped to the row of the browser's table it was copied from.
        /// </summary>
        public Dictionary<DataRow, DataRow> _newOldRows = new Dictionary<DataRow, DataRow>();

        public DocumentContainer DocumentHolder;

        public BidDataHolder BidDataHolder = new BidDataHolder();

        /// <summary>
        /// The selected parameters and the grouping of the table.
        /// </summary>
        public ElementInfoBidDataController FormContentController;

        /// <summary>
        /// Builds the grouping tree from the table.
        /// </summary>
        public IBidDataTreeViewController TreeViewController;

        public ElementViewController.ElementViewControl _elementViewControl;

        /// <summary>
        /// While false, a tree selection does not raise TreeAfterSelect.
        /// </summary>
        public bool ProceedTreeAfterSelect = true;

        public event EventHandler TreeAfterSelect;
        public event EventHandler BeforeSelectColumns;
        public event EventHandler AfterSelectColumns;
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;

        public UcBidData()
        {
            InitializeComponent();
            FilterAndSortControl = new InternalFilterAndSortControl(this);
            treeView.AfterSelect += (sender, e) => InvokeTreeAfterSelectEventHandler(sender, e);
        }

        private void InitializeComponent()
        {
            tableLayoutPanelMainControl = new TableLayoutPanel();
            splitContainer = new SplitContainer();
            tableLayoutPanelLeftSide = new TableLayoutPanel();
            tableLayoutPanelRightSide = new TableLayoutPanel();
            tableLayoutPanelDynamic = new TableLayoutPanel();
            treeView = new TreeView();
            dataGridView = new DataGridView();
            splitContainer.SuspendLayout();
            SuspendLayout();

            treeView.Name = "treeView";
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;

            tableLayoutPanelLeftSide.Name = "tableLayoutPanelLeftSide";
            tableLayoutPanelLeftSide.Dock = DockStyle.Fill;
            tableLayoutPanelLeftSide.ColumnCount = 2;
            tableLayoutPanelLeftSide.RowCount = 1;
            tableLayoutPanelLeftSide.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelLeftSide.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanelLeftSide.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelLeftSide.Controls.Add(treeView, 0, 0);

            tableLayoutPanelDynamic.Name = "tableLayoutPanelDynamic";
            tableLayoutPanelDynamic.Dock = DockStyle.Fill;
            tableLayoutPanelDynamic.AutoSize = true;
            tableLayoutPanelDynamic.ColumnCount = 1;
            tableLayoutPanelDynamic.RowCount = 1;

            dataGridView.Name = "dataGridView";
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.ReadOnly = true;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;

            tableLayoutPanelRightSide.Name = "tableLayoutPanelRightSide";
            tableLayoutPanelRightSide.Dock = DockStyle.Fill;
            tableLayoutPanelRightSide.ColumnCount = 1;
            tableLayoutPanelRightSide.RowCount = 2;
            tableLayoutPanelRightSide.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanelRightSide.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelRightSide.Controls.Add(tableLayoutPanelDynamic, 0, 0);
            tableLayoutPanelRightSide.Controls.Add(dataGridView, 0, 1);

            splitContainer.Name = "splitContainer";
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Panel1.Controls.Add(tableLayoutPanelLeftSide);
            splitContainer.Panel2.Controls.Add(tableLayoutPanelRightSide);

            // Row 0 is left for bars that tools put above the browser (saved configurations).
            tableLayoutPanelMainControl.Name = "tableLayoutPanelMainControl";
            tableLayoutPanelMainControl.Dock = DockStyle.Fill;
            tableLayoutPanelMainControl.ColumnCount = 1;
            tableLayoutPanelMainControl.RowCount = 2;
            tableLayoutPanelMainControl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanelMainControl.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelMainControl.Controls.Add(splitContainer, 0, 1);

            Name = "UcBidData";
            Controls.Add(tableLayoutPanelMainControl);
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void InvokeTreeAfterSelectEventHandler(object sender, EventArgs e)
        {
            if (ProceedTreeAfterSelect)
            {
                TreeAfterSelect?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// An empty table with the columns of the browser's table.
        /// </summary>
        public DataTable GetTmpTable()
        {
            return BidDataHolder?.DataTable == null ? new DataTable() : BidDataHolder.DataTable.Clone();
        }

        /// <summary>
        /// Shows the table in the grid; the columns that hold the element and its parameter list
        /// stay hidden.
        /// </summary>
        public void ShowTmpTable(DataTable t)
        {
            dataGridView.DataSource = t;
            foreach (string hidden in new[] { BidDataUtils.ElementColumnName, "ParameterInfoList" })
            {
                if (dataGridView.Columns.Contains(hidden))
                {
                    dataGridView.Columns[hidden].Visible = false;
                }
            }
        }

        /// <summary>
        /// Copies into the table the rows of the browser's table that belong to the given elements,
        /// recording for each copy the row it came from. The node is the tree level the rows are
        /// shown for: the first node stands for every row.
        /// </summary>
        public void ViewGridRows(DataTable t, TreeNode node, List<ElementInfoCS> elements)
        {
            if (BidDataHolder?.DataTable == null || !BidDataHolder.DataTable.Columns.Contains(BidDataUtils.ElementColumnName))
            {
                return;
            }
            foreach (DataRow row in BidDataHolder.DataTable.Rows)
            {
                if (row[BidDataUtils.ElementColumnName] is ElementInfoCS elementInfo && elements.Contains(elementInfo)
                    && (node == null || node.Parent == null || FilterAndSortControl.CheckRowFilter(row, BidDataHolder.DataTable)))
                {
                    t.ImportRow(row);
                    _newOldRows[t.Rows[t.Rows.Count - 1]] = row;
                }
            }
        }

        /// <summary>
        /// Shows the cells that can be edited on white and the read-only ones on grey.
        /// </summary>
        public void ColorCells()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.DefaultCellStyle.BackColor = column.ReadOnly ? SystemColors.Control : SystemColors.Window;
            }
        }

        /// <summary>
        /// Drops the filter set on the grid's cells and shows the rows of the selected tree node again.
        /// </summary>
        public void ResetInternalRowFilter()
        {
            FilterAndSortControl.RowFilterGrid.Clear();
            InvokeTreeAfterSelectEventHandler(treeView, null);
        }

        /// <summary>
        /// Rebuilds the table from the elements with the stored selected parameters and grouping,
        /// then the tree, keeping the filters and sort of the grid.
        /// </summary>
        public void RefreshBIDDataByReloadingSelectedParametersAndGrouping()
        {
            if (FormContentController == null || DocumentHolder == null)
            {
                return;
            }
            FilterAndSortControl.CollectUiData();
            List<ParameterInfo> allParameters = null;
            List<ParameterInfo> commonParameters = null;
            List<string> hiddenColumns = null;
            BidDataHolder.DataTable = new TableBuilder(false).BuildTableBySelectedParametersWithAllParametersExtraction(BidDataHolder.Elements,
                FormContentController.LoadSelectedParameters() ?? new List<ParameterInfo>(), ref allParameters, ref commonParameters, DocumentHolder, ref hiddenColumns, false);
            TreeViewController?.UpdateTree();
            FilterAndSortControl.SetUiData();
        }

        /// <summary>
        /// The view the grid shows when it is bound to a table; null otherwise.
        /// </summary>
        private DataView GridDataView
        {
            get
            {
                if (dataGridView.DataSource is DataView dataView)
                {
                    return dataView;
                }
                if (dataGridView.DataSource is DataTable dataTable)
                {
                    return dataTable.DefaultView;
                }
                return (dataGridView.DataSource as BindingSource)?.List as DataView;
            }
        }

        /// <summary>
        /// Removes the rows that hold a selected cell.
        /// </summary>
        public virtual void menuItemDeleteRows_Click(object sender, EventArgs e)
        {
            BeforeDelete?.Invoke(this, EventArgs.Empty);
            try
            {
                foreach (DataGridViewRow row in dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList())
                {
                    if (!row.IsNewRow)
                    {
                        dataGridView.Rows.Remove(row);
                    }
                }
            }
            finally
            {
                AfterDelete?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selects every cell of the columns that hold a selected cell.
        /// </summary>
        public virtual void menuItemSelectColumn_Click(object sender, EventArgs e)
        {
            BeforeSelectColumns?.Invoke(this, EventArgs.Empty);
            try
            {
                var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.ColumnIndex).Distinct().ToList();
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    foreach (int column in columns)
                    {
                        row.Cells[column].Selected = true;
                    }
                }
            }
            finally
            {
                AfterSelectColumns?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Keeps only the rows whose value in the current cell's column equals that cell's value.
        /// </summary>
        public virtual void menuItemFilterBySelectedData_Click(object sender, EventArgs e)
        {
            DataView view = GridDataView;
            DataGridViewCell cell = dataGridView.CurrentCell;
            if (view == null || cell == null)
            {
                return;
            }
            string column = "[" + cell.OwningColumn.DataPropertyName.Replace("]", "\\]") + "]";
            string condition = cell.Value == null || cell.Value == DBNull.Value
                ? column + " IS NULL"
                : column + " = '" + cell.Value.ToString().Replace("'", "''") + "'";
            view.RowFilter = string.IsNullOrEmpty(view.RowFilter) ? condition : "(" + view.RowFilter + ") AND " + condition;
        }

        /// <summary>
        /// Keeps one row for each value of the current cell's column.
        /// </summary>
        public virtual void menuItemDistinctValues_Click(object sender, EventArgs e)
        {
            DataGridViewCell cell = dataGridView.CurrentCell;
            if (cell == null)
            {
                return;
            }
            var seen = new System.Collections.Generic.HashSet<string>();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Visible = seen.Add(Convert.ToString(row.Cells[cell.ColumnIndex].Value));
            }
        }

        /// <summary>
        /// Shows every row again.
        /// </summary>
        public virtual void menuItemRemoveFilter_Click(object sender, EventArgs e)
        {
            DataView view = GridDataView;
            if (view != null)
            {
                view.RowFilter = string.Empty;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Sorts by the current cell's column, ascending first, then toggling.
        /// </summary>
        public virtual void menuItemSort_Click(object sender, EventArgs e)
        {
            DataGridViewCell cell = dataGridView.CurrentCell;
            if (cell == null)
            {
                return;
            }
            DataGridViewColumn column = cell.OwningColumn;
            bool ascending = dataGridView.SortedColumn != column || dataGridView.SortOrder != SortOrder.Ascending;
            dataGridView.Sort(column, ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
        }

        public virtual void menuItemCopyToClipboard_Click(object sender, EventArgs e)
        {
            DataObject content = dataGridView.GetClipboardContent();
            if (content != null)
            {
                Clipboard.SetDataObject(content);
            }
        }

        #region Element commands
        /// <summary>
        /// Shows only the elements of the rows that hold a selected cell.
        /// </summary>
        public virtual void menuItemFilterSelectedEleemnts_Click(object sender, EventArgs e)
        {
            List<ElementInfoCS> selected = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct()
                .Select(row => dataGridView.Columns.Contains(BidDataUtils.ElementColumnName) ? row.Cells[BidDataUtils.ElementColumnName].Value as ElementInfoCS : null)
                .Where(elementInfo => elementInfo != null)
                .ToList();
            FilterAndSortControl.ShowSelectedElements(selected);
        }

        // The other element commands of the browser's menus: a browser for a tool overrides the ones
        // that tool offers; this control carries out none of them itself.

        public virtual void menuItemCopy_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemPaste_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCopyValue_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCopyValueFromHost_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCopyValueFromRoom_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCopyValueFromSpace_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemChangeValue_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemShowRoomDataLessWall_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemShowRoomsDataByCeilingHeight_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateValue_Click_WithFormulasPersistance(object sender, EventArgs e)
        {
        }


        public virtual void menuItemSortMark_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemSetZone_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCreateSharedParameters_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemShowGeneralParameterCreationForm_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCreateSchedule_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemDrawAreaBoundaries_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateOrientationConf_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemReplaceNestedType_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemRenameTypeNameByConfiguration_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemChangeType_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemReplaceType_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemReplaceElementWithMapping_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemReplaceWindow_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemReplaceDoor_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemWriteHandFlipOrientation_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateOrientation_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemSetSwingDirection_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCopyHostElementMark_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateAreas_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemSetFramingLocationMarkStart_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemSetFramingLocationMark_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemSetFramingLocationMarkEnd_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemReplaceCurtainWall_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateElevationsProjectTop_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateElevationsProjectBottom_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateElevationsSharedTop_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateElevationsSharedBottom_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateElevationsLevelTop_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateElevationsLevelBottom_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateCoordinatesSharedByStartPoint_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateCoordinatesSharedByMiddlePoint_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateCoordinatesSharedByEndPoint_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateCoordinatesProjectByStartPoint_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateCoordinatesProjectByMiddlePoint_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemCalculateCoordinatesProjectByEndPoint_Click(object sender, EventArgs e)
        {
        }

        public virtual void menuItemWriteCurrentDate_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
