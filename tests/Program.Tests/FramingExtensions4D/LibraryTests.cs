/*
 * Checks that family files are loaded from a library folder by family name. Each test gets its own
 * temporary folder with two family files at the top, a text file, and one family file in a
 * subfolder, and the folder is deleted after the test. The tests show that only top-level .rfa
 * files match a family name. They also show that loading a type adds exactly one symbol to the
 * document.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Framing families and types loaded from the families folder of the library.</summary>
    public class LibraryTests : IDisposable
    {
        private readonly Document doc = new Document();
        /// <summary>
        /// A new GUID per instance gives each test its own folder, because xUnit builds a fresh
        /// class instance for every test.
        /// </summary>
        private readonly string library = Path.Combine(Path.GetTempPath(), "framing-library-" + Guid.NewGuid().ToString("N"));

        public LibraryTests()
        {
            // The files are empty because only their names and places matter. Header.rfa sits in a
            // subfolder and Notes.txt has another extension, so each of them can only be found if
            // one of those rules is broken.
            Directory.CreateDirectory(Path.Combine(library, "Older"));
            File.WriteAllText(Path.Combine(library, "Stud.rfa"), string.Empty);
            File.WriteAllText(Path.Combine(library, "Plate.rfa"), string.Empty);
            File.WriteAllText(Path.Combine(library, "Notes.txt"), string.Empty);
            File.WriteAllText(Path.Combine(library, "Older", "Header.rfa"), string.Empty);
        }

        /// <summary>
        /// The recursive delete also removes the Older subfolder and its file.
        /// </summary>
        public void Dispose() => Directory.Delete(library, true);

        [Fact]
        public void A_framing_type_is_loaded_from_its_family_file_and_a_type_of_a_missing_family_is_not()
        {
            var files = new RfaFilesInMainLibraryDirectory(library);

            var stud = files.LoadTypeByNameInTxtFile(doc, "Stud", "38x140");

            Assert.Equal("38x140", stud.Name);
            Assert.Equal("Stud", stud.FamilyName);
            // The missing family gives null and adds nothing, so only the Stud type is left in the
            // document for the next check.
            Assert.Null(files.LoadTypeByNameInTxtFile(doc, "Rafter", "45x195"));
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).ToElements());
        }

        [Fact]
        public void Only_family_files_at_the_top_of_the_folder_are_found_by_their_family_name()
        {
            var files = new RfaFilesInMainLibraryDirectory(library);

            Assert.Equal("Plate", files.LoadFamily(doc, "Plate").Name);
            Assert.Null(files.LoadFamily(doc, "Header"));
            Assert.Null(files.LoadFamily(doc, "Notes"));
            // An empty name also gives null instead of matching some file.
            Assert.Null(files.LoadFamily(doc, ""));
        }
    }
}
