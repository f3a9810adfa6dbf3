using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.BIDGUI.CommandsController;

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
        private TableLayoutPanel tableLayoutPanelRightSide;

        /// <summary>
        /// Name of the modeless task domain model changes of this browser go through; empty for a
        /// modal form.
        /// </summary>
        public string ModelessDomainName = "";

        public BidDataCommandsController CommandsController;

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
            treeView.AfterSelect += (sender, e) => InvokeTreeAfterSelectEventHandler(sender, e);
        }

        private void InitializeComponent()
        {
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

            Name = "UcBidData";
            Controls.Add(splitContainer);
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
    }
}
