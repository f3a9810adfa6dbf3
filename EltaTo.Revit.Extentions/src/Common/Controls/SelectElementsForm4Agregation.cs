/*
 * Extends the base element-selection dialog for aggregation by adding a boolean Total column to
 * the grid of selected parameters. A Total cell can be edited only when the matching column of the
 * element table holds doubles, and res_Quantity is ticked when the grid is set up and when it is
 * added. The constructor keeps the element table, whose column types drive these checks, and then
 * reconfigures the grid. Ticks are written into each parameter's key-value list, and the grid
 * restores them from that list. Because selection is cell-based, rows are collected from selected
 * cells, moved as a block by copying and reinserting data rows, and passed between the available
 * and selected tables.
 */
using Ac.Mui;
using EltaTo.Wpf.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    public class SelectElementsForm4Agregation : SelectElementsForm
    {
        /// <summary>
        /// Element table whose column data types decide which parameters may be totalled; it is
        /// read by setup and by the edit guard.
        /// </summary>
        private DataTable _allElements;
        public SelectElementsForm4Agregation(Dictionary<string, ElementExtentions.ParameterInfo> allParameters, Dictionary<string, ElementExtentions.ParameterInfo> commonParameters, List<ElementExtentions.ParameterInfo> selectedParameters, ref DataTable allElements)
            : base(allParameters, commonParameters, selectedParameters)
        {
            this.Width += 100;
            // This must be assigned before the setup call, because setup looks up column types in
            // this table.
            _allElements = allElements;
            InitSelectElementsForm(this);
        }

        #region Функционал строк


        /// <summary>
        /// Условия разрешения поднятия строки выше 
        /// </summary>
        protected override bool CanMoveUp()
        {
            // Moving up is refused as soon as any selected row is already first, so the whole
            // block moves or none of it does.
            List<DataGridViewRow> selectedRows = GetSelectedRows();
            if (selectedRows.Count == 0)
            {
                return false;
            }
            foreach (var selectedRow in selectedRows)
            {
                if (selectedRow.Index == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Условия разрешения опускания строки ниже
        /// </summary>
        protected override bool CanMoveDown()
        {
            List<DataGridViewRow> selectedRows = GetSelectedRows();
            if (selectedRows.Count == 0)
            {
                return false;
            }
            foreach (var selectedRow in selectedRows)
            {
                // The check is against the grid's last row, which keeps every moved row inside the
                // grid.
                if (selectedRow.Index == dgSelected.RowCount - 1)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Опускание строки ниже
        /// </summary>
        protected override void btMoveDown_Click(object sender, EventArgs e)
        {
            if (!CanMoveDown())
            {
                return;
            }
            List<DataGridViewRow> selectedRows = GetSelectedRows();

            // Finds the smallest selected index. The list follows the order of the selected cells,
            // not of the rows, so its first entry is not necessarily the topmost row.
            int firstScrollindex = selectedRows[0].Index;
            for (int i = 0; i < selectedRows.Count; i++)
            {
                if (firstScrollindex > selectedRows[i].Index)
                {
                    firstScrollindex = selectedRows[i].Index;
                }
            }

            List<int> selectedIndexes = new List<int>();
            foreach (var selectedRow in selectedRows)
            {
                selectedIndexes.Add(selectedRow.Index);
            }
            //Сортируем по убыванию, чтобы не было затыков
            selectedIndexes = selectedIndexes.OrderByDescending(x => x).ToList();

            foreach (int ind in selectedIndexes)
            {
                // The row is rebuilt field by field into a fresh row from the same table, and the
                // original is deleted before the copy is inserted.
                DataRow movedRow = selected.Rows[ind];
                DataRow rowCopy = selected.NewRow();
                foreach (DataColumn column in movedRow.Table.Columns)
                {
                    rowCopy[column.ColumnName] = movedRow[column.ColumnName];
                }
                movedRow.Delete();
                // Once movedRow is deleted, its lower neighbour slides up to ind, so inserting at ind
                // + 1 puts the copy below it. For example, moving row 3 puts it at 4.
                selected.Rows.InsertAt(rowCopy, ind + 1);
            }
            // Re-selects the Description cell of each moved row at its new index and scrolls so
            // that the block's top row stays at the top of the view.
            dgSelected.ClearSelection();
            foreach (int ind in selectedIndexes)
            {
                dgSelected.Rows[ind + 1].Cells["Description"].Selected = true;
            }
            dgSelected.FirstDisplayedScrollingRowIndex = firstScrollindex + 1;
        }


        /// <summary>
        /// Поднятие строки выше
        /// </summary>
        protected override void btMoveUp_Click(object sender, EventArgs e)
        {
            if (!CanMoveUp())
            {
                return;
            }
            List<DataGridViewRow> selectedRows = GetSelectedRows();

            int firstScrollindex = selectedRows[0].Index;
            for (int i = 0; i < selectedRows.Count; i++)
            {
                if (firstScrollindex > selectedRows[i].Index)
                {
                    firstScrollindex = selectedRows[i].Index;
                }
            }

            List<int> selectedIndexes = new List<int>();
            foreach (var selectedRow in selectedRows)
            {
                selectedIndexes.Add(selectedRow.Index);
            }
            //Сортируем по возростанию, чтобы не было затыков
            selectedIndexes.Sort();

            foreach (int ind in selectedIndexes)
            {
                DataRow movedRow = selected.Rows[ind];
                DataRow rowCopy = selected.NewRow();
                foreach (DataColumn column in movedRow.Table.Columns)
                {
                    rowCopy[column.ColumnName] = movedRow[column.ColumnName];
                }
                movedRow.Delete();
                // Once movedRow is deleted, inserting at ind - 1 puts the copy above its former upper
                // neighbour.
                selected.Rows.InsertAt(rowCopy, ind - 1);
            }
            dgSelected.ClearSelection();
            foreach (int ind in selectedIndexes)
            {
                // Each moved row now sits one index higher, so its Description cell is re-selected
                // at ind - 1 and the view scrolls up by one.
                dgSelected.Rows[ind - 1].Cells["Description"].Selected = true;
            }
            dgSelected.FirstDisplayedScrollingRowIndex = firstScrollindex - 1;
        }

        /// <summary>
        /// Получение выбранных строк
        /// </summary>
        private List<DataGridViewRow> GetSelectedRows()
        {
            // In cell-selection mode one row can contribute several selected cells, so the set
            // collapses them to one entry per row.
            HashSet<DataGridViewRow> rows = new HashSet<DataGridViewRow>();
            foreach (DataGridViewCell cell in dgSelected.SelectedCells)
            {
                rows.Add(cell.OwningRow);
            }
            return rows.ToList();
        }
        #endregion

        /// <summary>
        /// Decides edit permission per cell. A Total cell is cancelled for res_Quantity and allowed
        /// only when the element table's column of that name is typed double. Any other boolean
        /// column is editable, and everything else is cancelled.
        /// </summary>
        protected override void dgSelected_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (dgSelected.Columns[e.ColumnIndex].Name == "Total")
            {
                var parameterInfo = dgSelected.Rows[e.RowIndex].Cells["ParameterInfo"].Value as ElementExtentions.ParameterInfo;
                if (parameterInfo != null)
                {
                    if (parameterInfo.Name == "res_Quantity")
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (_allElements.Columns[parameterInfo.Name].DataType == typeof(double))
                    {
                        e.Cancel = false;
                        return;
                    }
                }
            }
            else if (dgSelected.Columns[e.ColumnIndex].ValueType == typeof(bool))
            {
                e.Cancel = false;
                return;
            }
            e.Cancel = true;
        }

        protected override void dgSelected_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewRow row = dgSelected.Rows[e.RowIndex];
                var parameterInfo = row.Cells["ParameterInfo"].Value as ElementExtentions.ParameterInfo;
                if (parameterInfo != null)
                {
                    // The list is copied into a local because a property cannot be passed by ref.
                    // The updated list is then assigned back so that the parameter keeps the new
                    // Total value.
                    var tempKeyValueList = parameterInfo.KeyValueList;
                    if (dgSelected.Columns[e.ColumnIndex].Name == "Total")
                    {
                        // The cell value is stored as text, so a ticked box is kept as the bool's
                        // string form.
                        ElementExtentions.StorageClasses.KeyValue.AddItem(ref tempKeyValueList, "Total", row.Cells[e.ColumnIndex].Value.ToString());
                        parameterInfo.KeyValueList = tempKeyValueList;
                    }
                }
            }
            catch { }
        }
        protected void InitSelectElementsForm(SelectElementsForm f)
        {
            if (f.dgSelected.DataSource is DataTable t)
            {
                // Total is added to the bound table itself, so it travels with the data rows that
                // are moved, added and removed.
                t.Columns.Add("Total", typeof(bool));

                f.dgSelected.SelectionMode = DataGridViewSelectionMode.CellSelect;
                // The grid is left editable, but every column is locked except Total, so only
                // Total cells can be edited, under the rules in the edit guard.
                f.dgSelected.ReadOnly = false;
                foreach (DataGridViewColumn column in f.dgSelected.Columns)
                {
                    column.ReadOnly = true;
                }
                f.dgSelected.Columns["Total"].ReadOnly = false;
                f.dgSelected.Columns["Total"].HeaderText = Localization.GetString("globalCaptionTotal");

                foreach (DataGridViewRow row in f.dgSelected.Rows)
                {
                    try
                    {
                        var parameterInfo = row.Cells["ParameterInfo"].Value as ElementExtentions.ParameterInfo;
                        if (parameterInfo != null)
                        {
                            if (parameterInfo.Name == "res_Quantity")
                            {
                                row.Cells["Total"].ReadOnly = true;
                                row.Cells["Total"].Value = true;
                            }
                            // This check runs after the res_Quantity branch and resets read-only
                            // from the column type. A double-typed res_Quantity cell becomes
                            // writable here, but the edit guard still cancels its edits.
                            if (_allElements.Columns[parameterInfo.Name].DataType.ToString() == "System.Double")
                            {
                                row.Cells["Total"].ReadOnly = false;
                            }
                            else
                            {
                                row.Cells["Total"].ReadOnly = true;
                            }
                            // Restores a tick stored earlier in the parameter's key-value list, so
                            // the Total choices survive reopening the form.
                            if (ElementExtentions.StorageClasses.KeyValue.GetItemValueAsBoolean(parameterInfo.KeyValueList, "Total"))
                            {
                                row.Cells["Total"].Value = true;
                            }
                        }
                    }
                    catch { }
                }
                // The ParameterInfo and Name columns stay in the table for lookups but are hidden
                // from the user.
                f.dgSelected.Columns["ParameterInfo"].Visible = false;
                f.dgSelected.Columns["Name"].Visible = false;
            }
        }
        protected override void btRemove_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> selectedRows = GetSelectedRows();
            foreach (DataGridViewRow or in selectedRows)
            {
                DataRow selectedDataRow = ((DataRowView)(or).DataBoundItem).Row;
                // With the common-parameters filter on, only parameters listed in commonParameters
                // return to the available list. The others are still deleted from the selected
                // list and are not re-added.
                if (!checkBoxCommonParameters.Checked || commonParameters.Keys.Contains((string)selectedDataRow["Name"]))
                {
                    DataRow newRow = available.NewRow();
                    InitRowData(ref newRow, ref selectedDataRow);
                    available.Rows.Add(newRow);
                }
                selectedDataRow.Delete();
            }
        }

        protected override void btAdd_Click(object sender, EventArgs e)
        {
            // Walks the selection from the last entry down, so deleting rows from the available
            // table does not shift the positions still to be visited.
            for (int i = dgAvailable.SelectedRows.Count - 1; i >= 0; i--)
            {
                DataRow selectedDataRow = ((DataRowView)(dgAvailable.SelectedRows[i]).DataBoundItem).Row;
                DataRow newRow = selected.NewRow();
                InitRowData(ref newRow, ref selectedDataRow);
                selected.Rows.Add(newRow);
                // res_Quantity is ticked on arrival, and its tick is also saved into the
                // parameter's key-value list, matching what an edit of Total would store.
                if (newRow["Name"].ToString() == "res_Quantity")
                {
                    newRow["Total"] = true;
                    if (newRow["ParameterInfo"] is ElementExtentions.ParameterInfo parameterInfo)
                    {
                        var tempKeyValueList = parameterInfo.KeyValueList;
                        ElementExtentions.StorageClasses.KeyValue.AddItem(ref tempKeyValueList, "Total", newRow["Total"].ToString());
                        parameterInfo.KeyValueList = tempKeyValueList;
                    }
                }
                selectedDataRow.Delete();
            }
            // After the rows are added, the selected grid's selection-change handler is invoked
            // directly.
            dgSelected_SelectionChanged(sender, e);
        }
    }
}
