using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.VB;
using Xunit;

namespace Program.Tests._015_RevitExtentionsVB
{
    public class RowFilterTests
    {
        private static DataTable Counts()
        {
            var table = new DataTable("ElementCounts");
            table.Columns.Add("Level");
            table.Columns.Add("Doors", typeof(int));
            table.Rows.Add("Level 1", 2);
            table.Rows.Add("Owner's level", 3);
            table.Rows.Add(DBNull.Value, 4);
            return table;
        }

        [Fact]
        public void AValueWithAQuoteMatchesItsOwnRowOnly()
        {
            var view = new DataView(Counts(), MyDataSet.GetString4RowFilter("Level", "Owner's level"), "", DataViewRowState.CurrentRows);

            Assert.Equal(3, Assert.Single(view.Cast<DataRowView>())["Doors"]);
        }

        [Fact]
        public void AnEmptyGroupingValueMatchesTheRowsWithoutAValue()
        {
            string filter = MyDataSet.GetString4RowFilter("Level", DBNull.Value);
            var view = new DataView(Counts(), filter, "", DataViewRowState.CurrentRows);

            Assert.Equal("[Level] IS NULL", filter);
            Assert.Equal(4, Assert.Single(view.Cast<DataRowView>())["Doors"]);
        }

        [Fact]
        public void FilteringBySelectedCellsKeepsTheirValuesWithinTheFilterAlreadySet()
        {
            DataTable counts = Counts();
            counts.Rows.Add("Level 1", 5);
            counts.DefaultView.RowFilter = "[Doors] > 2";
            using (var form = new Form())
            using (var grid = new DataGridView { DataSource = counts })
            {
                form.Controls.Add(grid);
                form.Show();
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells["Doors"].Value == 5).Cells["Level"].Selected = true;
                var menuItem = new ToolStripMenuItem();

                MyDataSet.FilterBySelectedData(ref menuItem, grid);

                Assert.Equal(5, Assert.Single(counts.DefaultView.Cast<DataRowView>())["Doors"]);
            }
        }
    }
}
