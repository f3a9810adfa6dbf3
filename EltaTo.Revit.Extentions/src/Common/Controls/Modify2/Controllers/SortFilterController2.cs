/*
 * Builds and fills the data grid behind the openings browser, and saves, loads, renames and
 * deletes sort and filter settings as XML files under an application-data subfolder.
 * ShowDataTableOpenings first makes an empty table schema with GetTmpTable, then ShowTmpTable
 * binds a filled table to a DataGridView and styles it. The two controllers turn a selected tree
 * node into a row filter by collecting the tags of the node and its ancestors. They copy Sort,
 * RowFilter and RowFilterGrid between a BidBrowserModify2 and a SortFilterSerialization2 record,
 * which is what gets written to and read from disk.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System;
using System.Windows.Forms;

using EltaTo.Utilities;
using EltaTo.Revit.Extentions.Common.EventHandlers;
using EltaTo.ElementExtentions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.Extentions.Common.Controls.Modify3.Classes;
using ApplicationData = EltaTo.Utilities.AppDomainUtils.ApplicationData;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers {
	public class ShowDataTableOpenings : OpeningsTreeViewInvisbleGroupingFields, IDislapayDataTable {
		/// <summary>
		/// Returns a table with columns but no rows. Group fields come first and are read-only; a
		/// group field is skipped if the source table lacks it or it is in InvisibleGroupingFields.
		/// The other columns follow, and a name already added is not added twice.
		/// </summary>
		public System.Data.DataTable GetTmpTable(System.Data.DataTable dataTable, List<string> groupFields, List<string> visibleColumns) {
			System.Data.DataTable t = new System.Data.DataTable();
			foreach (string grpField in groupFields) {
				if (dataTable.Columns.Contains(grpField) && !this.InvisibleGroupingFields.Contains(grpField) && !t.Columns.Contains(grpField)) {
					System.Data.DataColumn c = t.Columns.Add(grpField, dataTable.Columns[grpField].DataType);
					c.ReadOnly = true;
				}
			}
			// With a null list, every source column that is not a group field is copied. Invisible
			// group fields stay out in this case as well.
			if (visibleColumns != null) {
				foreach (string visibleField in visibleColumns) {
					if (dataTable.Columns.Contains(visibleField, true) && !groupFields.Contains(visibleField) && !t.Columns.Contains(visibleField, true)) {
						System.Data.DataColumn c = t.Columns.Add(visibleField, dataTable.Columns[visibleField].DataType);
					}
				}
			} else {
				foreach (System.Data.DataColumn dc in dataTable.Columns) {
					if (!groupFields.Contains(dc.ColumnName) && !t.Columns.Contains(dc.ColumnName)) {
						System.Data.DataColumn c = t.Columns.Add(dc.ColumnName, dc.DataType);
					}
				}
			}
			return t;
		}
		/// <summary>
		/// When false, ShowTmpTable drops rows whose ZALTEZARowVisible flag is false before
		/// binding.
		/// </summary>
		public bool showHostRows = true;
		/// <summary>
		/// Removes hidden rows, assigns the table to the DataSource
		/// and sets tooltips, styles and column widths.
		/// </summary>
		public void ShowTmpTable(System.Data.DataTable t, bool RefreshDataNeeded, DataGridView dataGridView, List<String> _groupFields, System.Data.DataTable _dataTable, ParameterDataManager ParameterData, EventHandler DataSourceChanged, Dictionary<String, int> _columnsWidths) {
			// A false flag skips the whole refresh and leaves the grid bound to its current
			// source.
			if (RefreshDataNeeded == false) {
				RefreshDataNeeded = true;
				return;
			}
			// The grid is unbound before rows are removed, so it does not track each removal.
			dataGridView.DataSource = null;
			GC.Collect();
			if (!showHostRows && t != null && t.Rows.Count > 0) {
				// The loop runs from the last row down, so removing a row does not shift the
				// indices still to be visited.
				for (var irow = t.Rows.Count - 1; irow >= 0; irow--) {
					try {
						if (t.Columns.Contains("ZALTEZARowVisible")) {
							bool hidden = (bool)t.Rows[irow]["ZALTEZARowVisible"] == false;
							if (hidden) {
								t.Rows.Remove(t.Rows[irow]);
							}
						} else {
							// Without an ZALTEZARowVisible column every row is removed once host rows
							// are hidden.
							t.Rows.Remove(t.Rows[irow]);
						}
					} catch (Exception) {
						// A row whose flag cannot be read as a bool, for example a DBNull value
						// that fails the cast, is removed as well.
						t.Rows.Remove(t.Rows[irow]);
						continue;
					}
				}
			}
			dataGridView.DataSource = t;
			if (ParameterData != null) {
				ParameterData.SetToolTips(ref dataGridView);
			}
			// Visible group columns get a pale yellow background. The check runs against
			// _dataTable, so the column is assumed to exist in the bound table too.
			foreach (string grpField in _groupFields) {
				if (_dataTable.Columns.Contains(grpField) && !InvisibleGroupingFields.Contains(grpField)) {
					dataGridView.Columns[grpField].DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 128);
				}
			}
			// Saved widths only apply to columns that the bound table actually has.
			foreach (string s in _columnsWidths.Keys) {
				if (dataGridView.Columns.Contains(s)) {
					dataGridView.Columns[s].Width = _columnsWidths[s];
				}
			}
			// The handler runs after tooltips, colours and widths are set, with the grid as
			// sender.
			if (DataSourceChanged != null) {
				DataSourceChanged(dataGridView, new EventArgs());
			}
		}
	}
	public class SortFilterController2 {
		public bool FromSelection;
		/// <summary>
		/// Relative root for the XML files; the constructor replaces the "SFS" default.
		/// </summary>
		string _appSubFolder = "SFS";
		public string AppSubFolder {
			get { return _appSubFolder; }
			set { _appSubFolder = value; }
		}
		public SortFilterController2(string appSubFolder) {
			_appSubFolder = appSubFolder;
		}
		public void SetRowFilter(BidBrowserModify2 bidBrowser, TreeNode node) {
			this.SetRowFilter(bidBrowser, node, true);
		}
		/// <summary>
		/// On success the browser's RowFilter becomes the ancestor-tag filter. If no tags were
		/// collected, for example because the root node was selected, or if any exception is
		/// thrown, the filter is cleared. In both cases Sort is cleared only when clearSelect is
		/// true.
		/// </summary>
		public void SetRowFilter(BidBrowserModify2 bidBrowser, TreeNode node, bool clearSelect) {
			try {
				List<BidBrowserTreeViewTag> fields = new List<BidBrowserTreeViewTag>();
				SetRowFilter(node, ref fields);
				if (fields.Count > 0) {
					bidBrowser.RowFilter = DataSetUtilities.GetKeyValueList4RowFilter(fields);
					if (clearSelect) {
						bidBrowser.Sort.Clear();
					}
					return;
				}
			} catch {
			}
			bidBrowser.RowFilter.Clear();
			if (clearSelect) {
				bidBrowser.Sort.Clear();
			}
		}
		/// <summary>
		/// Adds tags from the given node up to, but not including, the root. For Root &gt; A &gt; B
		/// with B selected, the list becomes [B tag, A tag]. A tag of another type is added as
		/// null.
		/// </summary>
		void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields) {
			if (node.Parent != null) {
				fields.Add(node.Tag as BidBrowserTreeViewTag);
				SetRowFilter(node.Parent, ref fields);
			}
		}
		/// <summary>
		/// The saved record refers to the browser's own lists. The file path is
		/// AppSubFolder/categoryName/serializationName, with no extension added.
		/// </summary>
		public void Serialize(string categoryName, string serializationName, BidBrowserModify2 bidBrowser) {
			SortFilterSerialization2 sortFilter = new SortFilterSerialization2();
			sortFilter.Sort = bidBrowser.Sort;
			sortFilter.RowFilter = bidBrowser.RowFilter;
			sortFilter.RowFilterGrid = bidBrowser.RowFilterGrid;
			String fnTotal = Path.Combine(_appSubFolder, categoryName, serializationName);
			ApplicationData.SerializeXml(sortFilter, fnTotal);
		}
		/// <summary>
		/// Same content, but written to an explicit path instead of one under AppSubFolder.
		/// </summary>
		public void Serialize(string fullPath, BidBrowserModify2 bidBrowser) {
			ApplicationData.SerializeXmlWithPath(new SortFilterSerialization2() {
				Sort = bidBrowser.Sort,
				RowFilter = bidBrowser.RowFilter,
				RowFilterGrid = bidBrowser.RowFilterGrid
			}, fullPath);
		}
		/// <summary>
		/// Any read or cast failure gives null, so callers treat null as "no saved settings".
		/// </summary>
		public SortFilterSerialization2 Deserialize(string categoryName, string serializationName) {
			try {
				string fnTotal = Path.Combine(_appSubFolder, categoryName, serializationName);
				return ApplicationData.DeserializeXml(typeof(SortFilterSerialization2), fnTotal) as SortFilterSerialization2;
			} catch (Exception) {
			}
			return null;
		}
		public SortFilterSerialization2 Deserialize(string sfsPath) {
			try {
				return ApplicationData.DeserializeXml(typeof(SortFilterSerialization2), sfsPath) as SortFilterSerialization2;
			} catch (Exception) {
			}
			return null;
		}
		/// <summary>
		/// Acts only when exactly one category is given; zero or several categories do nothing, and
		/// a null set is swallowed by the catch.
		/// </summary>
		public void SetSortAndFilter_scrap(ref BidBrowserModify2 bidBrowser, HashSet<string> categoryNames, string serializationName) {
			try {
				if (categoryNames.Count == 1) {
					string categoryName = categoryNames.FirstOrDefault();
					this.SetSortAndFilter(ref bidBrowser, categoryName, serializationName);
				}
			} catch (Exception) {
			}
		}
		/// <summary>
		/// The three lists are assigned before CollectUiData and SetUiData run. A missing file
		/// leaves the browser unchanged.
		/// </summary>
		public virtual void SetSortAndFilter(ref BidBrowserModify2 bidBrowser, string categoryName, string serializationName) {
			try {
				var sortFilter = Deserialize(categoryName, serializationName);
				if (sortFilter != null) {
					bidBrowser.Sort = sortFilter.Sort;
					bidBrowser.RowFilter = sortFilter.RowFilter;
					bidBrowser.RowFilterGrid = sortFilter.RowFilterGrid;
					bidBrowser.CollectUiData();
					bidBrowser.SetUiData();
				}
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Event form: only the first object in e.Objects is used as the tree node, and Sort is
		/// cleared.
		/// </summary>
		public void SetRowFilter(object sender, ListOfObjectsEventArgs e) {
			BidBrowserModify2 bidBrowserModify2 = sender as BidBrowserModify2;
			TreeNode treeNode = e.Objects[0] as TreeNode;
			SetRowFilter(bidBrowserModify2, treeNode);
		}
		/// <summary>
		/// Unlike Serialize and Deserialize, Rename and Delete add ".xml" to the configuration
		/// name.
		/// </summary>
		public void Rename(string categoryName, string oldConfigName, string configurationName) {
			try {
				string fnOld = Path.Combine(_appSubFolder, categoryName, oldConfigName + ".xml");
				string fnNew = Path.Combine(_appSubFolder, categoryName, configurationName + ".xml");
				ApplicationData.RenameFile(fnOld, fnNew);
			} catch (Exception) {
			}
		}
		public void Delete(string categoryName, string configurationName) {
			try {
				// The .xml path is handed to ApplicationData.GetFileName with true, and failures
				// are ignored.
				string fn = Path.Combine(_appSubFolder, categoryName, configurationName + ".xml");
				ApplicationData.GetFileName(fn, true);
			} catch (Exception) {
			}
		}
	}
	/// <summary>
	/// Mirrors SortFilterController2, but it reads TreeViewTag node tags and has no path-based
	/// Serialize or Deserialize. Its SetSortAndFilter is not virtual.
	/// </summary>
	public class SortFilterControllerOpenings {
		public bool FromSelection;
		string _appSubFolder = "SFS";
		public SortFilterControllerOpenings(string appSubFolder) {
			_appSubFolder = appSubFolder;
		}
		public void SetRowFilter(BidBrowserModify2 bidBrowser, TreeNode node) {
			this.SetRowFilter(bidBrowser, node, true);
		}
		public void SetRowFilter(BidBrowserModify2 bidBrowser, TreeNode node, bool clearSelect) {
			try {
				List<TreeViewTag> fields = new List<TreeViewTag>();
				SetRowFilter(node, ref fields);
				if (fields.Count > 0) {
					bidBrowser.RowFilter = DataSetUtilities.GetKeyValueList4RowFilter(fields);
					if (clearSelect) {
						bidBrowser.Sort.Clear();
					}
					return;
				}
			} catch {
			}
			bidBrowser.RowFilter.Clear();
			if (clearSelect) {
				bidBrowser.Sort.Clear();
			}
		}
		/// <summary>
		/// Same walk to the root as in SortFilterController2, collecting TreeViewTag values.
		/// </summary>
		void SetRowFilter(TreeNode node, ref List<TreeViewTag> fields) {
			if (node.Parent != null) {
				fields.Add(node.Tag as TreeViewTag);
				SetRowFilter(node.Parent, ref fields);
			}
		}
		public void Serialize(string categoryName, string serializationName, BidBrowserModify2 bidBrowser) {
			SortFilterSerialization2 sortFilter = new SortFilterSerialization2();
			sortFilter.Sort = bidBrowser.Sort;
			sortFilter.RowFilter = bidBrowser.RowFilter;
			sortFilter.RowFilterGrid = bidBrowser.RowFilterGrid;
			String fnTotal = Path.Combine(_appSubFolder, categoryName, serializationName);
			ApplicationData.SerializeXml(sortFilter, fnTotal);
		}
		public SortFilterSerialization2 Deserialize(string categoryName, string serializationName) {
			try {
				string fnTotal = Path.Combine(_appSubFolder, categoryName, serializationName);
				return ApplicationData.DeserializeXml(typeof(SortFilterSerialization2), fnTotal) as SortFilterSerialization2;
			} catch (Exception) {
			}
			return null;
		}
		/// <summary>
		/// Applies settings only when the set holds exactly one category name.
		/// </summary>
		public void SetSortAndFilter_scrap(ref BidBrowserModify2 bidBrowser, HashSet<string> categoryNames, string serializationName) {
			try {
				if (categoryNames.Count == 1) {
					string categoryName = categoryNames.FirstOrDefault();
					this.SetSortAndFilter(ref bidBrowser, categoryName, serializationName);
				}
			} catch (Exception) {
			}
		}
		public void SetSortAndFilter(ref BidBrowserModify2 bidBrowser, string categoryName, string serializationName) {
			try {
				var sortFilter = Deserialize(categoryName, serializationName);
				if (sortFilter != null) {
					bidBrowser.Sort = sortFilter.Sort;
					bidBrowser.RowFilter = sortFilter.RowFilter;
					bidBrowser.RowFilterGrid = sortFilter.RowFilterGrid;
					bidBrowser.CollectUiData();
					bidBrowser.SetUiData();
				}
			} catch (Exception) {
			}
		}
		public void SetRowFilter(object sender, ListOfObjectsEventArgs e) {
			BidBrowserModify2 bidBrowserModify2 = sender as BidBrowserModify2;
			TreeNode treeNode = e.Objects[0] as TreeNode;
			SetRowFilter(bidBrowserModify2, treeNode);
		}
		/// <summary>
		/// Renames categoryName/old.xml to categoryName/new.xml under AppSubFolder and ignores
		/// failures.
		/// </summary>
		public void Rename(string categoryName, string oldConfigName, string configurationName) {
			try {
				string fnOld = Path.Combine(_appSubFolder, categoryName, oldConfigName + ".xml");
				string fnNew = Path.Combine(_appSubFolder, categoryName, configurationName + ".xml");
				ApplicationData.RenameFile(fnOld, fnNew);
			} catch (Exception) {
			}
		}
		public void Delete(string categoryName, string configurationName) {
			try {
				string fn = Path.Combine(_appSubFolder, categoryName, configurationName + ".xml");
				ApplicationData.GetFileName(fn, true);
			} catch (Exception) {
			}
		}
	}
	/// <summary>
	/// XML record of one saved configuration. The parameterless constructor and public fields let
	/// XmlSerializer write and rebuild it.
	/// </summary>
	public class SortFilterSerialization2 {
		public SortFilterSerialization2() { }
		public List<String> Sort;
		public List<KeyValue> RowFilter;
		public List<KeyValue> RowFilterGrid;
		/// <summary>
		/// An element passes only if every RowFilter pair matches its value string exactly. For
		/// example, {Level, "L1"} accepts "L1" but rejects "l1", because != compares strings by
		/// ordinal, case-sensitive rules. An empty RowFilter accepts every element, while a null
		/// RowFilter or a failed lookup returns false.
		/// </summary>
		public bool CheckElement(ElementInfoCS elementInfoA) {
			try {
				foreach (KeyValue kv in this.RowFilter) {
					string valueString = ElementInfoCS.GetValueString(elementInfoA, kv.Key);
					if (valueString != kv.Value) {
						return false;
					}
				}
				return true;
			} catch (Exception) {
			}
			return false;
		}
	}
}
