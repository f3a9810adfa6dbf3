/*
 * Tests check FormData, which captures a form's bounds and the ElementBrowser splitter distance.
 * It must survive XML serialization inside a SerializableDictionary and be restored with SetData.
 * A window saved partly off screen must be moved back onto the primary screen.
 */
using System.Drawing;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.Common.FormSettings;
using EltaTo.Utilities.SerializationUtils;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class FormSettingsTests
    {
        private static Form NewBrowserForm(out ElementBrowser browser)
        {
            // A manual start position makes the form use the saved location instead of a
            // system-chosen one.
            var form = new Form { StartPosition = FormStartPosition.Manual, Size = new Size(700, 500) };
            browser = new ElementBrowser { Dock = DockStyle.Fill };
            form.Controls.Add(browser);
            return form;
        }

        [Fact]
        public void FormBoundsAndTheBrowserSplitterAreSavedAndRestored()
        {
            var items = new SerializableDictionary<string, FormData>();
            using (var form = NewBrowserForm(out var browser))
            {
                form.Location = new Point(40, 30);
                browser.BidBrowser.SplitContainer.SplitterDistance = 260;
                // FormData is captured while the form is still alive, before the using block
                // disposes it.
                items["browser"] = new FormData(form);
            }

            var xml = Serializer.SerializeXml(items);
            var readBack = (SerializableDictionary<string, FormData>)Serializer.DeserializeXml(xml, items.GetType(), true);

            // A fresh form starts with default values, so the restored location and splitter can
            // only come from the saved data.
            using (var form = NewBrowserForm(out var browser))
            {
                readBack["browser"].SetData(form);

                Assert.Equal(new Rectangle(40, 30, 700, 500), form.Bounds);
                Assert.Equal(260, browser.BidBrowser.SplitContainer.SplitterDistance);
            }
        }

        [Fact]
        public void AWindowSavedOffScreenIsPulledBackOntoThePrimaryScreen()
        {
            var screen = Screen.PrimaryScreen.Bounds;
            using (var form = new Form { StartPosition = FormStartPosition.Manual })
            {
                // Worked numbers: X of -50 is moved to 0, and a Y of height minus 10 with a height
                // of 100 would reach past the bottom, so Y becomes height minus 100.
                new FormData { X = -50, Y = screen.Height - 10, Width = 200, Height = 100 }.SetData(form);

                Assert.Equal(new Point(0, screen.Height - 100), form.Location);
            }
        }
    }
}
