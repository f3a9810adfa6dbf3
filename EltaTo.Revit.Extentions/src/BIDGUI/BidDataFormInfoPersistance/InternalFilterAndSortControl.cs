/*
 * Keeps the tree row filter, the cell filter and the sort state of a bid data grid, and rebuilds
 * the grid's rows from them. Each filter or sort step reads the rows now shown in dataGridView,
 * copies the rows it keeps into a fresh table from GetTmpTable, and shows that table through
 * ShowTmpTable. Along the way, _newOldRows links each shown row to the row it came from.
 * CollectUiData takes a snapshot before the grid is reloaded, and SetUiData must follow it to
 * replay that snapshot in order. Tree filtering goes through SetRowFilter and SetData, which
 * expand the tree along RowFilter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EltaTo.ElementExtentions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Common.EventHandlers;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.BIDGUI.Utils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Utilities;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  public class InternalFilterAndSortControl
  {
    public delegate void ListOfObjectsEventHandler(object sender, ListOfObjectsEventArgs e);

    public delegate bool ShowRow<T>(T x);

    public delegate void SortDataEventHandler(object sender, BidBrowserSortDataEventArgs e);

    private UcBidData _bidData;

    private List<KeyValue> _rowFilter = new List<KeyValue>();

    private List<KeyValue> _rowFilterForElements = new List<KeyValue>();


    /// <summary>
    /// Filled by TemporaryStoreVisibleElements, then replayed and cleared by
    /// TemporaryRestoreSeenElements.
    /// </summary>
    public List<ElementInfoCS> _seenRowsForRestore;
    /// <summary>
    /// Guard for SetData: once it is true, SetData returns at once until something resets it to
    /// false, as SetUiData does.
    /// </summary>
    public bool DataSettingsStarted = false;

    public List<string> Sort = new List<string>();

    /// <summary>
    /// Cell filter held as column-name and cell-text pairs. FilterByCells applies it, and
    /// CheckRowFilter tests rows against it together with RowFilter.
    /// </summary>
    public List<KeyValue> RowFilterGrid = new List<KeyValue>();
    public int ColumnIndex = -1;
    public int RowIndex = -1;
    /// <summary>
    /// The *Tmp fields hold the snapshot written by CollectUiData. SetUiData consumes them, then
    /// empties the three lists and nulls the grid state.
    /// </summary>
    public List<string> _sortTmp = new List<string>();
    public List<KeyValue> _rowFilterTmp = new List<KeyValue>();
    public List<KeyValue> _rowFilterGridTmp = new List<KeyValue>();
    public DataGridViewState _dgStateTmp;

    public bool SortTreeView = true;
    public bool _resetRowFilterGrid = false;

    public InternalFilterAndSortControl(UcBidData ucBidData)
    {
      this._bidData = ucBidData;
    }

    public UcBidData BidData
    {
      get { return _bidData; }
      set { _bidData = value; }
    }

    public List<KeyValue> RowFilter
    {
      get { return _rowFilter; }
      set { _rowFilter = value; }
    }

    public List<KeyValue> RowFilterForElements
    {
      get { return _rowFilterForElements; }
      set { _rowFilterForElements = value; }
    }


    public event ListOfObjectsEventHandler SetRowFilterEvent;
    public event SortDataEventHandler SortDataEvent;

    /// <summary>
    /// Call this before the grid is rebuilt. If the DataGridViewState capture fails, _dgStateTmp
    /// stays null, and SetUiData treats that as nothing to restore.
    /// </summary>
    public void CollectUiData()
    {
      try
      {
        _dgStateTmp = null;
        _dgStateTmp = new DataGridViewState(_bidData.dataGridView);
      }
      catch
      {
        _dgStateTmp = null;
      }

      _sortTmp = new List<string>();
      if (Sort != null)
      {
        _sortTmp = StringUtils.Clone(Sort);
      }
      _rowFilterTmp = new List<KeyValue>();
      if (RowFilter != null)
      {
        _rowFilterTmp = KeyValue.Clone(RowFilter);
      }
      _rowFilterGridTmp = new List<KeyValue>();
      if (RowFilterGrid != null)
      {
        _rowFilterGridTmp.AddRange(RowFilterGrid);
      }

      try
      {
        // Only the first selected cell is recorded. With no selection both indices become -1, so
        // SetUiData skips reselecting a cell.
        if (_bidData.dataGridView.SelectedCells != null && _bidData.dataGridView.SelectedCells.Count > 0)
        {
          ColumnIndex = _bidData.dataGridView.SelectedCells[0].ColumnIndex;
          RowIndex = _bidData.dataGridView.SelectedCells[0].RowIndex;
        }
        else
        {
          ColumnIndex = -1;
          RowIndex = -1;
        }
      }
      catch (Exception)
      {
        ColumnIndex = -1;
        RowIndex = -1;
      }
    }

    /// <summary>
    /// Replays the snapshot in a fixed order, each step working on the rows the previous step left:
    /// tree filter, cell filter, sort, current cell, grid state, then cell colouring.
    /// </summary>
    public void SetUiData()
    {
      try
      {
        try
        {
          if (_rowFilterTmp.Count > 0)
          {
            RowFilter = KeyValue.Clone(_rowFilterTmp);
            // SetData is guarded by DataSettingsStarted, so the flag is cleared first to let the
            // tree expand again along the restored RowFilter.
            DataSettingsStarted = false;
            SetData();
          }
        }
        catch
        {
        }

        try
        {
          if (_rowFilterGridTmp.Count > 0)
          {
            RowFilterGrid = KeyValue.Clone(_rowFilterGridTmp);
          }

          // This runs even when the snapshot held no cell filter, so a RowFilterGrid that is still
          // set is applied to the reloaded rows.
          if (RowFilterGrid.Count > 0)
          {
            FilterByCells(RowFilterGrid);
          }
        }
        catch
        {
        }

        if (_sortTmp.Count > 0)
        {
          Sort = StringUtils.Clone(_sortTmp);
          SortDataGridView(Sort);
        }

        // With the snapshot cleared, a second SetUiData without a new CollectUiData does not
        // reapply the saved tree filter or sort.
        _sortTmp = new List<string>();
        _rowFilterTmp = new List<KeyValue>();
        _rowFilterGridTmp = new List<KeyValue>();

        if (ColumnIndex >= 0 && RowIndex >= 0)
        {
          try
          {
            if (_bidData.dataGridView.Rows.Count > 0 && _bidData.dataGridView.Columns.Count > 0)
            {
              // Filtering can leave fewer rows, so the row index is clamped to the last row:
              // RowIndex 12 with 5 rows becomes 4. The column index is not clamped; an
              // out-of-range column throws, and the empty catch then skips reselection.
              if (_bidData.dataGridView.Rows.Count > 0 && RowIndex > _bidData.dataGridView.Rows.Count - 1)
              {
                RowIndex = _bidData.dataGridView.Rows.Count - 1;
              }
              _bidData.dataGridView.CurrentCell = _bidData.dataGridView.Rows[RowIndex].Cells[ColumnIndex];
            }
          }
          catch
          {
          }
        }

        try
        {
          if (_dgStateTmp != null)
          {
            _dgStateTmp.RestoreState(_bidData.dataGridView);
          }
        }
        catch
        {
        }
        _dgStateTmp = null;

        _bidData.dataGridView.Refresh();
        ColumnIndex = -1;
        RowIndex = -1;
        try
        {
          _bidData.ColorCells();
        }
        catch
        {
        }
      }
      catch (Exception)
      {
      }
      // This sits outside the outer try, so tree after-select handling is turned back on even when
      // restoring fails. TemporaryRestoreSeenElements may have turned it off.
      _bidData.ProceedTreeAfterSelect = true;
    }

    /// <summary>
    /// With no SortDataEvent subscriber, this sorts the current DataSource through its DefaultView,
    /// copies the rows into a fresh table in that order, and stores fields in Sort. With a
    /// subscriber, the handler gets the old table, the new table, the fields and the row map; Sort
    /// is left unchanged on that path. Any exception resets Sort to an empty list.
    /// </summary>
    public void SortDataGridView(List<string> fields)
    {
      try
      {
        DataTable dtOld = _bidData.dataGridView.DataSource as DataTable;
        _bidData._newOldRows.Clear();

        if (dtOld != null)
        {
          DataTable tmp = _bidData.GetTmpTable();

          if (this.SortDataEvent == null)
          {
            DataView dv = dtOld.DefaultView;
            dv.Sort = DataSetUtilities.GetSortString4DataView(fields);
            this.Sort = fields;
            foreach (DataRowView drv in dv)
            {
              DataRow newRow = tmp.NewRow();
              foreach (DataColumn dc in dtOld.Columns)
              {
                if (tmp.Columns.Contains(dc.ColumnName))
                  newRow[dc.ColumnName] = drv[dc.ColumnName];
              }
              tmp.Rows.Add(newRow);
              // Each sorted row is mapped to itself, so later filters treat the sorted copy as the
              // original row.
              _bidData._newOldRows.Add(newRow, newRow);
            }
          }
          else
          {
            BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(dtOld, tmp, fields, _bidData._newOldRows);
            SortDataEvent(this, args);
          }

          _bidData.ShowTmpTable(tmp);
        }
      }
      catch (Exception)
      {
        this.Sort = new List<string>();
      }
    }

    /// <summary>
    /// A column is satisfied if any pair naming it matches, and a row is kept only when every named
    /// column is satisfied. Example: pairs Level=L1, Level=L2, Category=Walls keep a row with Level
    /// L2 and Category Walls, and drop one with Category Doors. Values are compared as cell text.
    /// </summary>
    public void FilterByCells(List<KeyValue> filterData)
    {
      DataTable newTable = _bidData.GetTmpTable();

      Dictionary<int, bool> result = new Dictionary<int, bool>(filterData.Count);

      foreach (DataGridViewRow row in _bidData.dataGridView.Rows)
      {
        result.Clear();
        foreach (KeyValue kv in filterData)
        {
          DataGridViewColumn dc = _bidData.dataGridView.Columns[kv.Key];
          if (!result.ContainsKey(dc.Index))
          {
            result.Add(dc.Index, false);
          }
          if (row.Cells[dc.Index].Value.ToString() == kv.Value)
          {
            result[dc.Index] = true;
          }
        }
        bool allTrue = true;
        foreach (bool b in result.Values)
        {
          if (!b)
          {
            allTrue = false;
            break;
          }
        }
        // The shown row's map entry is replaced. A kept row's new copy maps to the same original,
        // a dropped row loses its entry, and a row not in the map counts as its own original.
        DataRow dr = ((DataRowView)row.DataBoundItem).Row;
        DataRow drOld = null;
        if (_bidData._newOldRows.ContainsKey(dr))
        {
          drOld = _bidData._newOldRows[dr];
          _bidData._newOldRows.Remove(dr);
        }
        else
        {
          drOld = dr;
        }
        if (allTrue)
        {
          DataRow newRow = newTable.NewRow();
          foreach (DataColumn dc in newTable.Columns)
          {
            newRow[dc.ColumnName] = dr[dc.ColumnName];
          }
          newTable.Rows.Add(newRow);
          _bidData._newOldRows.Add(newRow, drOld);
        }
      }
      _bidData.ShowTmpTable(newTable);
    }

    /// <summary>
    /// Uses the same rule as the KeyValue overload, but columns come from each cell's ColumnIndex,
    /// and values are compared with Equals rather than as text.
    /// </summary>
    public void FilterByCells(List<DataGridViewCell> cells)
    {
      DataTable newTable = _bidData.GetTmpTable();

      Dictionary<int, bool> result = new Dictionary<int, bool>(cells.Count);

      foreach (DataGridViewRow row in _bidData.dataGridView.Rows)
      {
        result.Clear();
        foreach (DataGridViewCell dgvc in cells)
        {
          if (!result.ContainsKey(dgvc.ColumnIndex))
          {
            result.Add(dgvc.ColumnIndex, false);
          }
          if (row.Cells[dgvc.ColumnIndex].Value.Equals(dgvc.Value))
          {
            result[dgvc.ColumnIndex] = true;
          }
        }
        bool allTrue = true;
        foreach (bool b in result.Values)
        {
          if (!b)
          {
            allTrue = false;
            break;
          }
        }
        DataRow dr = ((DataRowView)row.DataBoundItem).Row;
        DataRow drOld = null;
        if (_bidData._newOldRows.ContainsKey(dr))
        {
          drOld = _bidData._newOldRows[dr];
          _bidData._newOldRows.Remove(dr);
        }
        else
        {
          drOld = dr;
        }
        if (allTrue)
        {
          DataRow newRow = newTable.NewRow();
          foreach (DataColumn dc in newTable.Columns)
          {
            newRow[dc.ColumnName] = dr[dc.ColumnName];
          }
          newTable.Rows.Add(newRow);
          _bidData._newOldRows.Add(newRow, drOld);
        }
      }
      _bidData.ShowTmpTable(newTable);
    }

    /// <summary>
    /// Rebuilds the grid from the tree's first root for the given elements, starting with an empty
    /// row map. It then runs the tree after-select handler with null event data.
    /// </summary>
    public void ShowSelectedElements(List<ElementInfoCS> elements)
    {
      if (_bidData._newOldRows != null) _bidData._newOldRows.Clear();
      else _bidData._newOldRows = new Dictionary<DataRow, DataRow>();

      DataTable tmp = _bidData.GetTmpTable();

      _bidData.ViewGridRows(tmp, _bidData.treeView.Nodes[0], elements);
      _bidData.ShowTmpTable(tmp);
      BidData.InvokeTreeAfterSelectEventHandler(BidData.treeView, null);
    }

    /// <summary>
    /// Every shown row must already be in the row map, because the indexer throws for a missing
    /// key. A null showRow keeps no rows. Columns that fail to copy are skipped.
    /// </summary>
    public void FilterRows(ShowRow<object> showRow)
    {
      DataTable newTable = _bidData.GetTmpTable();

      foreach (DataGridViewRow row in _bidData.dataGridView.Rows)
      {
        DataRow dr = ((DataRowView)row.DataBoundItem).Row;
        DataRow drOld = _bidData._newOldRows[dr];
        _bidData._newOldRows.Remove(dr);
        if (showRow != null && showRow(dr))
        {
          DataRow newRow = newTable.NewRow();
          foreach (DataColumn dc in newTable.Columns)
          {
            try
            {
              newRow[dc.ColumnName] = dr[dc.ColumnName];
            }
            catch
            {
            }
          }
          newTable.Rows.Add(newRow);
          _bidData._newOldRows.Add(newRow, drOld);
        }
      }
      _bidData.ShowTmpTable(newTable);
    }

    /// <summary>
    /// Without subscribers, the tree filter is just cleared. With subscribers, the node is sent in
    /// a one-item list, with the bid data control as sender.
    /// </summary>
    public void SetRowFilter(TreeNode node)
    {
      if (SetRowFilterEvent != null)
      {
        ListOfObjectsEventArgs args = new ListOfObjectsEventArgs(new List<object>() { node });
        SetRowFilterEvent(_bidData, args);
      }
      else
      {
        RowFilter.Clear();
      }
    }

    /// <summary>
    /// Collects tags from node upward, deepest first, stopping before the root. For root &gt; A
    /// &gt; B, starting at B gives B's tag, then A's.
    /// </summary>
    public void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields)
    {
      if (node.Parent != null)
      {
        fields.Add(node.Tag as BidBrowserTreeViewTag);
        SetRowFilter(node.Parent, ref fields);
      }
    }

    /// <summary>
    /// Runs only once per reset of DataSettingsStarted, and only when the tree has exactly one
    /// root. If the RowFilter path is not fully found, RowFilter is replaced with an empty list and
    /// the root is selected.
    /// </summary>
    public void SetData()
    {
      if (DataSettingsStarted)
      {
        return;
      }
      DataSettingsStarted = true;
      if (BidData.treeView.Nodes == null)
      {
        return;
      }
      if (BidData.treeView.Nodes.Count != 1)
      {
        return;
      }
      bool allNodesFound = false;
      int index = 0;
      ExpandNodes(BidData.treeView.Nodes[0], ref index, ref allNodesFound);
      if (allNodesFound == false)
      {
        try
        {
          RowFilter = new List<KeyValue>();
          BidData.treeView.SelectedNode = BidData.treeView.Nodes[0];
          BidData.treeView.Focus();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Each RowFilter entry's Value is matched against child node text, one level per entry, and
    /// the node reached when the entries run out is selected. Example: [Level=L1, Category=Walls]
    /// expands root &gt; L1 &gt; Walls and selects Walls. An empty Value matches the caption
    /// returned for globalCaptionEmptyPlus. An empty RowFilter selects the root but leaves
    /// allNodesFound false.
    /// </summary>
    private void ExpandNodes(TreeNode node, ref int index, ref bool allNodesFound)
    {
      if (RowFilter.Count <= index)
      {
        BidData.treeView.SelectedNode = node;
        BidData.treeView.Focus();
        return;
      }
      bool childFound = false;
      foreach (TreeNode childNode in node.Nodes)
      {
        if (childNode.Text == RowFilter[index].Value.ToString() || (childNode.Text == TranslationUtilities.GetMessageText("globalCaptionEmptyPlus") && string.IsNullOrEmpty(RowFilter[index].Value.ToString())))
        {
          childNode.Expand();
          index = index + 1;
          allNodesFound = true;
          childFound = true;
          ExpandNodes(childNode, ref index, ref allNodesFound);
          break;
        }
      }
      if (!(childFound && allNodesFound))
      {
        allNodesFound = false;
      }
    }

    /// <summary>
    /// When a tree filter is waiting in _rowFilterTmp, tree after-select handling is switched off
    /// here, and SetUiData turns it back on.
    /// </summary>
    public void TemporaryRestoreSeenElements()
    {
      if (_seenRowsForRestore != null && _seenRowsForRestore.Count > 0)
      {
        FilterRowsByElementInfoList(_seenRowsForRestore.ToList());
        if (_rowFilterTmp.Count > 0)
        {
          BidData.ProceedTreeAfterSelect = false;
        }
        _seenRowsForRestore.Clear();
      }
    }

    public void TemporaryStoreVisibleElements()
    {
      _seenRowsForRestore = BidDataUtils.GetGridViewRowsElementInfos(BidData.dataGridView);
    }

    public void FilterRowsByElementInfoList(List<ElementInfoCS> elementInfoCS)
    {
      try
      {
        // Rows are matched through the element object stored in the ZALTEZAElementHid column, so this
        // depends on ElementInfoCS equality.
        FilterRows(a => elementInfoCS.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
      }
      catch { }
    }

    public List<KeyValue> GetDictionary(List<DataGridViewCell> cells)
    {
      List<KeyValue> res = new List<KeyValue>();
      foreach (DataGridViewCell c in cells)
      {
        res.Add(new KeyValue(c.OwningColumn.Name, c.Value.ToString()));
      }
      return res;
    }

    /// <summary>
    /// A row passes only if it matches both RowFilter and RowFilterGrid. Any exception counts as a
    /// failure.
    /// </summary>
    public bool CheckRowFilter(DataRow row, DataTable dt)
    {
      try
      {
        if (!CheckRowFilter(RowFilter, dt, row))
        {
          return false;
        }

        if (!CheckRowFilter(RowFilterGrid, dt, row))
        {
          return false;
        }

        return true;
      }
      catch (Exception)
      {
      }
      return false;
    }

    /// <summary>
    /// A null list accepts any row, and a key that is not a column of dt rejects it. Unlike
    /// FilterByCells, every pair must match here, so Level=L1 together with Level=L2 rejects every
    /// row.
    /// </summary>
    private bool CheckRowFilter(List<KeyValue> list, DataTable dt, DataRow row)
    {
      try
      {
        if (list != null)
        {
          foreach (KeyValue kv in list)
          {
            if (!dt.Columns.Contains(kv.Key))
            {
              return false;
            }
            if (row[kv.Key].ToString() != kv.Value)
            {
              return false;
            }
          }
        }
        return true;
      }
      catch (Exception)
      {
      }
      return false;
    }

    /// <summary>
    /// Compares strings from ElementInfoCS.GetValueString against every pair. An empty filter
    /// accepts any non-null element; a null element, or an exception, gives false.
    /// </summary>
    public bool CheckElement(List<KeyValue> rowFilter, ElementInfoCS elementInfoA)
    {
      try
      {
        if (elementInfoA != null)
        {
          foreach (KeyValue kv in rowFilter)
          {
            if (ElementInfoCS.GetValueString(elementInfoA, kv.Key) != kv.Value)
            {
              return false;
            }
          }
          return true;
        }
      }
      catch (Exception)
      {
      }
      return false;
    }
  }
}
