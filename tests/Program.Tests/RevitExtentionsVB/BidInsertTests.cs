/*
 * Tests the form that lists a category's elements from a DataSet for bid entry, groups them in a
 * tree by filter fields and writes edited parameter values back to the elements. The constructor
 * builds three doors with a Width parameter and a DataSet. Its Elements table holds id, element,
 * level and width, and its Parameters table names Width as the parameter column. Tests show the
 * form, use the tree, the grid and its menu items, and check the elements and exit codes. One test
 * isolates elements in the active view and checks what each way of closing leaves hidden.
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
    public class BidInsertTests
    {
        private readonly Document _doc = new Document();
        private readonly UIApplication _uiApp;
        private readonly Category _doors;
        private readonly List<FamilyInstance> _elements = new List<FamilyInstance>();
        private readonly DataSet _data = new DataSet();

        public BidInsertTests()
        {
            // The UI application uses the document's own application and has the same document
            // active, so the form works on the doors created here.
            _uiApp = new UIApplication(_doc.Application) { ActiveUIDocument = new UIDocument(_doc) };
            // This active view is the one the isolation test reads IsHidden from.
            _doc.ActiveView = new Autodesk.Revit.DB.View(_doc) { Name = "Plan" };
            _doors = _doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors);
            var width = new ExternalDefinition("Width", SpecTypeId.Length, System.Guid.NewGuid());

            DataTable elements = _data.Tables.Add("Elements");
            elements.Columns.Add("Id", typeof(int));
            elements.Columns.Add("ElementObject", typeof(Element));
            elements.Columns.Add("Level", typeof(string));
            elements.Columns.Add("Width", typeof(double));
            // Only columns named in the Parameters table are expected to be editable in the grid.
            _data.Tables.Add("Parameters").Columns.Add("Width", typeof(double));
            foreach (string level in new[] { "L1", "L1", "L2" })
            {
                var door = new FamilyInstance(_doc) { Category = _doors };
                // 800 / 304.8 converts 800 millimetres to feet (about 2.62), while the table row
                // holds the same width as 800.0 millimetres.
                door.AddParameter(width, StorageType.Double).Set(800 / 304.8);
                _elements.Add(door);
                // Two doors are on L1 and one is on L2, which gives two tree nodes below the root.
                elements.Rows.Add((int)door.Id.Value, door, level, 800.0);
            }
        }

        /// <summary>
        /// "Level" is the only filter field, and "Doors" becomes the title of the tree's root node.
        /// </summary>
        private FormElementsBidInsert NewForm() =>
            new FormElementsBidInsert(_uiApp, _data, _doors, new List<string> { "Level" }, "Doors");

        /// <summary>Shows the form and lets its Shown handler run while it is open.</summary>
        private static void Show(Form form)
        {
            form.Show();
            Application.DoEvents();
        }

        private static string[] ShownIds(FormElementsBidInsert form) =>
            form.dgElements.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Id"].Value.ToString()).ToArray();

        /// <summary>
        /// Searches only below the root node, where the filter values are.
        /// </summary>
        private static TreeNode Node(FormElementsBidInsert form, string text) =>
            form.tvFilterData.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == text);

        [Fact]
        public void TheCategorysElementsAreListedAndGroupedInTheTreeByTheFilterFields()
        {
            using (var form = NewForm())
            {
                Show(form);

                Assert.Equal("Doors", form.tvFilterData.Nodes[0].Text);
                Assert.Equal(new[] { "L1", "L2" }, form.tvFilterData.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(3, form.dgElements.Rows.Count);
                Assert.False(form.dgElements.Columns["Id"].Visible);
                Assert.False(form.dgElements.Columns["ElementObject"].Visible);

                form.tvFilterData.SelectedNode = Node(form, "L1");

                // Selecting L1 leaves the first two doors in the grid.
                Assert.Equal(_elements.Take(2).Select(e => e.Id.Value.ToString()), ShownIds(form));
            }
        }

        [Fact]
        public void AnEditedLengthCellIsWrittenToTheElementInInternalUnitsAndAClearedOneResetsIt()
        {
            using (var form = NewForm())
            {
                Show(form);
                DataGridViewCell cell = form.dgElements.Rows[0].Cells["Width"];
                form.dgElements.CurrentCell = cell;
                Parameter width = _elements[0].LookupParameter("Width");

                // 914.4 mm / 304.8 gives 3 feet written to the parameter, checked to 9 decimal
                // places.
                cell.Value = 914.4;
                Assert.Equal(3.0, width.AsDouble(), 9);

                // A cleared cell sets the parameter to 0.
                cell.Value = System.DBNull.Value;
                Assert.Equal(0.0, width.AsDouble());
            }
        }

        [Fact]
        public void OnlyTheParameterColumnsCanBeEdited()
        {
            using (var form = NewForm())
            {
                Show(form);

                Assert.False(form.dgElements.Rows[0].Cells["Width"].ReadOnly);
                Assert.True(form.dgElements.Rows[0].Cells["Level"].ReadOnly);
            }
        }

        /// <summary>
        /// With L2 selected the grid shows only the third door, so isolating from its row hides the
        /// two L1 doors. The adjust-view button is made visible before showing because one test
        /// clicks it.
        /// </summary>
        private FormElementsBidInsert ShowWithL2Isolated()
        {
            var form = NewForm();
            form.buttonAdjustView.Visible = true;
            Show(form);
            form.tvFilterData.SelectedNode = Node(form, "L2");
            form.dgElements.CurrentCell = form.dgElements.Rows[0].Cells["Level"];
            form.menuItemIsolateSelectedElementsInActiveView.PerformClick();
            return form;
        }

        [Fact]
        public void ClosingToAdjustTheViewKeepsTheIsolationAndFlagsTheInsertTabWhileOtherExitsUnhide()
        {
            Autodesk.Revit.DB.View view = _doc.ActiveView;

            var chooser = ShowWithL2Isolated();
            Assert.True(_elements[0].IsHidden(view) && _elements[1].IsHidden(view));
            // Choosing another category ends with ExitCode ChooseCategory and leaves no door
            // hidden.
            chooser.buttonSelectCategory.PerformClick();

            Assert.Equal(FormElementsBid.ExitCodes.ChooseCategory, chooser.ExitCode);
            Assert.False(_elements.Any(e => e.IsHidden(view)));

            var adjuster = ShowWithL2Isolated();
            // Leaving to adjust the view keeps the L1 doors hidden and sets AdjustView on the
            // insert controller.
            adjuster.buttonAdjustView.PerformClick();

            Assert.Equal(FormElementsBid.ExitCodes.AdjustView, adjuster.ExitCode);
            Assert.True(adjuster.ControlInsertElements.InsertElementsControler.AdjustView);
            Assert.True(_elements[0].IsHidden(view) && _elements[1].IsHidden(view));
            Assert.False(_elements[2].IsHidden(view));
        }

        [Fact]
        public void DistinctValuesKeepsTheFirstRowOfEachValueInTheSelectedColumn()
        {
            using (var form = NewForm())
            {
                Show(form);
                // The selected column decides which values count, not the row. Level holds L1, L1,
                // L2, so the first L1 row and the L2 row remain.
                form.dgElements.CurrentCell = form.dgElements.Rows[1].Cells["Level"];

                form.menuItemDistinctValues.PerformClick();

                Assert.Equal(new[] { _elements[0].Id.Value.ToString(), _elements[2].Id.Value.ToString() }, ShownIds(form));
            }
        }
    }
}
