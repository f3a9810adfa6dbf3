/*
 * Checks the command provider behind the floating menu: how separators group its entries, and how
 * its isolate and unhide commands act on the active view. The tests build their own Document, view
 * and UI application instead of using a shared fixture.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands;
using Xunit;

namespace Program.Tests.RoofPlus
{
    public class FloatingMenuTests
    {
        [Fact]
        public void Separators_split_the_menu_into_groups_and_a_repeated_one_makes_no_empty_group()
        {
            var menu = new FramingAssembliesCommandProvider();
            menu.AddToolCommandAction(_ => Result.Succeeded, "cCopyGroup", "Copy group", "");
            menu.AddSeparator();
            menu.AddSeparator();
            menu.AddToolCommandAction(_ => Result.Succeeded, "cFindSimilarHostInstances", "Find similar", "");
            menu.AddToolCommandAction(_ => Result.Succeeded, "cUpdateSimilar", "Update similar", "");

            // Groups are numbered from 0 and go up by one per separator between entries. The two
            // back-to-back separators make a single step, so both later entries land in group 1.
            Assert.Equal(new[] { "0", "1", "1" }, menu.Provide().Select(c => c.Group));
        }

        [Fact]
        public void Isolating_a_selected_assembly_hides_all_else_in_the_view_and_unhide_shows_it_again()
        {
            var doc = new Document();
            var view = new View(doc);
            doc.ActiveView = view;
            var member = new FamilyInstance(doc);
            var other = new FamilyInstance(doc);
            var assembly = AssemblyInstance.Create(doc, new[] { member.Id }, ElementId.InvalidElementId);
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            // The assembly, not its member, is the selected element the isolate command starts
            // from.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { assembly.Id });

            var menu = new FramingAssembliesCommandProvider();
            menu.AddIsolateFrameHostCommands();
            // Isolate is the first command added and unhide the last.
            var isolate = menu.Provide().First();
            var unhide = menu.Provide().Last();

            isolate.Execute(uiApp);
            Assert.False(member.IsHidden(view));
            Assert.False(assembly.IsHidden(view));
            // Only the element outside the assembly is hidden; the assembly and its member stay
            // visible.
            Assert.True(other.IsHidden(view));

            unhide.Execute(uiApp);
            Assert.False(other.IsHidden(view));
        }
    }
}
