/*
 * Tests of grid renaming by sort. AutoSortGrids.AutomaticSort reads start marks from an XML
 * settings file that StoreHorizontalStartMark writes, then orders and renumbers the grids of each
 * named group, "H" or "V". HostGrid lets the tests make names collide and make renames fail. A
 * WinForms Timer closes message boxes or drives the sort dialog while the sort blocks the test
 * thread. The class belongs to an xUnit collection, so it does not run in parallel with the other
 * tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Common.Controls.SortGrids;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    [Collection(AppDomainSettingsCollection.Name)]
    public class SortGridsTests : UserFolders
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh document.
        /// </summary>
        private readonly Document _doc = new Document();

        /// <summary>
        /// The grid lies on a bound line at z 0, and its direction decides whether it is horizontal
        /// or vertical in these tests.
        /// </summary>
        private Grid GridFrom(double x0, double y0, double x1, double y1, string name)
        {
            var grid = Grid.Create(_doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)));
            grid.Name = name;
            return grid;
        }

        /// <summary>
        /// A grid whose name, as in the host, must be free among the document's grids.
        /// </summary>
        private class HostGrid : Grid
        {
            public HostGrid(Document document) : base(document)
            {
            }

            /// <summary>
            /// How many renames the host refuses next, as for a grid in a group.
            /// </summary>
            public int RenamesRefused;

            public override string Name
            {
                get => base.Name;
                set
                {
                    // Each refusal uses up one count before the name is checked at all.
                    if (RenamesRefused > 0)
                    {
                        RenamesRefused--;
                        throw new Autodesk.Revit.Exceptions.InvalidOperationException("The grid is in a group.");
                    }
                    // The comparison ignores case, so "k2" would also clash with "K2".
                    if (new FilteredElementCollector(Document).OfClass(typeof(Grid)).ToElements().Any(g => g != this && string.Equals(g.Name, value, StringComparison.OrdinalIgnoreCase)))
                        throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use.");
                    base.Name = value;
                }
            }
        }

        private HostGrid HostGridFrom(double x0, double y0, double x1, double y1, string name)
        {
            // The grid is constructed directly rather than through Grid.Create, so the object is a
            // HostGrid with the overriding setter. Its curve and grid category are set by hand.
            var grid = new HostGrid(_doc) { Curve = Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), Category = Category.GetCategory(_doc, BuiltInCategory.OST_Grids) };
            // The first name also passes through the uniqueness check.
            grid.Name = name;
            return grid;
        }

        /// <summary>
        /// Sorts while closing each message box that opens, and gives back how many opened.
        /// </summary>
        private int SortCountingMessages(List<string> settingsList)
        {
            int messages = 0;
            // This is System.Windows.Forms.Timer, whose ticks run on the UI thread whenever a
            // message loop pumps. A modal MessageBox pumps one, so the handler can close the box
            // while AutomaticSort waits on it.
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                // Forms are matched by a type name containing "MessageBox". ToList copies the
                // matches first, because closing a form changes OpenForms.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    messages++;
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                AutoSortGrids.AutomaticSort(_doc, settingsList);
            }
            finally
            {
                // Stopping the timer in finally ensures that a failing sort leaves no timer behind
                // to close later forms.
                timer.Stop();
            }
            return messages;
        }

        private void StoreHorizontalStartMark(string startMark, bool changeLastSymbol, string verticalStartMark = null)
        {
            var settings = new SortGridsXmlObject();
            // The settings are keyed by group name. The fifth argument is changeLastSymbol.
            settings.Add("H", new SortGridsSettings("H", startMark, false, false, changeLastSymbol));
            if (verticalStartMark != null)
                settings.Add("V", new SortGridsSettings("V", verticalStartMark, false, false, changeLastSymbol));
            string path = ApplicationData.GetFilePath(FormSortGrids.XmlFileName, product, "Sub");
            // The folder must exist before the XML is written to the path built from the dialog's
            // file name and the product.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Serializer.SerializeXml(settings, path);
        }

        [Fact]
        public void HorizontalGridsAreRenamedBottomToTopFromTheStoredStartMark()
        {
            var top = GridFrom(0, 20, 30, 20, "x1");
            // This grid runs right to left, yet it is still ordered by its height (0). The grids
            // at Y 0, 10 and 20 take K1, K2 and K3, and the vertical grid, which is outside group
            // H, keeps "v".
            var bottom = GridFrom(30, 0, 0, 0, "x2");
            var middle = GridFrom(0, 10, 30, 10, "x3");
            var vertical = GridFrom(5, 0, 5, 20, "v");
            StoreHorizontalStartMark("K1", true);

            AutoSortGrids.AutomaticSort(_doc, new List<string> { "H" });

            Assert.Equal(new[] { "K1", "K2", "K3", "v" }, new[] { bottom.Name, middle.Name, top.Name, vertical.Name });
        }

        [Fact]
        public void ARepeatedLetterMarkRepeatsEachNextLetterUnlessOnlyTheLastSymbolShouldChange()
        {
            var first = GridFrom(0, 0, 30, 0, "x1");
            var second = GridFrom(0, 10, 30, 10, "x2");
            StoreHorizontalStartMark("AA", false);

            AutoSortGrids.AutomaticSort(_doc, new List<string> { "H" });

            // Without changeLastSymbol, every letter of "AA" advances, giving "BB".
            Assert.Equal(new[] { "AA", "BB" }, new[] { first.Name, second.Name });

            StoreHorizontalStartMark("AA", true);

            AutoSortGrids.AutomaticSort(_doc, new List<string> { "H" });

            // The same grids are sorted again with changeLastSymbol on, so only the last letter
            // advances, giving "AB".
            Assert.Equal(new[] { "AA", "AB" }, new[] { first.Name, second.Name });
        }

        [Fact]
        public void ADocumentWithoutGridsIsSortedWithoutFailing()
        {
            // Settings are stored but no grid exists. Record.Exception returns null when the call
            // throws nothing.
            StoreHorizontalStartMark("K1", true);

            Assert.Null(Record.Exception(() => AutoSortGrids.AutomaticSort(_doc, new List<string> { "H" })));
        }

        [Fact]
        public void AStartMarkThatCannotBeNumberedSkipsOnlyItsOwnGroup()
        {
            var horizontal = GridFrom(0, 5, 30, 5, "h");
            var right = GridFrom(10, 0, 10, 20, "x1");
            var left = GridFrom(0, 0, 0, 20, "x2");
            // For "A1B" the theory below gives an index of -2. The H group keeps "h", while group
            // V is still numbered by X: the grid at 0 becomes "1" and the one at 10 becomes "2".
            StoreHorizontalStartMark("A1B", true, "1");

            AutoSortGrids.AutomaticSort(_doc, new List<string> { "H", "V" });

            Assert.Equal(new[] { "h", "1", "2" }, new[] { horizontal.Name, left.Name, right.Name });
        }

        [Fact]
        public void ANameHeldByAGridOfAnotherGroupIsLeftQuotedAndTheUserIsWarnedOnce()
        {
            var bottom = HostGridFrom(0, 0, 30, 0, "x1");
            var top = HostGridFrom(0, 10, 30, 10, "x2");
            // The vertical grid already holds "K2" and is not in group H, so top cannot take that
            // name.
            var vertical = HostGridFrom(5, 0, 5, 20, "K2");
            StoreHorizontalStartMark("K1", true);

            int messages = SortCountingMessages(new List<string> { "H" });

            // top takes "K2'" in place of "K2", and the clash is reported in one message.
            Assert.Equal(new[] { "K1", "K2'", "K2" }, new[] { bottom.Name, top.Name, vertical.Name });
            Assert.Equal(1, messages);
        }

        [Fact]
        public void AGridTheHostWillNotRenameKeepsItsNameAndTheSortEndsWithTheWarning()
        {
            var grouped = HostGridFrom(0, 0, 30, 0, "x1");
            var top = HostGridFrom(0, 10, 30, 10, "x2");
            // With 1000 refusals, every rename of grouped fails. It keeps "x1", while top still
            // receives K2 from its place in the order.
            grouped.RenamesRefused = 1000;
            StoreHorizontalStartMark("K1", true);

            int messages = SortCountingMessages(new List<string> { "H" });

            Assert.Equal(new[] { "x1", "K2" }, new[] { grouped.Name, top.Name });
            Assert.Equal(1, messages);
        }

        /// <summary>
        /// The search covers all nested controls, and Single requires exactly one match.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void GridsTakeTheNamesTheSortDialogNumbersTheChosenGroupWith()
        {
            var right = GridFrom(10, 0, 10, 20, "x1");
            var left = GridFrom(0, 20, 0, 0, "x2");
            var horizontal = GridFrom(0, 5, 30, 5, "h");
            // Only the folder is created; no settings file is stored first.
            Directory.CreateDirectory(Path.GetDirectoryName(ApplicationData.GetFilePath(FormSortGrids.XmlFileName, product, "Sub")));
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                // The handler waits until the dialog is open, then stops the timer so that the
                // steps run only once.
                var form = Application.OpenForms.OfType<FormSortGrids>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Stop();
                // These steps choose group V, enter the start mark "A1", number the grids, then
                // accept the dialog.
                Find<ComboBox>(form, "comboBoxConfiguration").SelectedItem = "V";
                Find<TextBox>(form, "textBoxStartMark").Text = "A1";
                Find<Button>(form, "buttonMark").PerformClick();
                Find<Button>(form, "buttonOK").PerformClick();
            };
            timer.Start();

            SortGrids.Sort(_doc, true);

            // left runs from Y 20 down to 0 at X 0 and comes first by X, so it becomes A1. right
            // becomes A2, and the horizontal grid is untouched.
            Assert.Equal(new[] { "A1", "A2", "h" }, new[] { left.Name, right.Name, horizontal.Name });
        }

        [Theory]
        [InlineData("A12", 1, "")]
        [InlineData("12.B", -1, ".B")]
        [InlineData("A1B", -2, "")]
        public void AStartMarkSplitsIntoPrefixCountingPartAndPostfix(string mark, int prefixIndex, string postfix)
        {
            int index = 0;
            string foundPostfix = "";

            // index and postfix start at 0 and "", so the asserts see exactly what the method
            // leaves in them.
            AutoSortGrids.GetMarkAlgorithm(mark, ref index, ref foundPostfix);

            Assert.Equal(prefixIndex, index);
            Assert.Equal(postfix, foundPostfix);
        }
    }
}
