using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.Extentions.UniformatClasificationReader;
using EltaTo.Revit.Extentions.UniformatClasificationReader.Controls;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Browser of a table: a tree of groups on the left, the rows of the selected group in the grid
    /// on the right, with the buttons and the grid's context menu below. Each tree node keeps the
    /// rows it stands for.
    /// </summary>
    public class BidBrowserModify2 : UserControl
    {
        protected DataTable _dataTable;
        protected DocumentContainer _docH;
        protected BidBrowserControler _controler;
        protected Dictionary<TreeNode, List<DataRow>> _treeRows = new Dictionary<TreeNode, List<DataRow>>();

        /// <summary>
        /// The table shows a classification read from a file.
        /// </summary>
        public bool UniformatReader;
        public List<UniformatEntry> UniformatEntries = new List<UniformatEntry>();
        public List<CCSSEntry> CCSSEntries = new List<CCSSEntry>();

        /// <summary>
        /// The search box of the form that finds nodes of this browser's tree.
        /// </summary>
        public TreeSearchText treeSearch;
        public bool isFlat;
        public string Column_Code = GlobalParameters.Column_Code;

        public SplitContainer splitContainer;
        public TreeView treeView;
        public DataGridView dataGridView;
        public TableLayoutPanel tableLayoutPanelButtons;
        public TableLayoutPanel tableLayoutPanelGrouping;
        public Button buttonConfigureGrouping;
        public Button buttonExport2Excel;
        public Button buttonDrawTable;
        public ContextMenuStrip cmGrid;
        public ToolStripMenuItem menuItemChangeValue;
        public ToolStripMenuItem menuItemDeleteRows;
        public ToolStripSeparator toolStripSeparator1;
        public ToolStripSeparator toolStripSeparator3;

        public BidBrowserModify2()
        {
            InitializeComponent();
        }

        public DataTable DataTable
        {
            get => _dataTable;
            set => _dataTable = value;
        }

        public virtual void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
            _dataTable = dataTable;
            _docH = new DocumentContainer(uiApp, false, true);
            _controler = controler;
            UpdateTree();
        }

        public virtual void UpdateTree()
        {
            _treeRows.Clear();
            treeView.Nodes.Clear();
        }

        public virtual void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var t = GetTmpTable();
            ViewGridRows(t, e.Node);
            ShowTmpTable(t);
        }

        /// <summary>
        /// An empty table with the columns of the browser's table.
        /// </summary>
        public virtual DataTable GetTmpTable()
        {
            return _dataTable == null ? new DataTable() : _dataTable.Clone();
        }

        public virtual void ShowTmpTable(DataTable t)
        {
            dataGridView.DataSource = t;
        }

        /// <summary>
        /// Copies the node's rows into the table.
        /// </summary>
        public virtual void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.TryGetValue(node, out var rows))
                foreach (DataRow row in rows)
                    t.ImportRow(row);
        }

        /// <summary>
        /// The first row of the table whose code column holds the code, or null.
        /// </summary>
        protected DataRow GetDataRowByUniformatCode(string code)
        {
            if (_dataTable == null || !_dataTable.Columns.Contains(Column_Code))
                return null;
            foreach (DataRow row in _dataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row[Column_Code]?.ToString() == code)
                    return row;
            }
            return null;
        }

        private void InitializeComponent()
        {
            splitContainer = new SplitContainer { Dock = DockStyle.Fill, Name = "splitContainer" };
            treeView = new TreeView { Dock = DockStyle.Fill, Name = "treeView", HideSelection = false };
            dataGridView = new DataGridView { Dock = DockStyle.Fill, Name = "dataGridView", AllowUserToAddRows = false };
            menuItemChangeValue = new ToolStripMenuItem { Name = "menuItemChangeValue", Text = "Change value" };
            toolStripSeparator1 = new ToolStripSeparator { Name = "toolStripSeparator1" };
            menuItemDeleteRows = new ToolStripMenuItem { Name = "menuItemDeleteRows", Text = "Delete rows" };
            toolStripSeparator3 = new ToolStripSeparator { Name = "toolStripSeparator3" };
            cmGrid = new ContextMenuStrip { Name = "cmGrid" };
            cmGrid.Items.AddRange(new ToolStripItem[] { menuItemChangeValue, toolStripSeparator1, menuItemDeleteRows, toolStripSeparator3 });
            dataGridView.ContextMenuStrip = cmGrid;

            buttonConfigureGrouping = new Button { Name = "buttonConfigureGrouping", Text = "Grouping...", AutoSize = true };
            tableLayoutPanelGrouping = new TableLayoutPanel { Name = "tableLayoutPanelGrouping", AutoSize = true, ColumnCount = 1, RowCount = 1 };
            tableLayoutPanelGrouping.Controls.Add(buttonConfigureGrouping, 0, 0);
            buttonExport2Excel = new Button { Name = "buttonExport2Excel", Text = "Export", AutoSize = true };
            buttonDrawTable = new Button { Name = "buttonDrawTable", Text = "Draw table", AutoSize = true };
            tableLayoutPanelButtons = new TableLayoutPanel { Name = "tableLayoutPanelButtons", Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 6, RowCount = 1 };
            tableLayoutPanelButtons.Controls.Add(tableLayoutPanelGrouping, 0, 0);
            tableLayoutPanelButtons.Controls.Add(buttonExport2Excel, 1, 0);
            tableLayoutPanelButtons.Controls.Add(buttonDrawTable, 2, 0);

            splitContainer.Panel1.Controls.Add(treeView);
            splitContainer.Panel2.Controls.Add(dataGridView);
            Controls.Add(splitContainer);
            Controls.Add(tableLayoutPanelButtons);
            Name = "BidBrowserModify2";

            treeView.AfterSelect += (sender, e) => treeView_AfterSelect(sender, e);
        }

        /// <summary>
        /// Columns the grid is sorted by, in order.
        /// </summary>
        public List<string> Sort = new List<string>();

        /// <summary>
        /// The tree path shown: a grouping field and its value per tree level, the top level first.
        /// </summary>
        public List<KeyValue> RowFilter = new List<KeyValue>();

        /// <summary>
        /// Cell values the shown rows must have.
        /// </summary>
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();

        private string _currentColumnName;
        private int _currentRowIndex = -1;

        /// <summary>
        /// Remembers the grid's current cell before the filters and sort are applied again.
        /// </summary>
        public void CollectUiData()
        {
            _currentColumnName = dataGridView.CurrentCell?.OwningColumn.Name;
            _currentRowIndex = dataGridView.CurrentCell?.RowIndex ?? -1;
        }

        /// <summary>
        /// Selects the tree node of the RowFilter path (the first node when the path is not there),
        /// keeps the rows that match RowFilterGrid, sorts by Sort and puts the current cell back,
        /// on the last row when fewer rows are left.
        /// </summary>
        public void SetUiData()
        {
            if (treeView.Nodes.Count == 1)
            {
                TreeNode node = treeView.Nodes[0];
                foreach (KeyValue level in RowFilter ?? new List<KeyValue>())
                {
                    TreeNode child = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == level.Value);
                    if (child == null)
                    {
                        node = treeView.Nodes[0];
                        break;
                    }
                    node = child;
                }
                treeView.SelectedNode = node;
            }
            if (dataGridView.DataSource is DataTable shown)
            {
                if (RowFilterGrid != null && RowFilterGrid.Count > 0)
                {
                    foreach (DataRow row in shown.Rows.Cast<DataRow>().ToList())
                    {
                        bool keep = RowFilterGrid.GroupBy(kv => kv.Key)
                            .All(column => shown.Columns.Contains(column.Key) && column.Any(kv => row[column.Key].ToString() == kv.Value));
                        if (!keep)
                        {
                            shown.Rows.Remove(row);
                        }
                    }
                }
                if (Sort != null && Sort.Count > 0)
                {
                    shown.DefaultView.Sort = DataSetUtilities.GetSortString4DataView(Sort);
                }
            }
            if (_currentColumnName != null && _currentRowIndex >= 0 && dataGridView.Rows.Count > 0 && dataGridView.Columns.Contains(_currentColumnName))
            {
                int rowIndex = System.Math.Min(_currentRowIndex, dataGridView.Rows.Count - 1);
                if (dataGridView.Columns[_currentColumnName].Visible)
                {
                    dataGridView.CurrentCell = dataGridView.Rows[rowIndex].Cells[_currentColumnName];
                }
            }
            _currentColumnName = null;
            _currentRowIndex = -1;
        }
    }
}
