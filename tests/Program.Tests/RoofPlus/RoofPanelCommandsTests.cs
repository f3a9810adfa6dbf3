/*
 * Runs the roof panel commands by name through the base class's Run on an in-memory document, then
 * checks the result by the panel solids or by which framing is left. PanelVolumes is the probe the
 * split test shares. It collects every DirectShape, takes each one's single solid, rounds the
 * volume to six places and sorts the values. The assertions then compare panels as a sorted list,
 * whatever order they were made in.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Program.Tests.Utilities;
using Program.Tests.RoofSplit;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The commands that cut a roof into panels between its layout curves and delete the frames made of them.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class RoofPanelCommandsTests : RoofPlusCommands
    {
        private double[] PanelVolumes() => new FilteredElementCollector(Doc).OfClass(typeof(DirectShape)).ToElements()
            .Select(p => System.Math.Round(p.get_Geometry(new Options()).OfType<Solid>().Single().Volume, 6)).OrderBy(v => v).ToArray();

        [Fact]
        public void Splitting_cuts_the_picked_slope_at_its_layout_curve_and_updating_cuts_every_slope_of_the_selected_roof()
        {
            var roof = RoofModel.NewGableRoof(Doc);
            var type = new RoofType(Doc);
            // The one 0.5 structural layer gives the roof type its thickness, and the panel
            // volumes below depend on it.
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));
            roof.RoofType = type;
            // The layout line runs from x 5 at the eave up the first slope, so it is the one cut
            // the split can make.
            RoofModel.LayoutLine(Doc, roof, new XYZ(5, 0, 0), new XYZ(5, 4, 3));

            // The pick takes the roof's first slope, the one the layout curve lies on.
            Assert.Equal(Result.Succeeded, Run("cSplitRoofToPanels", roof));
            // The two pieces of the first slope add up to 30.
            Assert.Equal(new[] { 12.5, 17.5 }, PanelVolumes());

            Assert.Equal(Result.Succeeded, Run("cUpdateRoofSplitedPanels", roof));
            // After the update there are three panels: the same two pieces plus a whole panel of
            // 30, equal to their sum, for the slope that has no layout curve.
            Assert.Equal(new[] { 12.5, 17.5, 30.0 }, PanelVolumes());
        }

        [Fact]
        public void Deleting_the_roof_panels_deletes_the_framing_made_of_them_and_keeps_other_framing()
        {
            var panelFrame = Frames.Member(Doc, XYZ.Zero, new XYZ(0, 0, 8));
            // The stored panel info marks this member as made of a panel. The member at x 2 has no
            // such info, so it must survive the delete.
            CreatedPanelPersistanceSchema.SaveInfo(panelFrame, new SidePanel());
            var member = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));

            Assert.Equal(Result.Succeeded, Run("cDeleteRoofToPanels"));

            Assert.Null(Doc.GetElement(panelFrame.Id));
            Assert.NotNull(Doc.GetElement(member.Id));
        }
    }
}
