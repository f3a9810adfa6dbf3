/*
 * Saves, loads and applies the sort order and row filters of a UcBidData's FilterAndSortControl,
 * and builds a row filter from a selected tree node. Settings travel as SortFilterSerialization
 * objects, which ApplicationData writes under a path of subfolder, category name and configuration
 * name. Loading and applying are separate steps: SetSortAndFilter reads a file and copies its
 * lists onto the control, and refreshes the UI only when asked. Most operations swallow
 * exceptions, so a missing file or a null control leaves the current state unchanged instead of
 * failing.
 */
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    public class SortFilterController
    {
        private string _appSubFolder = "SortingFilters";

        public string AppSubFolder
        {
            get { return _appSubFolder; }
            set { _appSubFolder = value; }
        }

        public SortFilterController(string appSubFolder)
        {
            // Overwrites the field's default, so every instance uses the subfolder the caller
            // passes in.
            _appSubFolder = appSubFolder;
        }

        public void SetRowFilter(UcBidData bidData, TreeNode node)
        {
            SetRowFilter(bidData, node, true);
        }
        /// <summary>
        /// The filter consists of the tags from the node up to, but not including, the root, so for
        /// root &gt; A &gt; B, selecting B gives B's tag and then A's. Selecting the root, or
        /// hitting an exception, clears the existing RowFilter, and clearSelect also empties Sort
        /// on both paths.
        /// </summary>
        public void SetRowFilter(UcBidData bidData, TreeNode node, bool clearSelect)
        {
            try
            {
                var fields = new System.Collections.Generic.List<BidBrowserTreeViewTag>();
                SetRowFilter(node, ref fields);
                if (fields.Count > 0)
                {
                    if (bidData.FilterAndSortControl != null)
                    {
                        bidData.FilterAndSortControl.RowFilter = fields.GetKeyValueList4RowFilter();
                        if (clearSelect)
                        {
                            bidData.FilterAndSortControl.Sort.Clear();
                        }
                    }
                    // Returning here skips the clearing below, and with a null control nothing
                    // changes at all.
                    return;
                }
            }
            catch { }
            if (bidData.FilterAndSortControl != null && bidData.FilterAndSortControl.RowFilter != null)
            {
                bidData.FilterAndSortControl.RowFilter.Clear();
            }
            if (clearSelect && bidData.FilterAndSortControl != null && bidData.FilterAndSortControl.Sort != null)
            {
                bidData.FilterAndSortControl.Sort.Clear();
            }
        }

        private void SetRowFilter(TreeNode node, ref System.Collections.Generic.List<BidBrowserTreeViewTag> fields)
        {
            // The parentless root contributes no tag, which ends the recursion. Tags that are not
            // BidBrowserTreeViewTag are added as null entries.
            if (node.Parent != null)
            {
                fields.Add(node.Tag as BidBrowserTreeViewTag);
                SetRowFilter(node.Parent, ref fields);
            }
        }

        public bool FromSelection = false;

        public void Serialize(string categoryName, string serializationName, UcBidData bidData)
        {
            var sfs = new SortFilterSerialization();
            // Stores the control's own list instances. A null FilterAndSortControl throws here
            // because neither Serialize overload catches.
            sfs.Sort = bidData.FilterAndSortControl.Sort;
            sfs.RowFilter = bidData.FilterAndSortControl.RowFilter;
            sfs.RowFilterGrid = bidData.FilterAndSortControl.RowFilterGrid;

            // serializationName is used as given, while Rename and Delete append .xml themselves,
            // so names used here must already carry the extension to refer to the same file.
            var fileName = Path.Combine(_appSubFolder, categoryName, serializationName);
            ApplicationData.SerializeXml(sfs, fileName);
        }
        public void Serialize(string fullPath, UcBidData bidData)
        {
            var sfs = new SortFilterSerialization();
            sfs.Sort = bidData.FilterAndSortControl.Sort;
            sfs.RowFilter = bidData.FilterAndSortControl.RowFilter;
            sfs.RowFilterGrid = bidData.FilterAndSortControl.RowFilterGrid;

            ApplicationData.SerializeXmlWithPath(sfs, fullPath);
        }

        /// <summary>
        /// Returns null when the file can't be read, holds another type, or any exception occurs.
        /// </summary>
        public SortFilterSerialization Deserialize(string categoryName, string serializationName)
        {
            try
            {
                var fileName = Path.Combine(_appSubFolder, categoryName, serializationName);
                return ApplicationData.DeserializeXml(typeof(SortFilterSerialization), fileName) as SortFilterSerialization;
            }
            catch (System.Exception)
            {

            }
            return null;
        }

        public SortFilterSerialization Deserialize(string sfsPath)
        {
            try
            {
                return ApplicationData.DeserializeXml(typeof(SortFilterSerialization), sfsPath) as SortFilterSerialization;
            }
            catch (System.Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Acts only when exactly one category name is given. Zero or several names, or a null set,
        /// do nothing.
        /// </summary>
        public void SetSortAndFilter_scrap(ref UcBidData bidData, System.Collections.Generic.HashSet<string> categoryNames, string serializationName)
        {
            try
            {
                if (categoryNames.Count == 1)
                {
                    var categoryName = categoryNames.FirstOrDefault();
                    SetSortAndFilter(ref bidData, categoryName, serializationName);
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Nothing changes if loading fails or the control is null. The saved RowFilter goes into
        /// both RowFilter and RowFilterForElements, and applyFilter adds CollectUiData followed by
        /// SetUiData.
        /// </summary>
        public virtual void SetSortAndFilter(ref UcBidData bidData, string categoryName, string serializationName, bool applyFilter = true)
        {
            try
            {
                var sfs = Deserialize(categoryName, serializationName);
                if (sfs != null && bidData.FilterAndSortControl != null)
                {
                    bidData.FilterAndSortControl.Sort = sfs.Sort;
                    bidData.FilterAndSortControl.RowFilter = sfs.RowFilter;
                    bidData.FilterAndSortControl.RowFilterForElements = sfs.RowFilter;
                    bidData.FilterAndSortControl.RowFilterGrid = sfs.RowFilterGrid;
                    if (applyFilter)
                    {
                        bidData.FilterAndSortControl.CollectUiData();
                        bidData.FilterAndSortControl.SetUiData();
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Loads the saved lists into the control without the CollectUiData and SetUiData refresh.
        /// </summary>
        public virtual void GetSortAndFilter(ref UcBidData bidData, string categoryName, string serializationName)
        {
            SetSortAndFilter(ref bidData, categoryName, serializationName, false);
        }

        /// <summary>
        /// Expects the sender to be the UcBidData and the first object to be a TreeNode, and also
        /// clears Sort.
        /// </summary>
        public void SetRowFilter(object sender, EltaTo.Revit.Extentions.Common.EventHandlers.ListOfObjectsEventArgs e)
        {
            var ucBidData = sender as UcBidData;
            var node = e.Objects[0] as System.Windows.Forms.TreeNode;

            SetRowFilter(ucBidData, node);

        }
        /// <summary>
        /// Both names get .xml appended under the subfolder and category, and failures are ignored.
        /// </summary>
        public void Rename(string categoryName, string oldConfigName, string configurationName)
        {
            try
            {
                string oldFileName = Path.Combine(_appSubFolder, categoryName, oldConfigName + ".xml");
                string newFileName = Path.Combine(_appSubFolder, categoryName, configurationName + ".xml");
                ApplicationData.RenameFile(oldFileName, newFileName);
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// Passes the .xml path to ApplicationData.GetFileName with the flag true, and any
        /// exception is ignored.
        /// </summary>
        public void Delete(string categoryName, string configurationName)
        {
            try
            {
                var fileName = Path.Combine(_appSubFolder, categoryName, configurationName + ".xml");
                ApplicationData.GetFileName(fileName, true);
            }
            catch (System.Exception)
            {

            }
        }
    }
}
