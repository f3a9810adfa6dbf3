/*
 * Tests the space function classification browser, which loads an XML file from a folder into a
 * tree and into a data table shown in a grid. The constructor writes two files into a fresh
 * temporary folder that Dispose removes. One is a classification with two classes, two subclasses
 * and one synonym; the other has a different root element. Each test opens the form, reads the
 * browser's tree, table and grid, and drives the search box or OK button. The form is closed in a
 * finally block so a failed assertion does not leave it open.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.UniformatClasificationReader;
using EltaTo.Revit.Extentions.UniformatClasificationReader.BidBrowserController;
using EltaTo.Revit.Extentions.UniformatClasificationReader.Controls;
using EltaTo.Revit.Extentions.UniformatClasificationReader.Forms;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class SpaceFunctionClassificationTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives every test its own folder, so tests never see each
        /// other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public SpaceFunctionClassificationTests()
        {
            Directory.CreateDirectory(_folder);
            // Class A holds subclass A1 with ID 11, which has one synonym, and subclass A2 with ID
            // 12; class B has no subclasses.
            File.WriteAllText(Path.Combine(_folder, "Spaces.xml"),
                "<CCSSpaceFunctionClassification>" +
                "<Class><ID>1</ID><Code>A</Code><Description>Living</Description>" +
                "<Subclass><ID>11</ID><Code>A1</Code><Description>Bedroom</Description>" +
                "<Synonym><Concept>Sleeping room</Concept></Synonym></Subclass>" +
                "<Subclass><ID>12</ID><Code>A2</Code><Description>Kitchen</Description></Subclass></Class>" +
                "<Class><ID>2</ID><Code>B</Code><Description>Work</Description></Class>" +
                "</CCSSpaceFunctionClassification>");
            // A well-formed file whose root is not a classification, used to check that nothing is
            // loaded from it.
            File.WriteAllText(Path.Combine(_folder, "Other.xml"), "<Takeoff><Catalog /></Takeoff>");
        }

        /// <summary>
        /// The folder is deleted with its contents because the test files are still inside it.
        /// </summary>
        public void Dispose() => Directory.Delete(_folder, true);

        private static string[] Texts(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        /// <summary>
        /// Reads the table currently bound as the grid's data source; as the assertions show, it
        /// changes with the selected tree node.
        /// </summary>
        private static string[] GridColumn(Bidbrowser2CCSS browser, string column) =>
            ((DataTable)browser.dataGridView.DataSource).Rows.Cast<DataRow>().Select(r => (string)r[column]).ToArray();

        private FormCCSSpaceFunctionClassification Open(string fileName)
        {
            // The form receives a UI application with an active document, together with the folder
            // and the name of the file to load.
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(new Document()) };
            var form = new FormCCSSpaceFunctionClassification(uiApp, _folder, fileName);
            form.Show();
            // DoEvents lets the messages queued by Show be handled before the test reads the
            // controls.
            Application.DoEvents();
            return form;
        }

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void TheFileIsReadIntoATreeOfClassesSubclassesAndSynonyms()
        {
            var form = Open("Spaces.xml");
            try
            {
                var browser = Find<Bidbrowser2CCSS>(form, "bidBrowser");
                var tree = browser.treeView.Nodes;
                // Class and subclass nodes are titled "code - description", and synonym nodes show
                // only their concept text.
                Assert.Equal(new[] { "A - Living", "B - Work" }, Texts(tree));
                Assert.Equal(new[] { "A1 - Bedroom", "A2 - Kitchen" }, Texts(tree[0].Nodes));
                Assert.Equal(new[] { "Sleeping room" }, Texts(tree[0].Nodes[0].Nodes));

                // The first class is selected: the grid lists it and everything under it.
                Assert.Same(tree[0], browser.treeView.SelectedNode);
                // The synonym row is labelled with its subclass code A1 ahead of the synonym's own
                // text.
                Assert.Equal(new[] { "A - Living", "A1 - Bedroom", "A1 - Sleeping room", "A2 - Kitchen" },
                    GridColumn(browser, GlobalParameters.column_CCSSubClassCodeAndDescription));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ASynonymRowKeepsItsSubclassCodeAndIdAndASubclassListsItsSynonyms()
        {
            var form = Open("Spaces.xml");
            try
            {
                var browser = Find<Bidbrowser2CCSS>(form, "bidBrowser");
                var synonym = browser.DataTable.Rows.Cast<DataRow>().Single(r => (string)r[GlobalParameters.column_CCSSpaceClassDescription] == "Sleeping room");
                // The synonym row takes its class code, subclass code, class description and ID 11
                // from the subclass and class above it.
                Assert.Equal(("A", "A1", "Living", "11"),
                    ((string)synonym[GlobalParameters.column_CCSMainClassCode], (string)synonym[GlobalParameters.column_CCSSpaceClassCode],
                     (string)synonym[GlobalParameters.column_CCSSpaceMainClassDescription], (string)synonym[GlobalParameters.column_ID]));
                // Rows are told apart by their own GUID, which the grid does not show.
                Assert.Equal(browser.DataTable.Rows.Count, browser.DataTable.Rows.Cast<DataRow>().Select(r => r[GlobalParameters.column_GUID]).Distinct().Count());
                Assert.False(browser.dataGridView.Columns[GlobalParameters.column_GUID].Visible);

                // Selecting a subclass limits the grid to that subclass and its synonym.
                browser.treeView.SelectedNode = browser.treeView.Nodes[0].Nodes[0];
                Assert.Equal(new[] { "A1 - Bedroom", "A1 - Sleeping room" }, GridColumn(browser, GlobalParameters.column_CCSSubClassCodeAndDescription));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void TheSearchTextSelectsTheFirstNodeOfTheChosenLevelThatHoldsIt()
        {
            var form = Open("Spaces.xml");
            try
            {
                var browser = Find<Bidbrowser2CCSS>(form, "bidBrowser");
                var search = Find<TreeSearchText>(form, "treeSearch");

                search.comboBoxCategory.SelectedItem = GlobalParameters.column_CCSSpaceMainClassDescription;
                // The lower-case fragment "kitch" still finds "Kitchen", so matching is by part of
                // the text and ignores case.
                search.textBoxSearch.Text = "kitch";
                Assert.Equal("A2 - Kitchen", browser.treeView.SelectedNode.Text);

                // A class text is not found among the subclasses: the selection stays.
                search.textBoxSearch.Text = "Work";
                Assert.Equal("A2 - Kitchen", browser.treeView.SelectedNode.Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void OkReturnsTheRowOfTheSelectedCell()
        {
            var form = Open("Spaces.xml");
            try
            {
                var browser = Find<Bidbrowser2CCSS>(form, "bidBrowser");
                browser.dataGridView.ClearSelection();
                // Row 0 is class A, so row 1 is the A1 Bedroom row; the selection is cleared first
                // so only this cell is selected.
                browser.dataGridView.Rows[1].Cells[GlobalParameters.column_CCSSpaceClassCode].Selected = true;

                Find<Button>(form, "buttonOK").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // selectedRow is the grid row that held the selected cell when OK was clicked.
                Assert.Equal("A1", form.selectedRow.Cells[GlobalParameters.column_CCSSpaceClassCode].Value);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AFileThatIsNoClassificationLeavesTheBrowserEmpty()
        {
            var form = Open("Other.xml");
            try
            {
                // No entries are read and the tree stays empty, but the form stays open.
                Assert.Empty(form.UniformatEntries);
                Assert.Empty(Find<Bidbrowser2CCSS>(form, "bidBrowser").treeView.Nodes);
                Assert.True(form.Visible);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
