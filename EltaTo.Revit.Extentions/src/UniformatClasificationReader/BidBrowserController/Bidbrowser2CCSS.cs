/*
 * Shows the CCSS space classification as a tree beside a data grid of Revit rows. Init creates the
 * per-definition label lists, binds the table, builds the tree with UpdateTree and then hands the
 * tree and those lists to the search control. UpdateTree and AddChildNodes walk CCSSEntries
 * recursively. They map each tree node to the row found for its entry GUID in _treeRows and record
 * each node's label under its Definition. Selecting a node copies the rows of that node and all
 * its descendants into a fresh table with the same columns and shows it in the grid.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.ElementExtentions;
using System.Data;
using System.Windows.Forms;
using EltaTo.Utilities;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.BidBrowserController
{
    public class Bidbrowser2CCSS : BidBrowserModify2
    {
        public bool FilterDataByCategories = false;
        /// <summary>
        /// Node labels grouped by the entry's Definition, filled while the tree is built and read
        /// by treeSearch; Init creates it anew each time.
        /// </summary>
        private Dictionary<Definition, List<string>> _definitionNodes;
        public string LevelTitle;
        public override void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
            // This must exist before UpdateTree runs, because UpdateTree adds labels to it.
            _definitionNodes = new Dictionary<Definition, List<string>>();

            _dataTable = dataTable;
            _docH			= new DocumentContainer(uiApp, false, true);
            _controler = controler;
            UpdateTree();
            buttonConfigureGrouping.Enabled = false;
            buttonConfigureGrouping.Visible = false;
            // A failed removal is ignored; the button is already disabled and hidden.
            try
            {
                tableLayoutPanelGrouping.Controls.Remove(buttonConfigureGrouping);
            } catch
            {

            }

            buttonExport2Excel.Enabled = true;
            buttonDrawTable.Enabled = true;
            buttonDrawTable.Visible = false;
            cmGrid.Enabled = true;

            // The grid handlers hooked below repeat the column hiding and sizing after each
            // rebinding.
            HideGuidColumn();
            DgvUtils.SetAutoColumnWidths(dataGridView, null, 25);
            dataGridView.DataSourceChanged += Bidbrowser2CCSS_DataSourceChanged;
            dataGridView.DataBindingComplete += dataGridView_DataBindingComplete;

            // Maps the three CCSS column names to the Definition values CLASS, SUBCLASS and
            // SYNONIM for the search control.
            Dictionary<string, Definition> categories = new Dictionary<string, Definition>();
            categories.Add(GlobalParameters.column_CCSSpaceClassCode, Definition.CLASS);
            categories.Add(GlobalParameters.column_CCSSpaceMainClassDescription, Definition.SUBCLASS);
            categories.Add(GlobalParameters.column_CCSSpaceClassDescription, Definition.SYNONIM);

            treeSearch.BidBrowser = this;
            treeSearch.Categories = categories;
            treeSearch.DefinitionNodes = _definitionNodes;
            treeSearch.TreeView = treeView;
            treeSearch.InitializeControl();
        }

        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DgvUtils.SetAutoColumnWidths(dataGridView, null, 25);
        }

        private void Bidbrowser2CCSS_DataSourceChanged(object sender, System.EventArgs e)
        {
            HideGuidColumn();
        }
        /// <summary>
        /// Each column is hidden only when it is present, because looking up a missing column name
        /// yields no column to change.
        /// </summary>
        private void HideGuidColumn()
        {
            if (dataGridView.Columns.Contains(GlobalParameters.column_GUID))
            {
                dataGridView.Columns[GlobalParameters.column_GUID].Visible = false;
            }
            if (dataGridView.Columns.Contains(GlobalParameters.column_ID))
            {
                dataGridView.Columns[GlobalParameters.column_ID].Visible = false;
            }
        }

        /// <summary>
        /// Appends the rows of every descendant of the entry, depth first, looked up by each
        /// child's Code; whatever the lookup returns, including null, is appended.
        /// </summary>
        private void CollectAllRowsForEntry(CCSSEntry entry, List<DataRow> rows)
        {
            foreach (CCSSEntry unEntry in entry.Childs)
            {
                DataRow unRow = GetDataRowByUniformatCode(unEntry.Code);
                rows.Add(unRow);
                CollectAllRowsForEntry(unEntry, rows);
            }
        }

        public override void UpdateTree()
        {
            try
            {
                // Both the node-to-rows map and the tree are rebuilt from scratch on every call.
                _treeRows.Clear();
                treeView.Nodes.Clear();
                treeView.BeginUpdate();


                foreach (CCSSEntry ccssEntry in CCSSEntries)
                {
                    // Root labels are always 'Code - Description', unlike SYNONIM children in
                    // AddChildNodes.
                    string nodeName = ccssEntry.Code + " - " + ccssEntry.Description;
                    TreeNode parentNode = new TreeNode(nodeName);
                    parentNode.Tag = ccssEntry.definition;
                    if (!_definitionNodes.ContainsKey(ccssEntry.definition))
                    {
                        _definitionNodes.Add(ccssEntry.definition, new List<string>());
                    }
                    _definitionNodes[ccssEntry.definition].Add(nodeName);

                    // Rows are looked up by the entry's GUID, not its Code, and a node with no
                    // matching row still gets an empty list.
                    DataRow rw = GetDataRowByUniformatCode(ccssEntry.GUID);
                    if (!_treeRows.ContainsKey(parentNode))
                    {
                        _treeRows.Add(parentNode, new List<DataRow>());
                    }
                    if (rw != null)
                    {
                        _treeRows[parentNode].Add(rw);
                    }
                    AddChildNodes(ccssEntry, parentNode);
                    treeView.Nodes.Add(parentNode);
                }

                treeView.EndUpdate();
                // With no entries, Nodes[0] throws and the empty catch swallows it, leaving no
                // node selected; any other failure during the rebuild is also ignored.
                treeView.SelectedNode = treeView.Nodes[0];
            } catch 
            { 
            }
        }
        private void AddChildNodes(CCSSEntry unEntry, TreeNode parentNode)
        {
            foreach (CCSSEntry ccssEntry in unEntry.Childs)
            {
                string nodeName = ccssEntry.Code + " - " + ccssEntry.Description;
                // Synonym children show only their description, without the code.
                if (ccssEntry.definition == Definition.SYNONIM)
                    nodeName = ccssEntry.Description;

                TreeNode node = parentNode.Nodes.Add(nodeName);
                node.Tag = ccssEntry.definition;
                if (!_definitionNodes.ContainsKey(ccssEntry.definition))
                {
                    _definitionNodes.Add(ccssEntry.definition, new List<string>());
                }
                _definitionNodes[ccssEntry.definition].Add(nodeName);

                DataRow rw = GetDataRowByUniformatCode(ccssEntry.GUID);
                try
                {
                    if (!_treeRows.ContainsKey(node))
                    {
                        _treeRows.Add(node, new List<DataRow>());
                    }
                    if (rw != null)
                    {
                        _treeRows[node].Add(rw);
                    }
                } catch 
                { 
                }

                // Recursion happens only for entries that have children, so the tree's depth
                // follows the entry hierarchy.
                if (ccssEntry.Childs.Count > 0)
                {
                    AddChildNodes(ccssEntry, node);
                }
            }
        }

        public override void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The temporary table copies each column's name, type and ReadOnly flag but has no
            // rows until ViewGridRows fills it.
            DataTable tmpTable = new DataTable();
            foreach (DataColumn unColumn in _dataTable.Columns)
            {
                if (!tmpTable.Columns.Contains(unColumn.ColumnName))
                {
                    tmpTable.Columns.Add(unColumn.ColumnName, _dataTable.Columns[unColumn.ColumnName].DataType);
                    tmpTable.Columns[unColumn.ColumnName].ReadOnly = _dataTable.Columns[unColumn.ColumnName].ReadOnly;
                }
            }
            ViewGridRows(tmpTable, e.Node);
            ShowTmpTable(tmpTable);
        }

        public override DataTable GetTmpTable()
        {
            DataTable tmpTable = new DataTable();
            foreach (DataColumn unColumn in _dataTable.Columns)
            {
                if (!tmpTable.Columns.Contains(unColumn.ColumnName))
                {
                    tmpTable.Columns.Add(unColumn.ColumnName, _dataTable.Columns[unColumn.ColumnName].DataType);
                    tmpTable.Columns[unColumn.ColumnName].ReadOnly = _dataTable.Columns[unColumn.ColumnName].ReadOnly;
                }
            }
            return tmpTable;
        }
        public override void ShowTmpTable(DataTable t)
        {
            // Clearing the source first makes the grid rebind and raise DataSourceChanged, whose
            // handler hides the GUID and ID columns again.
            dataGridView.DataSource = null;
            dataGridView.DataSource = t;
        }
        /// <summary>
        /// Adds copies of the node's own rows and then recurses into every child, so a node shows
        /// its whole subtree. For example, a root with one row and two children holding one row
        /// each yields three rows.
        /// </summary>
        public override void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow unRow in _treeRows[node])
                {
                    // Deleted and detached rows are skipped; reading a deleted row's values would
                    // throw.
                    if (unRow.RowState != DataRowState.Deleted && unRow.RowState != DataRowState.Detached)
                    {
                        DataRow dr = t.NewRow();

                        foreach (DataColumn dc in _dataTable.Columns)
                        {
                            dr[dc.ColumnName] = unRow[dc.ColumnName];
                        }
                        t.Rows.Add(dr);
                    }
                }
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                ViewGridRows(t, childNode);
            }
        }
    }
}
