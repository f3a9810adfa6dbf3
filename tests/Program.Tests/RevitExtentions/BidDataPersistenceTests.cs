/*
 * Checks that the data browser's settings survive saving and reading back: chosen parameters,
 * chosen fields and groups, defaults on first use, group flags, fields listed for deletion, sort
 * and filters stored per category, row filters from a tree path, and filtering by cells.
 * ElementInfoBidDataController takes a grouping file and a parameters file. GetFilter gives the
 * filter that writes the choice and the choice as read. A second controller on the same files
 * reads back what the first wrote. SortFilterController stores and restores a UcBidData's sort and
 * filters; the last test shows the control in a form to filter its grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;
using ElementFilter = EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.ElementFilter;

namespace Program.Tests.RevitExtentions
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class BidDataPersistenceTests : UserFolders
    {
        /// <summary>
        /// Reads the filter and the current choice at once and returns the choice.
        /// </summary>
        private static ElementFilterSelected Read(ElementInfoBidDataController controller, out ElementFilter filter)
        {
            controller.GetFilter(out filter, out ElementFilterSelected selected);
            return selected;
        }

        [Fact]
        public void BidDataColumnsAndGroupingArePersistedAndReadBack()
        {
            // The constructor takes the grouping file first and the parameters file second.
            var controller = new ElementInfoBidDataController("grouping_Walls.xml", "sp_Walls.xml");
            controller.SaveSelectedParameters(new List<ParameterInfo> { new ParameterInfo("Fire Rating", StorageType.String, "globalCaptionFireRating") });

            // The first read gives the defaults: field "Level" in group "Common". The new field
            // and group are added after them and written back.
            ElementFilterSelected first = Read(controller, out ElementFilter filter);
            first.Fields.Add("Fire Rating");
            first.Groups.Add("Selected Parameters");
            filter.SerializeSelected(first);
            // A new controller on the same files must see the saved field with its group and
            // caption code, after the defaults.
            ElementFilterSelected reread = Read(new ElementInfoBidDataController("grouping_Walls.xml", "sp_Walls.xml"), out ElementFilter reloaded);

            Field fireRating = reloaded.Fields.Single(f => f.Name == "Fire Rating");
            Assert.Equal(new[] { "Selected Parameters" }, fireRating.GroupCollection);
            Assert.Equal("globalCaptionFireRating", fireRating.mlCode);
            Assert.Equal(new[] { "Level", "Fire Rating" }, reread.Fields);
            Assert.Equal(new[] { "Common", "Selected Parameters" }, reread.Groups);
        }

        [Theory]
        [InlineData("sp_Rooms.xml", "grouping_Rooms.xml", "Name", "Level")]
        [InlineData("sp_MEP Spaces.xml", "grouping_MEP Spaces.xml", "Name", "Level")]
        [InlineData("sp_Grids.xml", "grouping_Grids.xml", "Symbol", "Type")]
        [InlineData("sp_Walls.xml", "grouping_Walls.xml", "Mark", "Level")]
        public void FirstUseWritesDefaultsChosenByTheFileNames(string parametersFile, string groupingFile, string parameter, string field)
        {
            // InlineData lists the parameters file first, but the constructor takes the grouping
            // file first.
            var controller = new ElementInfoBidDataController(groupingFile, parametersFile);

            ElementFilterSelected selected = Read(controller, out _);

            Assert.Equal(new[] { parameter }, controller.LoadSelectedParameters().Select(p => p.Name));
            Assert.Equal(new[] { field }, selected.Fields);
            Assert.Equal(new[] { "Common" }, selected.Groups);
        }

        [Fact]
        public void FormDefaultsReplaceTheBuiltInOnesAndEmptyGroupsAreSkipped()
        {
            // The "Costs" group has no fields and is left out of the choice read below.
            var controller = new ElementInfoBidDataController("grouping_Doors.xml", "sp_Doors.xml")
            {
                FormDefaultParameters = new List<ParameterInfo> { ParameterInfo.GetTypeParameterInfo() },
                FormDefaultGrouping = new Dictionary<string, List<string>> { ["Host"] = new List<string> { "Host Mark" }, ["Costs"] = new List<string>() }
            };

            ElementFilterSelected selected = Read(controller, out _);

            Assert.Equal(new[] { "Type" }, controller.LoadSelectedParameters().Select(p => p.Name));
            Assert.Equal(new[] { "Host" }, selected.Groups);
            Assert.Equal(new[] { "Host Mark" }, selected.Fields);
        }

        [Fact]
        public void AStoredChoiceWithoutFieldsIsResetToLevelAndStored()
        {
            var controller = new ElementInfoBidDataController("grouping_Roofs.xml", "sp_Roofs.xml");
            Read(controller, out ElementFilter filter);
            // The stored choice has no fields but does have a group.
            filter.SerializeSelected(new ElementFilterSelected { Fields = new List<string>(), Groups = new List<string> { "Host" } });

            // Reading again resets the choice to Level/Common and writes it to the file, as the
            // next deserialize shows.
            Read(controller, out _);
            ElementFilterSelected stored = filter.DeserializeSelected();

            Assert.Equal(new[] { "Level" }, stored.Fields);
            Assert.Equal(new[] { "Common" }, stored.Groups);
        }

        [Fact]
        public void StoredGroupsGiveTheGroupFlagsWithCommonAlwaysIn()
        {
            // This controller has no files of its own. GetAgregattedGroups finds by name the
            // choice stored under "grouping_sp_Floors.xml".
            var controller = new ElementInfoBidDataController();
            var stored = new ElementInfoBidDataController("grouping_sp_Floors.xml", "sp_Floors.xml");
            Read(stored, out ElementFilter filter);
            filter.SerializeSelected(new ElementFilterSelected { Fields = new List<string> { "Host Mark" }, Groups = new List<string> { "Host", "Mechanical" } });

            // Common is added to the stored Host and Mechanical; with getAllGroups the result
            // holds every group available for floors.
            Assert.Equal(ElementFieldGroups.Common | ElementFieldGroups.Host | ElementFieldGroups.Mechanical, controller.GetAgregattedGroups("sp_Floors.xml"));
            Assert.Equal(ElementFieldGroups.Common | ElementFieldGroups.Architectural | ElementFieldGroups.Host | ElementFieldGroups.Mechanical | ElementFieldGroups.Costs | ElementFieldGroups.Assembly,
                controller.GetAgregattedGroups("sp_Floors.xml", getAllGroups: true));

            // Fields stored without groups: the groups come from the fields alone, Common included only if a field is in it.
            filter.SerializeSelected(new ElementFilterSelected { Fields = new List<string> { "Host Mark", "BID_Phase" }, Groups = new List<string>() });
            // With no stored groups, Host comes from "Host Mark" and Costs from "BID_Phase";
            // Common is missing because neither field is in it.
            Assert.Equal(ElementFieldGroups.Host | ElementFieldGroups.Costs, controller.GetAgregattedGroups("sp_Floors.xml"));
        }

        [Fact]
        public void SelectedFieldsWithoutAParameterOfTheirNameAreListedForDeletion()
        {
            var controller = new ElementInfoController("_ElementInfoData.xml");

            // The choice was read before the new one was written, so it still holds only the
            // default "Level".
            controller.GetFilter(out ElementFilter filter, out ElementFilterSelected selected);
            filter.SerializeSelected(new ElementFilterSelected { Fields = new List<string> { "Level", "Mark", "Phase" }, Groups = new List<string>() });

            Assert.Equal(new[] { "Level" }, selected.Fields);
            // "Mark" has a matching parameter and stays. The lowercase "level" does not match
            // "Level", so "Level" and "Phase" are listed.
            Assert.Equal(new[] { "Level", "Phase" }, controller.CheckFilterSelected4Delete(new List<ParameterInfo> { ParameterInfo.GetMarkParameterInfo(), new ParameterInfo("level", StorageType.String, "") }));
        }

        /// <summary>
        /// Turns each pair into "Key=Value" so lists of pairs can be compared as text.
        /// </summary>
        private static string[] Texts(List<KeyValue> list) => list.Select(kv => kv.Key + "=" + kv.Value).ToArray();

        [Fact]
        public void SortAndFiltersOfTheBrowserAreStoredPerCategoryAndReadBack()
        {
            var controller = new SortFilterController("SortingFilters");
            var browser = new UcBidData();
            browser.FilterAndSortControl.Sort = new List<string> { "Level", "Mark" };
            browser.FilterAndSortControl.RowFilter = new List<KeyValue> { new KeyValue("Category", "Walls") };
            browser.FilterAndSortControl.RowFilterGrid = new List<KeyValue> { new KeyValue("Mark", "A") };

            // The browser's sort and filters are stored under the category "Walls" in the given
            // file.
            controller.Serialize("Walls", "Shell.xml", browser);
            var reopened = new UcBidData();
            controller.GetSortAndFilter(ref reopened, "Walls", "Shell.xml");
            var otherCategory = new UcBidData();
            controller.GetSortAndFilter(ref otherCategory, "Doors", "Shell.xml");

            Assert.Equal(new[] { "Level", "Mark" }, reopened.FilterAndSortControl.Sort);
            Assert.Equal(new[] { "Category=Walls" }, Texts(reopened.FilterAndSortControl.RowFilter));
            // RowFilterForElements is filled with the same pairs as RowFilter when read back.
            Assert.Equal(new[] { "Category=Walls" }, Texts(reopened.FilterAndSortControl.RowFilterForElements));
            Assert.Equal(new[] { "Mark=A" }, Texts(reopened.FilterAndSortControl.RowFilterGrid));
            // Nothing was stored for "Doors", so its sort stays empty.
            Assert.Empty(otherCategory.FilterAndSortControl.Sort);
        }

        [Fact]
        public void ATreePathBecomesTheRowFilterTopLevelFirstAndTheRootClearsIt()
        {
            var controller = new SortFilterController("SortingFilters");
            var browser = new UcBidData();
            // The root node has no tag, unlike its children.
            var root = new TreeNode("All");
            var walls = new TreeNode("Walls") { Tag = new BidBrowserTreeViewTag { FieldName = "Category", Value = "Walls" } };
            var level = new TreeNode("L1") { Tag = new BidBrowserTreeViewTag { FieldName = "Level", Value = "L1" } };
            root.Nodes.Add(walls);
            walls.Nodes.Add(level);
            browser.FilterAndSortControl.Sort = new List<string> { "Mark" };

            // Choosing the L1 node builds the filter from its path, top level first, skips the
            // untagged root and clears the sort.
            controller.SetRowFilter(browser, level);
            Assert.Equal(new[] { "Category=Walls", "Level=L1" }, Texts(browser.FilterAndSortControl.RowFilter));
            Assert.Empty(browser.FilterAndSortControl.Sort);

            // Choosing the root clears the row filter.
            controller.SetRowFilter(browser, root);
            Assert.Empty(browser.FilterAndSortControl.RowFilter);
        }

        [Fact]
        public void CellFiltersKeepRowsMatchingAnyValueOfAColumnAndEveryFilteredColumn()
        {
            var table = new DataTable();
            table.Columns.Add("Level");
            table.Columns.Add("Mark");
            foreach (var (levelName, mark) in new[] { ("L1", "A"), ("L1", "B"), ("L2", "A"), ("L2", "C") })
            {
                table.Rows.Add(levelName, mark);
            }
            // The browser is docked in a shown form, and DoEvents handles pending messages, so the
            // grid is live before filtering.
            var browser = new UcBidData { Dock = DockStyle.Fill };
            browser.BidDataHolder.DataTable = table;
            var form = new Form();
            form.Controls.Add(browser);
            form.Show();
            try
            {
                browser.ShowTmpTable(table.Copy());
                Application.DoEvents();

                // Two values for Mark count as either one; Level is a second column and must match
                // too. So L1 A is dropped and L2 A and L2 C stay.
                browser.FilterAndSortControl.FilterByCells(new List<KeyValue> { new KeyValue("Mark", "A"), new KeyValue("Mark", "C"), new KeyValue("Level", "L2") });

                var shown = (DataTable)browser.dataGridView.DataSource;
                Assert.Equal(new[] { "L2 A", "L2 C" }, shown.Rows.Cast<DataRow>().Select(r => r["Level"] + " " + r["Mark"]));
                // Each shown row still leads back to the row it was copied from.
                Assert.All(shown.Rows.Cast<DataRow>(), r => Assert.Equal(r["Mark"], browser._newOldRows[r]["Mark"]));
            }
            finally
            {
                // Closes the form even when an assert fails.
                form.Close();
            }
        }
    }
}
