/*
 * Shows the Uniformat classification as a tree beside a data grid of Revit rows, which can be
 * limited to one category. For a non-flat view, Init first writes each entry's 'Key - Note' label
 * into the level-name column of its own row and of every descendant's row, and then builds the
 * tree. UpdateTree maps each node to the row found for its entry key in _treeRows. When category
 * filtering is on, it prunes branches that hold no row of the selected category. Selecting a node
 * copies the matching rows into a fresh table with the same columns and shows it.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.ElementExtentions;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.BidBrowserController
{
    public class Bidbrowser2Uniformat : BidBrowserModify2
    {
        /// <summary>
        /// The category value that rows must equal when FilterDataByCategories is true; null, empty
        /// or GlobalParameters.All_CategoryName turns filtering off.
        /// </summary>
        public string SelectedCategoryForFilter;
        public bool FilterDataByCategories = false;

        /// <summary>
        /// Passed to GlobalParameters.GetLevelNameTitle together with an entry's level to name the
        /// column that receives the level labels.
        /// </summary>
        public string LevelTitle;
        public override void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
			_dataTable = dataTable;
            _docH			= new DocumentContainer(uiApp, false, true);
            _controler = controler;
            // Level labels are written before the tree is built, and only when isFlat is false.
            if (!isFlat)
            {
                RefillDataTableWithMissingLevelNames();
            }
            UpdateTree();
            buttonConfigureGrouping.Enabled = false;
            buttonConfigureGrouping.Visible = false;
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
        }


        private void RefillDataTableWithMissingLevelNames()
        {
            // Handles the top-level entries; the overload below does the same for every level
            // further down.
            foreach (UniformatEntry unEntry in UniformatEntries)
            {
                List<DataRow> missingRows = new List<DataRow>();
                DataRow unRow = GetDataRowByUniformatCode(unEntry.Key);
                missingRows.Add(unRow);
                // The list holds the entry's own row and every descendant's row; lookups that
                // return null are skipped below.
                CollectAllRowsForEntry(unEntry, missingRows);
                foreach (DataRow unMRow in missingRows)
                {
                    if (unMRow == null)
                        continue;
                    // For example, take entry A at level 1 with child A10 at level 2. A10's row
                    // gets 'A - note' in the level-1 column here, and its own label in the level-2
                    // column when A10 is processed. Each row ends up with one label per ancestor
                    // level.
                    unMRow[GlobalParameters.GetLevelNameTitle(LevelTitle, unEntry.Level)] = unEntry.Key + " - " + unEntry.Note;
                }
                RefillDataTableWithMissingLevelNames(unEntry);
            }
        }
        /// <summary>
        /// Recursive form used for every entry below the top level; each child is labeled across
        /// its own subtree before its children are processed.
        /// </summary>
        private void RefillDataTableWithMissingLevelNames(UniformatEntry unEntry)
        {
            foreach (UniformatEntry childEntry in unEntry.Childs)
            {
                List<DataRow> missingRows = new List<DataRow>();
                DataRow unRow = GetDataRowByUniformatCode(childEntry.Key);
                missingRows.Add(unRow);
                CollectAllRowsForEntry(childEntry, missingRows);
                foreach (DataRow unMRow in missingRows)
                {
                    if (unMRow == null)
                        continue;
                    unMRow[GlobalParameters.GetLevelNameTitle(LevelTitle, childEntry.Level)] = childEntry.Key + " - " + childEntry.Note;
                }
                RefillDataTableWithMissingLevelNames(childEntry);
            }
        }
        /// <summary>
        /// Depth-first collection of the rows of all descendants, looked up by Key; null results
        /// are added as well.
        /// </summary>
        private void CollectAllRowsForEntry(UniformatEntry entry, List<DataRow> rows)
        {
            foreach (UniformatEntry unEntry in entry.Childs)
            {
                DataRow unRow = GetDataRowByUniformatCode(unEntry.Key);
                rows.Add(unRow);
                CollectAllRowsForEntry(unEntry, rows);
            }
        }
        public override void UpdateTree()
        {
            try
            {
                // The node-to-rows map and the tree are rebuilt on each call, so filtering always
                // starts from the full hierarchy.
                _treeRows.Clear();
                treeView.Nodes.Clear();
                treeView.BeginUpdate();
                foreach (UniformatEntry uniformatEntry in UniformatEntries)
                {
                    TreeNode parentNode = new TreeNode(uniformatEntry.Key + " - " + uniformatEntry.Note);
                    DataRow rw = GetDataRowByUniformatCode(uniformatEntry.Key);
                    // Every root gets a list even without a matching row, because CheckForDataRows
                    // removes any node missing from _treeRows without looking at its descendants.
                    if (!_treeRows.ContainsKey(parentNode))
                    {
                        _treeRows.Add(parentNode, new List<DataRow>());
                    }
                    if (rw != null)
                    {
                        _treeRows[parentNode].Add(rw);
                    }
                    AddChildNodes(uniformatEntry, parentNode);
                    treeView.Nodes.Add(parentNode);
                }
                // As in ViewGridRows, no category set counts as no filter.
                if (FilterDataByCategories && !string.IsNullOrEmpty(SelectedCategoryForFilter) && (!SelectedCategoryForFilter.Equals(GlobalParameters.All_CategoryName)))
                {
                    FilterOutNodes();
                }
                treeView.EndUpdate();

                // With no entries, or with every root filtered out, Nodes[0] throws and the empty
                // catch leaves nothing selected.
                treeView.SelectedNode = treeView.Nodes[0];
            } catch
            { 
            }
        }
        /// <summary>
        /// Removes each root whose subtree holds no row of the selected category, then prunes the
        /// children of the roots that stay. Only branches that lead to matching rows remain.
        /// </summary>
        private void FilterOutNodes()
        {
            for (int i = 0; i < treeView.Nodes.Count; i++)
            {
                if (treeView.Nodes.Count > 0 && treeView.Nodes[i] != null)
                {
                    //check if category is present in "child" data row
                    {
                        bool remove = CheckForDataRows(treeView.Nodes[i]);
                        if (remove)
                        {
                            if (_treeRows.ContainsKey(treeView.Nodes[i]))
                            {
                                _treeRows.Remove(treeView.Nodes[i]);
                            }
                            treeView.Nodes[i].Remove();
                            // Removal shifts the next sibling into index i, so i steps back to
                            // avoid skipping it.
                            i--;
                        }
                        if (!remove)
                        {
                            FilterOutNodes(treeView.Nodes[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same pruning to the children of one node, recursing into each child that
        /// stays.
        /// </summary>
        private void FilterOutNodes(TreeNode node)
        {
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                if (node.Nodes.Count > 0 && node.Nodes[i] != null)
                {
                    {
                        bool remove = CheckForDataRows(node.Nodes[i]);
                        if (remove)
                        {
                            if (_treeRows.ContainsKey(node.Nodes[i]))
                            {
                                _treeRows.Remove(node.Nodes[i]);
                            }
                            node.Nodes[i].Remove();
                            i--;
                        }
                        if (!remove)
                        {
                            FilterOutNodes(node.Nodes[i]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true, meaning remove, unless the node's own rows or any descendant's rows have a
        /// Category equal to SelectedCategoryForFilter; rows with an empty Category never match.
        /// For example, a node with no rows of its own stays when a grandchild's row has the
        /// selected category.
        /// </summary>
        private bool CheckForDataRows(TreeNode node)
        {
            if (!_treeRows.ContainsKey(node))
                return true;

            bool remove = true;
            // A copy of the node's own list, so the descendants' rows appended here stay out of
            // _treeRows.
            List<DataRow> rows = new List<DataRow>(_treeRows[node]);
            CollectAllDataRowsFromChildren(node, rows);

            foreach (DataRow unRow in rows)
            {
                if (!string.IsNullOrEmpty(unRow[GlobalParameters.Column_Category].ToString())
                   && unRow[GlobalParameters.Column_Category].ToString().Equals(SelectedCategoryForFilter)
                   )
                {
                    remove = false;
                    break;
                }
            }
            return remove;
        }
        /// <summary>
        /// Adds the rows of every descendant, depth first, skipping nodes that have no entry in
        /// _treeRows.
        /// </summary>
        private void CollectAllDataRowsFromChildren(TreeNode node, List<DataRow> rows)
        {
            foreach (TreeNode unNode in node.Nodes)
            {
                if (_treeRows.ContainsKey(unNode))
                {
                    rows.AddRange(_treeRows[unNode]);
                }
                if (unNode.Nodes.Count > 0)
                {
                    CollectAllDataRowsFromChildren(unNode, rows);
                }
            }
        }
        private void AddChildNodes(UniformatEntry unEntry, TreeNode parentNode)
        {
            // Children are always labeled 'Key - Note' and looked up by Key; the empty catch
            // ignores failures while the node is registered in _treeRows.
            foreach (UniformatEntry childEntry in unEntry.Childs)
            {
                TreeNode node = parentNode.Nodes.Add(childEntry.Key + " - " + childEntry.Note);
                DataRow rw = GetDataRowByUniformatCode(childEntry.Key);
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
                if (childEntry.Childs.Count > 0)
                {
                    AddChildNodes(childEntry, node);
                }
            }
        }
        public override void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Builds an empty table with each column's name, type and ReadOnly flag, which
            // ViewGridRows then fills.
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
            // Clearing the source first forces the grid to rebind to the new table.
            dataGridView.DataSource = null;
            dataGridView.DataSource = t;
        }
        /// <summary>
        /// Copies the node's rows into t. Rows of other categories are skipped when filtering is
        /// on, and deleted or detached rows are always skipped.
        /// </summary>
        public override void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow unRow in _treeRows[node])
                {
                    if (!string.IsNullOrEmpty(SelectedCategoryForFilter)
                    && !SelectedCategoryForFilter.Equals(GlobalParameters.All_CategoryName)
                    && FilterDataByCategories
                    )
                    {
                        // A row whose Category cannot be read, such as a deleted row or a table
                        // without that column, is skipped instead of failing the whole selection.
                        try
                        {
                            if (string.IsNullOrEmpty(unRow[GlobalParameters.Column_Category].ToString())
                               || !unRow[GlobalParameters.Column_Category].ToString().Equals(SelectedCategoryForFilter)
                               )
                            {
                                continue;
                            }
                        } catch
                        {
                            continue;
                        }
                    }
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
            // Child nodes are visited only when filtering is off, so with a category filter active
            // the grid shows just the selected node's own matching rows.
            if (string.IsNullOrEmpty(SelectedCategoryForFilter)
                || SelectedCategoryForFilter.Equals(GlobalParameters.All_CategoryName) || !FilterDataByCategories)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    ViewGridRows(t, childNode);
                }
            }
        }
    }
}
