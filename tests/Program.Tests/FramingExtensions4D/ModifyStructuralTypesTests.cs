/*
 * Drives the type-editing commands for structural framing and structural connections from start to
 * end. Each command opens a modal window and blocks, so each test starts a WinForms timer before
 * the call. The timer ticks in the modal window's message loop, finds the open form, acts on it
 * and closes it, which lets the command return its result. A helper builds family types of a
 * chosen category that carry a text Comments parameter.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.UValue;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Types of structural framing changed in the list of the category's types.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class ModifyStructuralTypesTests : UserFolders
    {
        private readonly Document doc = new Document();

        /// <summary>
        /// Each type gets its own family named "F" plus the type name, and its Comments starts with
        /// the given text.
        /// </summary>
        private FamilySymbol Type(string name, BuiltInCategory category, string comments)
        {
            var type = new FamilySymbol(doc)
            {
                Name = name,
                Family = new Family(doc) { Name = "F" + name },
                Category = doc.Settings.Categories.get_Item(category)
            };
            type.AddParameter(new InternalDefinition("Comments", SpecTypeId.String.Text), StorageType.String).Set(comments);
            return type;
        }

        [Fact]
        public void A_value_changed_in_the_list_of_framing_types_is_written_into_the_type_on_OK_and_other_categories_are_not_listed()
        {
            var beam = Type("B1", BuiltInCategory.OST_StructuralFraming, "old");
            var connection = Type("C1", BuiltInCategory.OST_StructConnections, "kept");
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            // -1 tells "form never seen" apart from an empty list.
            int listed = -1;
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while the modal
            // form runs its own message loop.
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<ModifyForm>().FirstOrDefault();
                // Ticks that come before the form is open just return. Stopping the timer once the
                // form is found makes the handler act only once.
                if (form == null)
                    return;
                timer.Stop();
                var grid = form.Controls.OfType<DataGridView>().Single();
                listed = grid.Rows.Count;
                // Row 0 is the beam, the only framing type. The new value is set in the cell
                // before OK is clicked, so that OK writes it into the type.
                grid.Rows[0].Cells["Comments"].Value = "new";
                form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            };
            timer.Start();

            var result = ModifyStructuralFramingsForm.ModifyStructuralFramingTypes(uiApp);

            Assert.Equal(Result.Succeeded, result);
            // One row means the connection type was not listed next to the beam.
            Assert.Equal(1, listed);
            Assert.Equal("new", beam.LookupParameter("Comments").AsString());
            Assert.Equal("kept", connection.LookupParameter("Comments").AsString());
        }

        [Fact]
        public void Without_types_of_the_category_the_list_does_not_open_the_user_is_told_and_the_command_is_cancelled()
        {
            // Only a framing type exists, so the connections command finds no types of its
            // category.
            Type("B1", BuiltInCategory.OST_StructuralFraming, "old");
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            bool listOpened = false, told = false;
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied with ToList because closing a form changes
                // Application.OpenForms while the loop runs.
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    listOpened |= form is ModifyForm;
                    told |= form.GetType().Name.Contains("MessageBox");
                    if (form is ModifyForm || form.GetType().Name.Contains("MessageBox"))
                    {
                        timer.Stop();
                        // Closing the list or the message box ends its modal loop so the command
                        // can return.
                        form.Close();
                    }
                }
            };
            timer.Start();

            var result = ModifyStructuralConnectionsForm.ModifyStructuralConnectionTypes(uiApp);

            Assert.Equal(Result.Cancelled, result);
            Assert.False(listOpened);
            Assert.True(told);
        }
    }
}
