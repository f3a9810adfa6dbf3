/*
 * Checks the update, flip, delete and restore stud commands on a wall framed by the FramedWalls
 * helper. Studs reads every family instance in the document, ordered by the x of its start point.
 * StudXs rounds those x values to six places so tests can compare layouts as plain numbers.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Program.Tests.FramingExtensions4D;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The update and stud commands on a wall framed by the framing manager.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FramedWallCommandsTests : RoofPlusCommands
    {
        private FamilyInstance[] Studs() => new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .OrderBy(x => ((LocationCurve)x.Location).Curve.GetEndPoint(0).X).ToArray();

        private double[] StudXs() => Studs().Select(x => Math.Round(((LocationCurve)x.Location).Curve.GetEndPoint(0).X, 6)).ToArray();

        [Fact]
        public void Updating_the_frame_of_a_selected_stud_after_its_wall_is_lengthened_lays_plates_and_studs_along_the_new_length()
        {
            var wall = FramedWalls.Frame(Doc).FrameHost.ParentHost;
            var stud = Studs()[0];
            ((LocationCurve)wall.Location).Curve = Line.CreateBound(XYZ.Zero, new XYZ(14, 0, 0));

            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", stud));

            // Studs every 2 from x 2 to 12 now fill the new length.
            Assert.Equal(new[] { 2.0, 4, 6, 8, 10, 12 }, StudXs());
            // The first stud is the same instance as before, so the update keeps existing members
            // rather than making all of them anew.
            Assert.Same(stud, Studs()[0]);
            Assert.All(Frames.StoredFrame(wall).GetAllPlateSegments(), x => Assert.Equal(14, x.ProfileCurve.GetEndPoint().X, 6));
        }

        [Fact]
        public void Flipping_a_selected_stud_turns_its_cross_section_half_a_turn_and_marks_it_flipped_in_the_stored_frame()
        {
            var wall = FramedWalls.Frame(Doc).FrameHost.ParentHost;
            var studs = Studs();
            double before = studs[1].get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE).AsDouble();
            double other = studs[0].get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE).AsDouble();

            Assert.Equal(Result.Succeeded, Run("cFlipStuds", studs[1]));

            // Half a turn is π added and wrapped at a full turn: 0 becomes π, and 3π/2 becomes
            // π/2.
            Assert.Equal((before + Math.PI) % (2 * Math.PI), studs[1].get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE).AsDouble(), 6);
            // The first stud's unchanged angle shows the flip reaches only the selected stud.
            Assert.Equal(other, studs[0].get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE).AsDouble(), 6);
            var beam = Frames.StoredFrame(wall).FindAnySegmentByBeamUid(studs[1].UniqueId).ProfileCurve.FramingBeamsMngr.Find(studs[1].UniqueId);
            // The flip is also stored as a setting on the stud's framing beam in the frame.
            Assert.True(FlipStudService.CalculateFlipIfHasSettings(beam, false));
        }

        [Fact]
        public void A_deleted_stud_comes_back_when_the_deleted_studs_of_its_frame_are_restored()
        {
            var wall = FramedWalls.Frame(Doc).FrameHost.ParentHost;
            var studs = Studs();

            Assert.Equal(Result.Succeeded, Run("cDeleteStuds", studs[1]));
            // Deleting the stud at x 4 leaves the ones at 2, 6 and 8.
            Assert.Equal(new[] { 2.0, 6, 8 }, StudXs());

            // The restore command runs on another stud of the same frame, so it acts on the frame
            // and not on the deleted stud.
            Assert.Equal(Result.Succeeded, Run("cRestoreDeleteStuds", studs[0]));

            Assert.Equal(new[] { 2.0, 4, 6, 8 }, StudXs());
            Assert.Same(studs[0], Studs()[0]);
            // After restoring, no beam of the frame's stud segments still carries the deleted
            // setting.
            Assert.DoesNotContain(Frames.StoredFrame(wall).GetStudSegments(false).SelectMany(x => x.ProfileCurve.GetAllFramingBeams()),
                x => x.GetBoolSetting(DeleteStudService.DeletedStudSettingKey));
        }
    }
}
