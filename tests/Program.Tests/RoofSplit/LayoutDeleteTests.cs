/*
 * Calls RoofSplitManager and RoofSplitManagerUtils directly on a new Document, without the command
 * base. RoofModel builds the gable roofs and layout lines and makes a UI app whose selection holds
 * the given elements. Each operation runs twice: the first run reports true or Succeeded, and the
 * second reports false or Failed because nothing is left. So each test checks both the effect and
 * the report when there is nothing to do.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.RoofSplit.SplitManager;
using EltaTo.SplitExtentions.Enums;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Xunit;

namespace Program.Tests.RoofSplit
{
    public class LayoutDeleteTests
    {
        [Fact]
        public void Deleting_the_layout_of_a_roof_leaves_other_roofs_and_lines_alone()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var other = RoofModel.NewGableRoof(doc);
            RoofModel.LayoutLine(doc, roof, new XYZ(1, 0, 0), new XYZ(1, 4, 3));
            RoofModel.LayoutLine(doc, other, new XYZ(2, 0, 0), new XYZ(2, 4, 3));
            // A model curve that is not a layout line, which the layout deletion must leave in
            // place.
            var plainLine = doc.Create.NewModelCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX), null);
            // Saves a host record for the roof, so the test can check that deleting the layout
            // also removes the record.
            HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema().Save(doc, new HostInfo { HostGuid = roof.UniqueId });
            var manager = new RoofSplitManager(RoofModel.Select(doc, roof));

            Assert.True(manager.DeleteLayoutFromRoof());
            Assert.False(manager.DeleteLayoutFromRoof());

            Assert.Empty(RoofModel.LayoutCurves(doc, roof));
            Assert.Single(RoofModel.LayoutCurves(doc, other));
            Assert.NotNull(doc.GetElement(plainLine.Id));
            // The roof's host record is gone from the stored records.
            Assert.DoesNotContain(HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema().GetAll(doc), h => h.HostGuid == roof.UniqueId);
        }

        [Fact]
        public void Joining_panels_removes_the_selected_layout_curve_between_them()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var between = RoofModel.LayoutLine(doc, roof, new XYZ(6, 0, 0), new XYZ(6, 4, 3));
            RoofModel.LayoutLine(doc, roof, new XYZ(9, 0, 0), new XYZ(9, 4, 3));

            // Selecting the layout curve at x 6 removes it, joining the panels on either side.
            // Selecting the roof itself gives the join no curve and returns false.
            Assert.True(new RoofSplitManager(RoofModel.Select(doc, between)).JoinPanels());
            Assert.False(new RoofSplitManager(RoofModel.Select(doc, roof)).JoinPanels());

            // Only the curve at x 9 is left.
            Assert.Equal(new[] { 9.0 }, RoofModel.LayoutCurves(doc, roof).Select(c => ((Line)c.GeometryCurve).Origin.X));
        }

        [Fact]
        public void Deleting_roof_panels_removes_the_panels_made_from_layouts_of_that_kind_only()
        {
            var doc = new Document();
            var roofPanel = Panel(doc, BuiltInCategory.OST_Roofs);
            var sidePanel = Panel(doc, BuiltInCategory.OST_Walls);
            var roof = RoofModel.NewGableRoof(doc);
            var uiApp = RoofModel.Select(doc);

            // Only panels of the roof category count as roof panels. The second run fails because
            // none are left.
            Assert.Equal(Result.Succeeded, RoofSplitManagerUtils.DeleteRoof(uiApp, CreateForType.RoofPanels));
            Assert.Equal(Result.Failed, RoofSplitManagerUtils.DeleteRoof(uiApp, CreateForType.RoofPanels));

            Assert.Null(doc.GetElement(roofPanel.Id));
            Assert.NotNull(doc.GetElement(sidePanel.Id));
            Assert.NotNull(doc.GetElement(roof.Id));
            // Both also takes the panel of the wall category.
            Assert.Equal(Result.Succeeded, RoofSplitManagerUtils.DeleteRoof(uiApp, CreateForType.Both));
            Assert.Null(doc.GetElement(sidePanel.Id));
        }

        /// <summary>
        /// Gives a bare element the category and the created panel info. The info is the same for
        /// both kinds, so the category is the only thing that sets them apart.
        /// </summary>
        private static Element Panel(Document doc, BuiltInCategory category)
        {
            var panel = new Element(doc) { Category = Category.GetCategory(doc, category) };
            CreatedPanelPersistanceSchema.SaveInfo(panel, new SidePanel());
            return panel;
        }

        [Fact]
        public void Deleting_the_layout_of_a_picked_face_leaves_the_other_faces_layout()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            RoofModel.LayoutLine(doc, roof, new XYZ(1, 0, 0), new XYZ(1, 4, 3));
            // This line runs from y 8 to the ridge at y 4 on the other slope. The front line from
            // y 0 lies on the slope the pick takes.
            var back = RoofModel.LayoutLine(doc, roof, new XYZ(2, 8, 0), new XYZ(2, 4, 3));
            var manager = new RoofSplitManager(RoofModel.Select(doc, roof));

            Assert.True(manager.DeleteLayoutFromSide());
            Assert.False(manager.DeleteLayoutFromSide());

            Assert.Equal(new[] { back.Id }, RoofModel.LayoutCurves(doc, roof).Select(c => c.Id));
        }

        [Fact]
        public void Deleting_the_layout_of_a_panel_removes_the_curves_between_the_two_selected_ones_only()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var outside = RoofModel.LayoutLine(doc, roof, new XYZ(0.5, 0, 0), new XYZ(0.5, 4, 3));
            var first = RoofModel.LayoutLine(doc, roof, new XYZ(1, 0, 0), new XYZ(1, 4, 3));
            RoofModel.LayoutLine(doc, roof, new XYZ(5, 0, 0), new XYZ(5, 4, 3));
            var second = RoofModel.LayoutLine(doc, roof, new XYZ(11, 0, 0), new XYZ(11, 4, 3));
            // Selects the curves at x 1 and x 11. Only the curve at x 5 lies between them, while
            // the one at x 0.5 lies outside.
            var manager = new RoofSplitManager(RoofModel.Select(doc, first, second));

            Assert.True(manager.DeleteLayoutFromRegion());
            Assert.False(manager.DeleteLayoutFromRegion());

            // The two selected curves that bound the region stay, together with the curve outside
            // it.
            Assert.Equal(new[] { outside.Id, first.Id, second.Id }, RoofModel.LayoutCurves(doc, roof).Select(c => c.Id));
        }
    }
}
