/*
 * Drives the quantity analysis window end to end over a small model of four doors on two levels,
 * checking the count table, the filter tree, selection and isolation in the model, legend output,
 * regrouping, section boxes and category changes. The constructor builds the model and seeds the
 * chosen categories and grouping fields. OpenForm runs the analysis core through loading, counting
 * and filling its data set before handing it to the form, so every test starts from the same
 * counted table. Helpers read grid rows by their Level value, and AnswerCheckListDialog answers
 * the modal check-list dialogs the form opens.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.VB;
using Xunit;

namespace Program.Tests.RevitExtentionsVB
{
    public class QuantityAnalysisTests
    {
        private readonly Document _doc = new Document();
        private readonly UIApplication _uiApp;
        private readonly Level _level1;
        private readonly Level _level2;
        private readonly FamilySymbol _typeA;
        private readonly FamilySymbol _typeB;
        /// <summary>
        /// The tests index this list, so the order matters: 0 and 1 are type A on L1, 2 is type B
        /// on L1, and 3 is type A on L2.
        /// </summary>
        private readonly List<FamilyInstance> _doors = new List<FamilyInstance>();
        /// <summary>
        /// Carries the categories to count and the fields to group by; the core and the form are
        /// both given this same instance.
        /// </summary>
        private readonly zaltezaChoosedCategories _categories = new zaltezaChoosedCategories();

        public QuantityAnalysisTests()
        {
            // Later tests read the model selection and the active view through this UI document
            // and the document's ActiveView.
            _uiApp = new UIApplication(_doc.Application) { ActiveUIDocument = new UIDocument(_doc) };
            _doc.ActiveView = new Autodesk.Revit.DB.View(_doc) { Name = "Plan" };
            // The elevations 0 and 10 are what the section box test's expected Z range is measured
            // against.
            _level1 = new Level(_doc) { Name = "L1", Elevation = 0 };
            _level2 = new Level(_doc) { Name = "L2", Elevation = 10 };
            var family = new Family(_doc) { Name = "Door" };
            _typeA = new FamilySymbol(_doc) { Name = "A", Family = family };
            _typeB = new FamilySymbol(_doc) { Name = "B", Family = family };
            Category doors = _doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            // Yields the counts the tests expect: L1 holds two of A and one of B, and L2 holds one
            // of A and none of B.
            foreach (var (type, level) in new[] { (_typeA, _level1), (_typeA, _level1), (_typeB, _level1), (_typeA, _level2) })
                _doors.Add(new FamilyInstance(_doc) { Category = doors, LevelId = level.Id, Symbol = type });

            _categories.CategoryIds.Add(doors.Id);
            // Level is the only grouping field until the grouping test adds RoomNumber through the
            // dialog.
            _categories.GroupingFields.Add(new zaltezaChoosedCategoryGroupingField { FieldName = "Level" });
        }

        /// <summary>
        /// selectedIds carries a model selection as a table of Id rows; with null the form opens on
        /// the whole count.
        /// </summary>
        private FormAnalyseQuantity OpenForm(DataTable selectedIds = null)
        {
            // Loading, counting and filling run in this order before the form is constructed, so
            // the grid and tree are filled as soon as it shows.
            var core = new AnalyzeQuantities { _uiApp = _uiApp, categoriesAndGroups = _categories };
            core.LoadElementsFromModel();
            core.CountElements();
            core.FillGlobalDataSet();
            var form = new FormAnalyseQuantity(core, _categories, "Quantities", selectedIds);
            form.Show();
            // Lets queued window messages run once, so events raised by Show are handled before
            // the assertions read the controls.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Maps every column name to the row's cell text; Single throws unless exactly one row
        /// carries the level, and Convert.ToString turns an empty cell into "", which is how L2's
        /// missing Door: B count reads.
        /// </summary>
        private static Dictionary<string, string> Row(DataGridView grid, string level)
        {
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Level"].Value == level);
            return grid.Columns.Cast<DataGridViewColumn>().ToDictionary(c => c.Name, c => System.Convert.ToString(row.Cells[c.Index].Value));
        }

        [Fact]
        public void TheFormCountsTheChosenCategorysElementsPerTypeForEachGroupingValue()
        {
            using (var form = OpenForm())
            {
                // The grouping field comes first, followed by one column per type, named by family
                // and type joined by a colon.
                Assert.Equal(new[] { "Level", "Door: A", "Door: B" }, form.dgData.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(new Dictionary<string, string> { ["Level"] = "L1", ["Door: A"] = "2", ["Door: B"] = "1" }, Row(form.dgData, "L1"));
                Assert.Equal(new Dictionary<string, string> { ["Level"] = "L2", ["Door: A"] = "1", ["Door: B"] = "" }, Row(form.dgData, "L2"));

                TreeNode root = form.tvFilterData.Nodes[0];
                // The root has one child per distinct grouping value.
                Assert.Equal(new[] { "L1", "L2" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        /// <summary>
        /// Like Row, this needs exactly one row with the level, so it cannot be used once
        /// regrouping splits L1 into several rows.
        /// </summary>
        private static DataGridViewCell Cell(DataGridView grid, string level, string column) =>
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Level"].Value == level).Cells[column];

        private static string[] ShownLevels(FormAnalyseQuantity form) =>
            form.dgData.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Level"].Value).ToArray();

        [Fact]
        public void TheModelSelectionNarrowsTheCountsOnlyWhenFewerThanTenElementsArePassed()
        {
            // A one-row table naming door 3, the only element on L2.
            var one = new DataTable();
            one.Columns.Add("Id", typeof(int));
            one.Rows.Add((int)_doors[3].Id.Value);
            // Clone copies only the Id column, so ten holds just the ten rows added below, all
            // naming the same door; that row count leaves the counts unnarrowed even though only
            // one element is named.
            var ten = one.Clone();
            for (int i = 0; i < 10; i++)
                ten.Rows.Add((int)_doors[3].Id.Value);

            using (var form = OpenForm(one))
                Assert.Equal(new[] { "L2" }, ShownLevels(form));
            using (var form = OpenForm(ten))
                Assert.Equal(new[] { "L1", "L2" }, ShownLevels(form));
        }

        [Fact]
        public void ATreeNodeFiltersTheCountsToItsGroup()
        {
            using (var form = OpenForm())
            {
                // Setting SelectedNode raises the tree's selection events, which apply the filter
                // without a click.
                form.tvFilterData.SelectedNode = form.tvFilterData.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "L2");

                Assert.Equal(new[] { "L2" }, ShownLevels(form));
                // The row-count label reports the rows left after filtering, which is one here.
                Assert.Equal("1", form.labeNumberOfRowsValue.Text);
            }
        }

        [Fact]
        public void RemovingTheFilterShowsEveryCountRowAgain()
        {
            using (var form = OpenForm())
            {
                // Making a cell current gives miFilterBySelectedData its value to filter on, here
                // L2 in the Level column.
                form.dgData.CurrentCell = Cell(form.dgData, "L2", "Level");
                form.miFilterBySelectedData.PerformClick();
                Assert.Equal(new[] { "L2" }, ShownLevels(form));

                form.miRemoveFilter.PerformClick();

                Assert.Equal(new[] { "L1", "L2" }, ShownLevels(form));
            }
        }

        [Fact]
        public void ASelectedCountCellStandsForItsRowInTheModelAndIsolatesOnlyItsOwnElementsUntilTheFormCloses()
        {
            // Captured before the form opens, so selection and visibility are checked against the
            // same UI document and view.
            UIDocument uiDoc = _uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.View view = _doc.ActiveView;
            var form = OpenForm();
            // Although the current cell is the Door: B count, the whole L1 row is selected: doors
            // 0, 1 and 2 of both types. Ordering by id makes the comparison independent of
            // selection order.
            form.dgData.CurrentCell = Cell(form.dgData, "L1", "Door: B");

            Assert.Equal(new[] { _doors[0].Id, _doors[1].Id, _doors[2].Id }, uiDoc.Selection.GetElementIds().OrderBy(id => id.Value));

            // Isolation narrows further, to the cell's own elements: door 2 alone stays visible,
            // while the rest of its row and door 3 on L2 are hidden.
            form.miIsolateSelected.PerformClick();

            Assert.False(_doors[2].IsHidden(view));
            Assert.True(new[] { _doors[0], _doors[1], _doors[3] }.All(d => d.IsHidden(view)));

            // The form is not wrapped in using here, so this Close is what ends the isolation
            // checked next.
            form.Close();

            Assert.False(_doors.Any(d => d.IsHidden(view)));
        }

        [Fact]
        public void TheTableIsWrittenIntoALegendRowByRowThroughArrayedCopiesOfTheSelectedTexts()
        {
            // The test runs in a legend view made active, with three text notes selected in it,
            // and asserts that the legend button is enabled under these conditions.
            var legend = new Autodesk.Revit.DB.View(_doc) { Name = "Legend", ViewType = ViewType.Legend };
            _doc.ActiveView = legend;
            // Notes at X 0, 1 and 2 on one line, one for each grid column: Level and the two door
            // types.
            var texts = Enumerable.Range(0, 3).Select(x => TextNote.Create(_doc, legend.Id, new XYZ(x, 0, 0), "?", ElementId.InvalidElementId)).ToList();
            _uiApp.ActiveUIDocument.Selection.SetElementIds(texts.Select(t => t.Id).ToList());

            using (var form = OpenForm())
            {
                Assert.True(form.buttonUpdateLegend.Enabled);
                form.ArrayTableToolStripMenuItem.PerformClick();
            }

            // Reads the legend back as lines. Notes are grouped by Y rounded to six places so that
            // near-equal heights merge, the top line comes first, and each line's texts are joined
            // left to right by X.
            var lines = new FilteredElementCollector(_doc, legend.Id).OfClass(typeof(TextNote)).Cast<TextNote>()
                .GroupBy(t => System.Math.Round(t.Coord.Y, 6)).OrderByDescending(g => g.Key)
                .Select(g => string.Join("|", g.OrderBy(t => t.Coord.X).Select(t => t.Text)));
            // Two lines, one per count row, with empty cells as empty texts.
            Assert.Equal(new[] { "L1|2|1", "L2|1|" }, lines);
        }

        /// <summary>Sets the checks of the next check-list dialog the form opens and confirms it.</summary>
        private static void AnswerCheckListDialog(Form owner, System.Action<CheckedListBox> answer)
        {
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
            // loop of the dialog opened by the next click. It must be started before that click,
            // because the click does not return until the dialog closes.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // The dialog is any open form other than the owner that holds a check list; until
                // one appears, the tick returns and polling goes on every 50 ms.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != owner && f.Controls.OfType<CheckedListBox>().Any());
                if (dialog == null)
                    return;
                // Stopped before answering, so a later tick cannot act on the same dialog again.
                timer.Stop();
                answer(dialog.Controls.OfType<CheckedListBox>().Single());
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void ConfiguringTheGroupingRecountsTheElementsByTheNewFieldsAndRebuildsTheTree()
        {
            // Rooms go on doors 0 and 1 only, both type A on L1, so regrouping splits L1 into a
            // row with a room and a row without one.
            var room = new Autodesk.Revit.DB.Architecture.Room(_doc);
            room.get_Parameter(BuiltInParameter.ROOM_NUMBER).Set("101");
            _doors[0].Room = room;
            _doors[1].Room = room;

            using (var form = OpenForm())
            {
                AnswerCheckListDialog(form, list => list.SetItemChecked(list.Items.IndexOf("RoomNumber"), true));
                form.buttonConfigureGrouping.PerformClick();

                Assert.Equal(new[] { "Level", "RoomNumber", "Door: A", "Door: B" }, form.dgData.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // Rows are compared cell by cell because L1 now appears twice. Door 2 with no room
                // gives L1|||1, doors 0 and 1 in room 101 give L1|101|2|, and door 3 gives L2||1|.
                Assert.Equal(new[] { "L1|||1", "L1|101|2|", "L2||1|" },
                    form.dgData.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => System.Convert.ToString(c.Value)))));
                TreeNode level1 = form.tvFilterData.Nodes[0].Nodes[0];
                level1.Expand();
                // A missing room number shows in the tree as <Empty>, listed before 101.
                Assert.Equal(new[] { "<Empty>", "101" }, level1.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void WithTheDynamicSectionBoxOnATreeNodeCutsThe3DViewsBoxToTheLevelsOfItsElements()
        {
            var view3D = new View3D(_doc) { Name = "3D" };
            // The box spans Z -50 to 50, wider than both levels, so the cut can be seen.
            view3D.SetSectionBox(new BoundingBoxXYZ { Min = new XYZ(-5, -5, -50), Max = new XYZ(5, 5, 50) });
            _doc.ActiveView = view3D;

            using (var form = OpenForm())
            {
                // Checked before the node is selected, since the box is cut when the selection
                // changes.
                form.checkBoxDynamicSectionBox.Checked = true;
                form.tvFilterData.SelectedNode = form.tvFilterData.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "L1");
            }

            BoundingBoxXYZ box = view3D.GetSectionBox();
            // With L1 at elevation 0 and L2 at 10, the box now runs from Z -1 to 9, while X and Y
            // keep their ±5.
            Assert.True(box.Min.IsAlmostEqualTo(new XYZ(-5, -5, -1)) && box.Max.IsAlmostEqualTo(new XYZ(5, 5, 9)));
        }

        [Fact]
        public void ChoosingAnotherCategoryReloadsTheCountsWithItsElements()
        {
            Category windows = _doc.Settings.Categories.get_Item(BuiltInCategory.OST_Windows);
            var family = new Family(_doc) { Name = "Window" };
            var type = new FamilySymbol(_doc) { Name = "W1", Family = family };
            // One window of type W1 on L2 gives the new category its only count.
            new FamilyInstance(_doc) { Category = windows, LevelId = _level2.Id, Symbol = type };

            using (var form = OpenForm())
            {
                AnswerCheckListDialog(form, list =>
                {
                    // Windows are checked and doors unchecked, so the reload counts windows alone.
                    list.SetItemChecked(list.Items.IndexOf(windows.Name), true);
                    list.SetItemChecked(list.Items.IndexOf(_doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors).Name), false);
                });

                form.buttonSelectCategory.PerformClick();

                // The door columns are gone, not merely emptied.
                Assert.Equal(new[] { "Level", "Window: W1" }, form.dgData.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(new[] { "L2" }, ShownLevels(form));
            }
        }
    }
}
