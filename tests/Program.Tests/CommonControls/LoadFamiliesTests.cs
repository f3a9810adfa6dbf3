/*
 * Tests the family-loading service against a throwaway folder tree. Each test instance gets a
 * unique folder under the temp path, Touch fills it with files, and Dispose removes it. The
 * service is pointed at a local address where no catalog answers, so only folders found on disk
 * become catalog rows. The chosen row's folder is then loaded into a fresh document through
 * LoadAllRfaFromLibrary.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.LoadFamilies;
using EltaTo.ElementExtentions;
using Xunit;

namespace Program.Tests.CommonControls
{
    public class LoadFamiliesTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "007-families-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The parts are joined under the root and any missing parent folders are created first, so
        /// a path of any depth is written in one call; the file content is placeholder text.
        /// </summary>
        private string Touch(params string[] parts)
        {
            var path = Path.Combine(new[] { _root }.Concat(parts).ToArray());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "family");
            return path;
        }

        [Fact]
        public void CachedCatalogsAreOfferedAndTheChosenOneLoadsItsFamilies()
        {
            Touch("Timber", "Stud.rfa");
            Touch("Timber", "Stud.0001.rfa");
            Touch("Timber", "Notes.txt");
            Touch("Timber", "Old", "Plate.rfa");
            Touch("Steel", "Beam.rfa");
            var application = new Application();
            var uiApp = new UIApplication(application);
            var doc = new Document(application);
            uiApp.OpenAndActivateDocument(doc);
            // Nothing listens on the catalog server's port, so only the cached folders are offered.
            var service = new LoadFramingTypesFromLibraryService(uiApp, null, "http://127.0.0.1:9/families", null);

            var model = service.GetLoadFamiliesViewModel(_root);

            var rows = model.Items.Items.OrderBy(x => x.DisplayName).ToList();
            // Each subfolder of the root becomes one row named after the folder; sorting by name
            // makes the order fixed.
            Assert.Equal(new[] { "Steel", "Timber" }, rows.Select(x => x.DisplayName));
            Assert.All(rows, row => Assert.True(row.IsLoadFromWebReadOnly && !row.IsLoadReadOnly && !row.IsSelectedLoad));
            // A row's Item is the folder's full path, which is what the load call takes.
            Assert.Equal(Path.Combine(_root, "Timber"), rows[1].Item);

            // The chosen catalog loads its own family files, without backups or subfolders.
            rows[1].IsSelectedLoad = true;
            var chosen = model.Items.Items.Single(x => x.IsSelectedLoad);
            var loaded = doc.LoadAllRfaFromLibrary(chosen.Item, false, "", "", true, SearchOption.TopDirectoryOnly, false, true, false);
            // Of Timber's top-level files only Stud.rfa is loaded: the numbered backup and the
            // text file are skipped, and Old is not searched.
            Assert.Equal(1, loaded);
            Assert.Equal(new[] { "Stud" }, new FilteredElementCollector(doc).OfClass(typeof(Family)).Select(x => x.Name));

            // Searching the whole tree also takes the subfolder's family; one already there is not loaded again.
            Assert.Equal(1, doc.LoadAllRfaFromLibrary(chosen.Item, false, "", "", true, SearchOption.AllDirectories, false));
            // A folder that was never created loads nothing and does not throw.
            Assert.Equal(0, doc.LoadAllRfaFromLibrary(Path.Combine(_root, "Empty"), false, "", "", true, SearchOption.AllDirectories, false));
        }

        [Fact]
        public void WithNoCustomFolderSavedOneEmptyRowIsOfferedForBrowsing()
        {
            var application = new Application();
            var uiApp = new UIApplication(application);
            uiApp.OpenAndActivateDocument(new Document(application));

            var model = new LoadFramingTypesFromLibraryService(uiApp, null, "http://127.0.0.1:9/families", null)
                .GetLoadFamiliesViewModel(Path.Combine(_root, "missing"));

            // A root that does not exist gives no catalog rows, and the custom list holds a single
            // row with an empty path.
            Assert.Empty(model.Items.Items);
            var row = Assert.Single(model.CustomItems.Items);
            Assert.Equal("", row.Item);
        }

        public void Dispose()
        {
            // The check lets Dispose run after tests that never created the root; the delete is
            // recursive.
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }
    }
}
