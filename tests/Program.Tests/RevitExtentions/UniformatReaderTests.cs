/*
 * Tests of reading a tab-separated classification file into the browser control of
 * UniformatClassificationForm. They cover the tree of levels, the table of codes, filtering by a
 * chosen category, and the rows listed for a node. The constructor writes the file to a fresh temp
 * folder for each test, and Dispose deletes it. Each test opens a form, finds its browser, and
 * closes the form in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.UniformatClasificationReader.BidBrowserController;
using EltaTo.Revit.Extentions.UniformatClasificationReader.Forms;
using Xunit;
namespace Program.Tests.RevitExtentions
{
    public class UniformatReaderTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so every test instance gets a folder
        /// of its own.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public UniformatReaderTests()
        {
            Directory.CreateDirectory(_folder);
            // The fields are code, title, level and a category id given as the integer of a
            // BuiltInCategory. The top-level codes leave the category empty, and the line without
            // tabs is expected to add nothing.
            File.WriteAllLines(Path.Combine(_folder, "Uniformat.txt"), new[]
            {
                "A\tSubstructure\t1\t",
                "A10\tFoundations\t2\t" + (int)BuiltInCategory.OST_Walls,
                "A1010\tStandard Foundations\t3\t" + (int)BuiltInCategory.OST_Walls,
                "a line without its fields",
                "B\tShell\t1\t",
                "B20\tExterior Enclosure\t2\t" + (int)BuiltInCategory.OST_Doors,
            });
        }

        /// <summary>
        /// xUnit calls Dispose after each test, and Directory.Delete with true removes the file
        /// along with the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// This collects the node texts of one level in order.
        /// </summary>
        private static string[] Texts(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        private Bidbrowser2Uniformat Open(string selectedCategory)
        {
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(new Document()) };
            // The category is set in the initializer, before the form is shown.
            var form = new UniformatClassificationForm(uiApp, _folder, "Uniformat.txt") { SelectedElementCategoryName = selectedCategory };
            form.Show();
            // This lets queued window messages run before the browser is looked up.
            Application.DoEvents();
            // The browser is found by the name "bidBrowser" anywhere in the form.
            return (Bidbrowser2Uniformat)form.Controls.Find("bidBrowser", true).Single();
        }

        [Fact]
        public void TheFileIsReadIntoATreeOfItsLevelsAndATableOfItsCodes()
        {
            var browser = Open(null);
            try
            {
                var tree = browser.treeView.Nodes;
                // Each node text is "code - title", and nesting follows the level field. The line
                // without its fields produces no node.
                Assert.Equal(new[] { "A - Substructure", "B - Shell" }, Texts(tree));
                Assert.Equal(new[] { "A10 - Foundations" }, Texts(tree[0].Nodes));
                Assert.Equal(new[] { "A1010 - Standard Foundations" }, Texts(tree[0].Nodes[0].Nodes));
                Assert.Equal(new[] { "B20 - Exterior Enclosure" }, Texts(tree[1].Nodes));

                // A row carries the titles of its parents in their level columns.
                var row = browser.DataTable.Rows.Cast<System.Data.DataRow>().Single(r => (string)r["Code"] == "A1010");
                // The category id in the file is shown as the name "Walls".
                Assert.Equal(("A - Substructure", "A10 - Foundations", "A1010 - Standard Foundations", "Walls"),
                    ((string)row["Level 1"], (string)row["Level 2"], (string)row["Level 3"], (string)row["Category"]));
            }
            finally
            {
                // FindForm returns the hosting form. Closing it in finally means a failed assert
                // still closes the form.
                browser.FindForm().Close();
            }
        }

        [Fact]
        public void AChosenCategoryKeepsOnlyTheBranchesThatHoldIt()
        {
            var browser = Open("Doors");
            try
            {
                // Branch A holds only walls, so it is dropped under the "Doors" filter.
                Assert.Equal(new[] { "B - Shell" }, Texts(browser.treeView.Nodes));
                Assert.Equal(new[] { "B20 - Exterior Enclosure" }, Texts(browser.treeView.Nodes[0].Nodes));
            }
            finally
            {
                browser.FindForm().Close();
            }
        }

        [Fact]
        public void TurningTheCategoryOffShowsTheWholeTreeWithItsFirstNodeSelected()
        {
            var browser = Open("Doors");
            try
            {
                browser.SelectedCategoryForFilter = null;

                // The tree is rebuilt after the filter is cleared, and the first node is expected
                // to be selected.
                browser.UpdateTree();

                Assert.Equal(new[] { "A - Substructure", "B - Shell" }, Texts(browser.treeView.Nodes));
                Assert.Same(browser.treeView.Nodes[0], browser.treeView.SelectedNode);
            }
            finally
            {
                browser.FindForm().Close();
            }
        }

        [Fact]
        public void AKeptNodeListsOnlyItsOwnRowsOfTheChosenCategory()
        {
            var browser = Open("Walls");
            try
            {
                // GetTmpTable supplies the table that ViewGridRows fills.
                var table = browser.GetTmpTable();

                // The node passed is A10, under A.
                browser.ViewGridRows(table, browser.treeView.Nodes[0].Nodes[0]);

                // A1010 is also a wall, but only A10's own row is listed.
                Assert.Equal(new[] { "A10" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Code"]).ToArray());
            }
            finally
            {
                browser.FindForm().Close();
            }
        }

        [Fact]
        public void AParentListsTheRowsOfItsWholeBranchWhileNoCategoryIsSet()
        {
            var browser = Open(null);
            try
            {
                // No category is set, so the whole branch counts.
                browser.SelectedCategoryForFilter = null;
                var table = browser.GetTmpTable();

                browser.ViewGridRows(table, browser.treeView.Nodes[0]);

                // The rows come in file order: the parent first, then its descendants.
                Assert.Equal(new[] { "A", "A10", "A1010" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Code"]).ToArray());
            }
            finally
            {
                browser.FindForm().Close();
            }
        }
    }
}
