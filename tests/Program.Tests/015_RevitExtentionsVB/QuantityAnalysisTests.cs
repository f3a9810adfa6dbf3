using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.VB;
using Xunit;

namespace Program.Tests._015_RevitExtentionsVB
{
    public class QuantityAnalysisTests
    {
        private static AnalyzeQuantities Analysis()
        {
            var elements = new DataTable("Elements");
            elements.Columns.Add("Id", typeof(int));
            elements.Columns.Add("Name");
            elements.Columns.Add("Level");
            elements.Rows.Add(1, "Door: 80", "Level 1");
            elements.Rows.Add(2, "Door: 80", "Level 1");
            elements.Rows.Add(3, "Door: 90", "Level 1");
            elements.Rows.Add(4, "Door: 80", "Level 2");

            var categories = new zaltezaChoosedCategories();
            categories.GroupingFields.Add(new zaltezaChoosedCategoryGroupingField { FieldName = "Level" });
            var analysis = new AnalyzeQuantities { categoriesAndGroups = categories };
            analysis._dsData.Tables.Add(elements);
            return analysis;
        }

        [Fact]
        public void ElementsAreCountedByGroupingValueAndName()
        {
            AnalyzeQuantities analysis = Analysis();

            analysis.CountElements();

            DataTable counts = analysis._dsData.Tables["ElementCounts"];
            Assert.Equal(new[] { "Level", "Door: 80", "Door: 90" }, counts.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            DataRow level1 = counts.Select("[Level]='Level 1'").Single();
            DataRow level2 = counts.Select("[Level]='Level 2'").Single();
            Assert.Equal(new object[] { "Level 1", 2, 1 }, level1.ItemArray);
            Assert.Equal(new object[] { "Level 2", 1, DBNull.Value }, level2.ItemArray);
        }

        [Fact]
        public void ACountCellLeadsBackToTheElementsItCounts()
        {
            AnalyzeQuantities analysis = Analysis();
            using (var grid = new DataGridView())
            {
                grid.Columns.Add("Level", "Level");
                grid.Columns.Add("Door: 80", "Door: 80");
                grid.Rows.Add("Level 1", 2);

                string filter = analysis.categoriesAndGroups.GetDataGridCellFilter(grid.Rows[0].Cells[1]);

                var view = new DataView(analysis._dsData.Tables["Elements"], filter, "Id", DataViewRowState.CurrentRows);
                Assert.Equal(new[] { 1, 2 }, view.Cast<DataRowView>().Select(r => (int)r["Id"]));
            }
        }
    }
}
