/*
 * Exercises the part commands on framed walls and roofs. The helpers draw model lines up the slope
 * at a given x, split a part along such lines with a SinglePartSplitter, and read a roof's parts
 * back as widths along x from left to right. TwoLayerRoof frames a roof of two layers and returns
 * its parts ordered by top height, and TopPartOfAnother frames a copy of a roof on a chosen level.
 * Each test then runs one command and compares part widths, or the ids the command leaves selected
 * in the active document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Program.Tests.Utilities;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The part commands on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class PartCommandsTests : FramedRoofCommands
    {
        /// <summary>A model line up the roof's slope, along x.</summary>
        private ModelCurve UpTheSlope(double x) => new ModelCurve(Doc) { GeometryCurve = Line.CreateBound(new XYZ(x, 0, 3), new XYZ(x, 6, 6)) };

        /// <summary>The part divided up the slope at each x.</summary>
        private void Divide(RoofBase roof, Part part, params double[] xs) =>
            new SinglePartSplitter(new FramingHost(roof)).Split(part, xs.Select(x => new SplittingCurve(UpTheSlope(x).GeometryCurve, "", false, false, null)).ToList());

        /// <summary>The roof's parts from left to right, each as its length along the eave.</summary>
        private static double[] Lengths(Element roof) => roof.GetAllParts().Select(x => x.get_BoundingBox(null))
            .OrderBy(x => x.Min.X).Select(x => System.Math.Round(x.Max.X - x.Min.X, 6)).ToArray();

        /// <summary>A roof of two layers 0.5 and 0.25 thick, each framed, its parts made.</summary>
        private RoofBase TwoLayerRoof(out Part top, out Part bottom)
        {
            // The layers are 0.5 and then 0.25 thick, and the frame command frames both.
            var roof = Roof(out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame), (0.25, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            // Sorting by top z makes parts[0] the upper layer's part, whatever order CreateParts
            // returns them in.
            var parts = roof.CreateParts().OrderByDescending(x => x.get_BoundingBox(null).Max.Z).ToArray();
            top = parts[0];
            bottom = parts[1];
            return roof;
        }

        /// <summary>Another roof of the roof's type and shape on the level, framed: its top layer's part.</summary>
        private Part TopPartOfAnother(RoofBase roof, ElementId levelId)
        {
            // Same type, category and geometry on the given level, so its top part lies in the
            // same layer as the roof's.
            var other = new RoofBase(Doc) { RoofType = roof.RoofType, Category = roof.Category, Geometry = roof.Geometry, LevelId = levelId };
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", other));
            return other.CreateParts().OrderByDescending(x => x.get_BoundingBox(null).Max.Z).First();
        }

        private ICollection<ElementId> Selected() => UiApp.ActiveUIDocument.Selection.GetElementIds();

        [Fact]
        public void Splitting_parts_divides_the_part_of_a_selected_studs_host_at_the_studs_of_its_frame()
        {
            var wall = Frames.Wall(Doc);
            Part part = wall.CreateParts().Single();
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            stud.StructuralUsage = StructuralInstanceUsage.Column;
            Frames.FrameStuds(wall, stud);

            Assert.Equal(Result.Succeeded, Run("cSplitParts", stud));

            // A single stud at x 2 cuts the wall's single part into two.
            Assert.Equal(2, PartUtils.GetAssociatedParts(Doc, part.Id, false, false).Count);
        }

        [Fact]
        public void Splitting_one_part_on_the_fly_divides_the_selected_part_at_the_lines_picked_next()
        {
            var roof = FramedRoof();
            var part = roof.CreateParts().Single();
            // Queues the lines at x 2 and 4 as the next picks; on the roof, which is 10 along the
            // eave, they give widths 2, 2 and 6.
            UiApp.ActiveUIDocument.Selection.ClickNext(UpTheSlope(2).Id, UpTheSlope(4).Id);

            Assert.Equal(Result.Succeeded, Run("cSplitOnePartOnTheFly", part));

            Assert.Equal(new[] { 2.0, 2, 6 }, Lengths(roof));
        }

        [Fact]
        public void Splitting_one_part_on_the_fly_without_a_line_picked_leaves_the_part_whole()
        {
            var roof = FramedRoof();
            var part = roof.CreateParts().Single();

            // With no pick queued the command cancels, and the original part stays the roof's only
            // one.
            Assert.Equal(Result.Cancelled, Run("cSplitOnePartOnTheFly", part));

            Assert.Equal(new[] { part.Id }, roof.GetAllParts().Select(x => x.Id));
        }

        [Fact]
        public void Resetting_parts_makes_the_selected_roofs_parts_anew_and_resetting_all_parts_those_of_every_roof()
        {
            var roofs = new[] { FramedRoof(), FramedRoof() };
            foreach (var roof in roofs)
            {
                // Each roof's single part is cut at x 5 into two halves 5 wide.
                Divide(roof, roof.CreateParts().Single(), 5);
            }

            // Resets the first roof only: it is whole again at 10, while the second roof keeps its
            // halves until reset all runs.
            Assert.Equal(Result.Succeeded, Run("cResetParts", roofs[0]));
            Assert.Equal(new[] { 10.0 }, Lengths(roofs[0]));
            Assert.Equal(new[] { 5.0, 5 }, Lengths(roofs[1]));

            Assert.Equal(Result.Succeeded, Run("cResetAllParts"));
            Assert.Equal(new[] { 10.0 }, Lengths(roofs[1]));
        }

        [Fact]
        public void Resetting_parts_not_predefined_to_be_framed_undivides_the_layers_whose_parts_are_not_framed_and_keeps_the_others()
        {
            var roof = TwoLayerRoof(out var top, out var bottom);
            var links = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(roof.RoofType);
            // Flags the second layer as framed by parts. In the sorted widths 5, 5, 10, one layer
            // is still halved and the other is whole again.
            links.LayerInfo[1].FramePart = true;
            // Written back onto the roof type so the flag is stored and not only changed in
            // memory.
            links.PersistOn(roof.RoofType);
            Divide(roof, top, 5);
            Divide(roof, bottom, 5);

            Assert.Equal(Result.Succeeded, Run("cResetPartsNotPredefinedToBeFramed", roof));

            Assert.Equal(new[] { 5.0, 5, 10 }, Lengths(roof).OrderBy(x => x));
            Assert.Contains(bottom.Id, roof.GetAllParts().Select(x => x.Id));
        }

        [Fact]
        public void Updating_the_parts_parameters_writes_each_parts_length_along_the_eave_and_its_height_up_the_slope()
        {
            var roof = FramedRoof();
            var part = roof.CreateParts().Single();
            // The command's results are read from these two length parameters, so they must exist
            // on the part first.
            part.AddParameter(new InternalDefinition("Calculated Height", SpecTypeId.Length), StorageType.Double);
            part.AddParameter(new InternalDefinition("Calculated Length", SpecTypeId.Length), StorageType.Double);

            Assert.Equal(Result.Succeeded, Run("cUpdatePartsParameters", roof));

            Assert.Equal(10, part.LookupParameter("Calculated Length").AsDouble(), 6);
            // A line up the slope from y 0, z 3 to y 6, z 6 is about 6.71 long, so a height up the
            // slope exceeds the plan depth of 6.
            Assert.True(part.LookupParameter("Calculated Height").AsDouble() > 6);
        }

        [Fact]
        public void Selecting_parts_by_layer_takes_the_parts_in_the_picked_parts_layer_of_its_roof_of_the_roofs_of_its_type_on_its_level_or_in_the_model()
        {
            var roof = TwoLayerRoof(out var top, out _);
            Divide(roof, top, 5);
            // Keeps the parts whose top reaches above z 5.9, which are the top layer's two halves
            // from the cut at x 5.
            var pieces = roof.GetAllParts().Where(x => x.get_BoundingBox(null).Max.Z > 5.9).Select(x => x.Id).ToList();
            var sameLevel = TopPartOfAnother(roof, roof.LevelId);
            // A new level, so this roof matches by layer and type but not by level.
            var otherLevel = TopPartOfAnother(roof, new Level(Doc).Id);

            Assert.Equal(Result.Succeeded, Run("cSelectPartsByLayer", Doc.GetElement(pieces[0])));
            // Both sides are sorted by id value so the check does not depend on the order of the
            // selection.
            Assert.Equal(pieces.OrderBy(x => x.Value), Selected().OrderBy(x => x.Value));

            // Widening to the level adds the other roof's top part on the same level.
            Assert.Equal(Result.Succeeded, Run("cSelectPartsByLayerInLevel", Doc.GetElement(pieces[0])));
            Assert.Equal(pieces.Append(sameLevel.Id).OrderBy(x => x.Value), Selected().OrderBy(x => x.Value));

            // Widening to the project also adds the top part on the other level.
            Assert.Equal(Result.Succeeded, Run("cSelectPartsByLayerInProject", Doc.GetElement(pieces[0])));
            Assert.Equal(pieces.Append(sameLevel.Id).Append(otherLevel.Id).OrderBy(x => x.Value), Selected().OrderBy(x => x.Value));
        }

        [Fact]
        public void Selecting_parts_by_layer_for_a_split_roof_takes_those_in_the_picked_parts_layer_of_the_roofs_cut_from_its_roof()
        {
            var roof = TwoLayerRoof(out var top, out _);
            var panel = TopPartOfAnother(roof, roof.LevelId);
            // Records the panel's roof as cut from the first roof through HostGUID. The copy made
            // next gets no such record, so it must not be selected.
            CreatedPanelPersistanceSchema.SaveInfo(panel.GetPartsHost(), new SidePanel { HostGUID = roof.UniqueId });
            TopPartOfAnother(roof, roof.LevelId);

            Assert.Equal(Result.Succeeded, Run("cSelectPartsByLayerForSplittedRoof", panel));

            // Expects the picked panel and the original roof's top part, which remains undivided.
            Assert.Equal(new[] { top.Id, panel.Id }.OrderBy(x => x.Value), Selected().OrderBy(x => x.Value));
        }

        [Fact]
        public void Selecting_identical_parts_by_layer_takes_the_parts_of_the_picked_ones_size_in_its_layer()
        {
            var roof = TwoLayerRoof(out var top, out _);
            // Cuts at x 2 and 4 give widths 2, 2 and 6, so picking the first piece selects both
            // pieces 2 wide and not the one 6 wide.
            Divide(roof, top, 2, 4);
            var pieces = roof.GetAllParts().Where(x => x.get_BoundingBox(null).Max.Z > 5.9).OrderBy(x => x.get_BoundingBox(null).Min.X).ToArray();

            Assert.Equal(Result.Succeeded, Run("cSelectIdenticalPartsByLayer", pieces[0]));

            Assert.Equal(new[] { pieces[0].Id, pieces[1].Id }.OrderBy(x => x.Value), Selected().OrderBy(x => x.Value));
        }
    }
}
