/*
 * Builds a gable roof in memory with layout lines and checks RoofSplitManager's panel work.
 * CreateAllPanels makes one DirectShape panel for each region between a slope's layout curves and
 * replaces them on a rerun. AllignSplits moves the back slope's nearest split in line with the
 * selected one.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.RoofSplit.SplitManager;
using EltaTo.SplitExtentions.Enums;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Xunit;

namespace Program.Tests.RoofSplit
{
    public class PanelCreationTests
    {
        [Fact]
        public void Roof_panels_are_made_between_the_layout_curves_of_each_slope_and_made_anew_on_a_second_run()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var type = new RoofType(doc);
            // One structural layer 0.5 thick gives the panels their thickness. A slope 12 wide and
            // 5 long (rise 3 over run 4) holds 30, so the line at x = 5 parts it into 5 x 5 x 0.5
            // = 12.5 and 7 x 5 x 0.5 = 17.5. The back slope stays whole at 30.
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));
            roof.RoofType = type;
            RoofModel.LayoutLine(doc, roof, new XYZ(5, 0, 0), new XYZ(5, 4, 3));
            var manager = new RoofSplitManager(RoofModel.Select(doc, roof));

            Assert.True(manager.CreateAllPanels());
            // Three volumes after two runs show that the second run removes the first run's panels
            // rather than adding to them.
            Assert.True(manager.CreateAllPanels());

            var panels = new FilteredElementCollector(doc).OfClass(typeof(DirectShape)).ToElements();
            Assert.All(panels, p => Assert.Equal(roof.UniqueId, CreatedPanelPersistanceSchema.GetInfoFromElement(p).HostGUID));
            Assert.Equal(new[] { 12.5, 17.5, 30.0 }, panels.Select(p => System.Math.Round(p.get_Geometry(new Options()).OfType<Solid>().Single().Volume, 6)).OrderBy(v => v));
        }

        [Fact]
        public void The_nearest_split_of_the_other_slope_is_moved_in_line_with_the_selected_one()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var front = RoofModel.LayoutLine(doc, roof, new XYZ(5, 0, 0), new XYZ(5, 4, 3));
            // Of the back lines at x = 4.5 and x = 9, the one at 4.5 is nearest to the front line
            // at 5, so only it moves. Once they are in line, a second align has nothing to do and
            // returns false.
            RoofModel.LayoutLine(doc, roof, new XYZ(4.5, 8, 0), new XYZ(4.5, 4, 3));
            RoofModel.LayoutLine(doc, roof, new XYZ(9, 8, 0), new XYZ(9, 4, 3));
            var manager = new RoofSplitManager(RoofModel.Select(doc, front));

            Assert.True(manager.AllignSplits(AllignType.SplitsByOne, new LayoutSplitOptions(false, false)));
            Assert.False(manager.AllignSplits(AllignType.SplitsByOne, new LayoutSplitOptions(false, false)));

            var back = RoofModel.LayoutCurves(doc, roof).Select(c => (Line)c.GeometryCurve).Where(l => l.GetEndPoint(0).Y + l.GetEndPoint(1).Y > 8).ToList();
            Assert.Equal(new[] { 5.0, 9.0 }, back.Select(l => System.Math.Round(l.Origin.X, 6)).OrderBy(x => x));
            Assert.All(back, l => Assert.Equal(5.0, l.Length, 6));
        }
    }
}
