/*
 * Checks whole-roof splitting on the in-memory gable roof with a saved spacing of 5. Lines run up
 * each slope from eave to ridge, and a rerun replaces the earlier lines. One host record is kept
 * per roof. The tests also cover an empty selection, an update with no layout, and line style
 * setup run twice.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.RoofSplit.SplitManager;
using EltaTo.SplitExtentions;
using EltaTo.SplitExtentions.Enums;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Xunit;

namespace Program.Tests.RoofSplit
{
    public class RoofSplitTests
    {
        [Fact]
        public void A_roof_is_split_up_its_slopes_at_the_saved_spacing_and_a_new_split_replaces_the_old()
        {
            // Saved before the manager is made, so the split uses this spacing.
            var settings = SplitPanelSettings.Open();
            settings.Spacing = 5;
            settings.Save();
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var manager = new RoofSplitManager(RoofModel.Select(doc, roof));

            Assert.True(manager.SplitRoof(SplitType.RoofToRoof, new LayoutSplitOptions(false, false)));
            // The rerun still succeeds, and four lines remain rather than eight, so the old split
            // is replaced.
            Assert.True(manager.SplitRoof(SplitType.RoofToRoof, new LayoutSplitOptions(false, false)));

            var lines = RoofModel.LayoutCurves(doc, roof).Select(c => (Line)c.GeometryCurve).ToList();
            // RoofToRoof places lines at x = 5 and x = 10 on both the front and the back slope.
            Assert.Equal(new[] { 5.0, 5.0, 10.0, 10.0 }, lines.Select(l => l.Origin.X).OrderBy(x => x).Select(x => System.Math.Round(x, 6)));
            // Each line spans the full slope, 5 long, and starts at the eave, z = 0.
            Assert.All(lines, l => Assert.Equal(5.0, l.Length, 6));
            Assert.All(lines, l => Assert.Equal(0.0, System.Math.Min(l.GetEndPoint(0).Z, l.GetEndPoint(1).Z), 6));
            // Two runs still leave one host record for this roof.
            Assert.Single(HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema().GetAll(doc), h => h.HostGuid == roof.UniqueId);
        }

        [Fact]
        public void A_split_by_segments_measures_the_spacing_from_the_start_of_each_slope()
        {
            var settings = SplitPanelSettings.Open();
            settings.Spacing = 5;
            settings.Save();
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);

            // By segments, each slope counts from its own start. The front, from x = 0, gives 5
            // and 10. The back face begins at x = 12, so it gives 12 - 5 = 7 and 12 - 10 = 2.
            new RoofSplitManager(RoofModel.Select(doc, roof)).SplitRoof(SplitType.RoofSegments, new LayoutSplitOptions(false, false));

            var xs = RoofModel.LayoutCurves(doc, roof).Select(c => System.Math.Round(((Line)c.GeometryCurve).Origin.X, 6)).OrderBy(x => x);
            Assert.Equal(new[] { 2.0, 5.0, 7.0, 10.0 }, xs);
        }

        [Fact]
        public void Nothing_selected_splits_nothing()
        {
            var doc = new Document();
            RoofModel.NewGableRoof(doc);

            // An empty selection returns false and creates no model curves.
            Assert.False(new RoofSplitManager(RoofModel.Select(doc)).SplitRoof(SplitType.RoofToRoof, new LayoutSplitOptions(false, false)));
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(ModelCurve)).ToElements());
        }

        [Fact]
        public void A_picked_face_alone_is_split_and_an_update_passes_over_roofs_without_a_layout()
        {
            var settings = SplitPanelSettings.Open();
            settings.Spacing = 5;
            settings.Save();
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var manager = new RoofSplitManager(RoofModel.Select(doc, roof));

            // Update returns false on a roof that has no layout yet. The face split then puts
            // lines on the front slope only, with no point past the ridge at y = 4.
            Assert.False(manager.UpdateSplitRoof(SplitType.RoofToRoof, new LayoutSplitOptions(false, false)));
            Assert.True(manager.SplitRoofByFace(SplitType.RoofToRoof, new LayoutSplitOptions(false, false)));

            var lines = RoofModel.LayoutCurves(doc, roof).Select(c => (Line)c.GeometryCurve).ToList();
            Assert.Equal(new[] { 5.0, 10.0 }, lines.Select(l => System.Math.Round(l.Origin.X, 6)).OrderBy(x => x));
            Assert.All(lines, l => Assert.True(System.Math.Max(l.GetEndPoint(0).Y, l.GetEndPoint(1).Y) <= 4 + 1e-9));
        }

        [Fact]
        public void The_layout_line_style_is_made_once()
        {
            var doc = new Document();

            // Run twice, the line style setup adds one subcategory under Lines, not two.
            RoofSplitManager.CreateLineStylesForDesigner(doc);
            RoofSplitManager.CreateLineStylesForDesigner(doc);

            Assert.Equal(1, Category.GetCategory(doc, BuiltInCategory.OST_Lines).SubCategories.Size);
        }
    }
}
