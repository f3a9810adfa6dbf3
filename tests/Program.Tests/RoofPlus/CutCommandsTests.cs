/*
 * Checks the cut commands on three members built fresh for each test: a plate along x at height 0,
 * a stud standing on it at x 5 up to 8, and a nogging along x at height 4 across the stud's
 * middle. Tests set up cuts directly through SolidSolidCutUtils or InstanceVoidCutUtils, run a
 * command on the stud, and read back which elements cut which.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The cut commands on a stud standing on a plate, with a nogging across its middle: the plate
    /// meets the stud's end, the nogging only its box.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class CutCommandsTests : RoofPlusCommands
    {
        private readonly FamilyInstance plate;
        private readonly FamilyInstance stud;
        private readonly FamilyInstance nogging;

        public CutCommandsTests()
        {
            plate = Frames.Member(Doc, XYZ.Zero, new XYZ(10, 0, 0));
            stud = Frames.Member(Doc, new XYZ(5, 0, 0), new XYZ(5, 0, 8));
            nogging = Frames.Member(Doc, new XYZ(0, 0, 4), new XYZ(10, 0, 4));
        }

        [Fact]
        public void Cutting_a_selected_studs_ends_cuts_it_by_the_plate_at_its_end_and_cutting_beams_by_the_nogging_across_it_too()
        {
            Assert.Equal(Result.Succeeded, Run("cCutBeamEnds", stud));
            // Only the plate, which the stud's end touches, cuts it after the end command.
            Assert.Equal(new[] { plate.Id }, SolidSolidCutUtils.GetCuttingSolids(stud));

            Assert.Equal(Result.Succeeded, Run("cCutBeams", stud));
            // The beams command adds the nogging after the plate, and the plate itself is left
            // uncut.
            Assert.Equal(new[] { plate.Id, nogging.Id }, SolidSolidCutUtils.GetCuttingSolids(stud));
            Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(plate));
        }

        [Fact]
        public void Uncutting_a_selected_studs_ends_takes_off_the_plates_cut_and_uncutting_beams_the_noggings()
        {
            // The stud is the solid being cut in both pairs: by the plate at its end and by the
            // nogging across it.
            SolidSolidCutUtils.AddCutBetweenSolids(Doc, stud, plate);
            SolidSolidCutUtils.AddCutBetweenSolids(Doc, stud, nogging);

            Assert.Equal(Result.Succeeded, Run("cUnCutBeamEnds", stud));
            // The end command removes only the plate's cut and leaves the nogging's cut for the
            // beams command.
            Assert.Equal(new[] { nogging.Id }, SolidSolidCutUtils.GetCuttingSolids(stud));

            Assert.Equal(Result.Succeeded, Run("cUnCutBeams", stud));
            Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(stud));
        }

        [Fact]
        public void Inverting_the_cuts_of_a_selected_stud_makes_the_members_it_was_cut_by_cut_by_it_and_those_it_cut_cut_it()
        {
            SolidSolidCutUtils.AddCutBetweenSolids(Doc, stud, plate);
            // The two pairs point opposite ways: the plate cuts the stud, and the stud cuts the
            // nogging.
            SolidSolidCutUtils.AddCutBetweenSolids(Doc, nogging, stud);

            Assert.Equal(Result.Succeeded, Run("cInverseCuts", stud, plate));

            // After inverting, the stud cuts the plate and the nogging cuts the stud, so each pair
            // has swapped roles.
            Assert.Equal(new[] { stud.Id }, SolidSolidCutUtils.GetCuttingSolids(plate));
            Assert.Equal(new[] { nogging.Id }, SolidSolidCutUtils.GetCuttingSolids(stud));
            Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(nogging));
        }

        [Fact]
        public void Cutting_a_selected_stud_with_voids_cuts_it_by_the_member_across_it_that_carries_voids_alone()
        {
            // The nogging's voids cut a member of no frame already: it carries voids; the plate carries none.
            InstanceVoidCutUtils.AddInstanceVoidCut(Doc, Frames.Member(Doc, new XYZ(0, 5, 4), new XYZ(10, 5, 4)), nogging);

            Assert.Equal(Result.Succeeded, Run("cCutBeamsWithVoid", stud));

            // Only the nogging carries voids, so the stud is cut by its voids alone and gets no
            // solid cut from the plate.
            Assert.Equal(new[] { nogging.Id }, InstanceVoidCutUtils.GetCuttingVoidInstances(stud));
            Assert.Empty(SolidSolidCutUtils.GetCuttingSolids(stud));
        }
    }
}
