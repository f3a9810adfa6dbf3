/*
 * Tests reading a tab-separated keynote file into a takeoff catalogue tree and saving it as XML
 * beside the file. Each line holds a code, a name and, except for top-level entries, the code of
 * its parent. A child goes under the first group whose code equals its parent's code. Each test
 * writes its input into its own temporary folder, and one test calls the attach method directly on
 * a hand-built catalogue.
 */
using System;
using System.IO;
using System.Linq;
using EltaTo.Revit.Extentions.UniformatClasificationReader.KeyNote;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class TakeoffTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "takeoff_" + Guid.NewGuid().ToString("N"));

        public TakeoffTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Every test writes to the same name, keynotes.txt, so the saved catalogue is expected at
        /// keynotes.xml in the same folder.
        /// </summary>
        private string Write(params string[] lines)
        {
            var path = Path.Combine(_dir, "keynotes.txt");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void KeynoteFileIsReadIntoItsTreeAndSavedAsCatalogueNextToIt()
        {
            // Two top-level rows and three rows that each name their parent in the third field,
            // nesting A1010 under A10 under A.
            var path = Write(
                "A\tSubstructure",
                "A10\tFoundations\tA",
                "A1010\tStandard Foundations\tA10",
                "B\tShell",
                "B10\tSuperstructure\tB");

            var takeoff = Takeoff.ReadOmniClassFile(path);

            Assert.Equal(new[] { "A", "B" }, takeoff.Catalog.Select(g => g.WBS));
            var a10 = Assert.Single(takeoff.Catalog[0].ItemGroup);
            Assert.Equal("Foundations", a10.Name);
            Assert.Equal("A1010", Assert.Single(a10.ItemGroup).WBS);
            Assert.Equal("B10", Assert.Single(takeoff.Catalog[1].ItemGroup).WBS);

            var saved = Path.Combine(_dir, "keynotes.xml");
            Assert.True(File.Exists(saved));
            // The saved file is read back with a plain XmlSerializer to check the nesting and that
            // ParentId is absent after the round trip.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Takeoff));
            using (var stream = File.OpenRead(saved))
            {
                var readBack = (Takeoff)serializer.Deserialize(stream);
                Assert.Equal("A1010", readBack.Catalog[0].ItemGroup[0].ItemGroup[0].WBS);
                Assert.Null(readBack.Catalog[0].ItemGroup[0].ParentId);
            }
        }

        [Fact]
        public void LinesOfOtherWidthsAndChildrenBeforeTheirParentAreDropped()
        {
            // The one-field header and the four-field row are dropped. A10 is dropped because it
            // comes before A, while A20 comes after A and is kept.
            var path = Write(
                "header line",
                "A10\tFoundations\tA",
                "A\tSubstructure",
                "A20\tBasement\tA",
                "x\ty\tz\tw");

            var takeoff = Takeoff.ReadOmniClassFile(path);

            var a = Assert.Single(takeoff.Catalog);
            Assert.Equal("A20", Assert.Single(a.ItemGroup).WBS);
        }

        [Fact]
        public void AChildGoesUnderTheFirstGroupOfItsParentWbsAtAnyDepth()
        {
            // B already holds B10 one level down, so the first call must look inside a group to
            // find the parent.
            var takeoff = new Takeoff { Catalog = new() { new TakeoffItemGroup { WBS = "A" }, new TakeoffItemGroup { WBS = "B" } } };
            takeoff.Catalog[1].ItemGroup = new() { new TakeoffItemGroup { WBS = "B10", CatalogId = "1" } };

            Takeoff.AddInApropriateLevelByParentId(takeoff, new TakeoffItemGroup { WBS = "B1010", ParentId = "B10", CatalogId = "2" });
            // No group has the code C, so C10 is not added anywhere.
            Takeoff.AddInApropriateLevelByParentId(takeoff, new TakeoffItemGroup { WBS = "C10", ParentId = "C", CatalogId = "3" });
            Takeoff.AddInApropriateLevelByParentId(takeoff, new TakeoffItemGroup { WBS = "A10", ParentId = "A" });

            Assert.Equal("B1010", Assert.Single(takeoff.Catalog[1].ItemGroup[0].ItemGroup).WBS);
            // Group A still has no child list after the A10 call, which carries no CatalogId.
            Assert.Null(takeoff.Catalog[0].ItemGroup);
        }

        [Fact]
        public void AMissingOrEmptyFileGivesNoCatalogue()
        {
            // A path that does not exist and a file whose only line has one field both give null
            // instead of a catalogue.
            Assert.Null(Takeoff.ReadOmniClassFile(Path.Combine(_dir, "none.txt")));
            Assert.Null(Takeoff.ReadOmniClassFile(Write("only one column")));
        }
    }
}
