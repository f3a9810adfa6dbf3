/*
 * Runs the roof's stud alignment commands on framed roofs and checks where the rafters end up,
 * reading each rafter's place back from the start of its line. Each test frames a roof and queues
 * the picks the command will ask for with ClickNext. It then runs the command by name with an
 * element selected and compares the places of that roof's rafters only, because RafterPlaces
 * filters Rafters() by the roof's stored frame. Places are rounded to six decimals so that
 * floating-point noise from the moves does not break the exact comparisons.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The stud alignment commands on a framed roof: the rafters (the roof's studs, 0.15 wide) are laid again 2 apart
    /// from the eave's left end so that one stands on what the user picks. The framing lays a rafter with its left side
    /// on each place of the layout, so its line runs 0.075 to the right of the place.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class StudAlignCommandsTests : FramedRoofCommands
    {
        /// <summary>The places of the roof's rafters along the eave.</summary>
        private double[] RafterPlaces(Element roof) => Rafters().Where(x => StoredFrame(roof).ContainsElement(x.UniqueId))
            .Select(x => Math.Round(Start(x).X - 0.075, 6)).ToArray();

        /// <summary>A member up the slope at X, not of a frame.</summary>
        private FamilyInstance External(double x) => Frames.Member(Doc, new XYZ(x, 0.3, 2.9), new XYZ(x, 5.9, 5.7));

        /// <summary>An element whose one face lies across the eave at X.</summary>
        private Element FaceAcross(double x, Element element = null) => WithFace(XYZ.BasisX, new XYZ(x, 0, 0), element);

        [Fact]
        public void Aligning_by_an_external_member_lays_the_rafters_of_the_selected_rafters_roof_so_that_one_stands_on_it()
        {
            var roof = FramedRoof();
            // The external member runs up the slope at X 5, so one rafter place has to land on 5.
            UiApp.ActiveUIDocument.Selection.ClickNext(External(5).Id);

            Assert.Equal(Result.Succeeded, Run("cAllignStudsByExternalStud", Rafters()[0]));

            // Places step by 2 on either side of 5, down to 1 and up to 9, so the roof now holds
            // five rafters where it held four.
            Assert.Equal(new[] { 1.0, 3, 5, 7, 9 }, RafterPlaces(roof));
        }

        [Fact]
        public void Aligning_by_a_selected_stud_lays_the_rafters_so_that_one_stands_on_a_rafter_of_another_roof()
        {
            var other = FramedRoof();
            var moved = Rafters()[1];
            ((LocationCurve)moved.Location).Curve = ((LocationCurve)moved.Location).Curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0.5, 0, 0)));
            var roof = FramedRoof();
            UiApp.ActiveUIDocument.Selection.ClickNext(moved.Id);

            // The selected rafter is filtered to the new roof, because Rafters() now holds the
            // rafters of both roofs.
            Assert.Equal(Result.Succeeded, Run("cAllignStudsBySelectedStud", Rafters().First(x => StoredFrame(roof).ContainsElement(x.UniqueId))));

            // The picked rafter's line at 4.575 becomes a place, and the others follow every 2
            // from it.
            Assert.Equal(new[] { 0.575, 2.575, 4.575, 6.575, 8.575 }, RafterPlaces(roof));
            // The other roof keeps its layout, with only the moved rafter at 4.5, so the command
            // changes the selected roof alone.
            Assert.Equal(new[] { 2.0, 4.5, 6, 8 }, RafterPlaces(other));
        }

        [Fact]
        public void Aligning_by_two_external_members_or_two_faces_lays_the_rafters_so_that_one_stands_in_the_middle_between_them()
        {
            var roof = FramedRoof();
            // The middle of 4.5 and 5.7 is 5.1, so the places become 1.1 to 9.1.
            UiApp.ActiveUIDocument.Selection.ClickNext(External(4.5).Id, External(5.7).Id);
            Assert.Equal(Result.Succeeded, Run("cAllignStudsByTwoExternal", Rafters()[0]));
            Assert.Equal(new[] { 1.1, 3.1, 5.1, 7.1, 9.1 }, RafterPlaces(roof));

            // A second alignment of the same roof, now by two faces at 3 and 3.6, whose middle 3.3
            // replaces 5.1.
            UiApp.ActiveUIDocument.Selection.ClickNext(FaceAcross(3).Id, FaceAcross(3.6).Id);
            Assert.Equal(Result.Succeeded, Run("cAllignStudsByTwoFaces", Rafters()[0]));
            Assert.Equal(new[] { 1.3, 3.3, 5.3, 7.3, 9.3 }, RafterPlaces(roof));
        }

        [Fact]
        public void Aligning_a_face_of_a_rafter_with_an_external_face_moves_the_rafters_by_the_distance_between_the_faces()
        {
            var roof = FramedRoof();
            // The right side of the second rafter, 0.15 right of its place at 4.
            var rafter = (FamilyInstance)FaceAcross(4.15, Rafters()[1]);
            // A face at X 5 on an element of no frame, the external face the rafter face is
            // aligned with.
            var wall = FaceAcross(5);
            UiApp.ActiveUIDocument.Selection.ClickNext(rafter.Id, wall.Id);

            Assert.Equal(Result.Succeeded, Run("cAllignStudsByExternalFaceAndStudFace", rafter));

            // From 4.15 to 5 is 0.85, so the layout shifts 0.85 right and a place at 0.85 now fits
            // left of the old first one.
            Assert.Equal(new[] { 0.85, 2.85, 4.85, 6.85, 8.85 }, RafterPlaces(roof));
        }

        [Fact]
        public void Aligning_with_nothing_selected_or_picked_ends_cancelled_and_leaves_the_rafters()
        {
            var roof = FramedRoof();

            // Nothing is selected, so the command has no roof to work on.
            Assert.Equal(Result.Cancelled, Run("cAllignStudsByExternalStud"));
            // A rafter is selected but no pick is queued, so the pick ends the command as
            // cancelled.
            Assert.Equal(Result.Cancelled, Run("cAllignStudsByExternalStud", Rafters()[0]));

            Assert.Equal(new[] { 2.0, 4, 6, 8 }, RafterPlaces(roof));
        }

        [Fact]
        public void Aligning_studs_from_both_ends_lays_the_rafters_of_the_selected_roof_from_each_end_to_the_middle_mirrored_keeping_their_ids()
        {
            var roof = FramedRoof();
            var ids = Rafters().Select(x => x.Id).ToArray();
            Assert.Equal(new[] { 2.0, 4, 6, 8 }, RafterPlaces(roof));

            Assert.Equal(Result.Succeeded, Run("cAllignStutFromBothEnds", roof));

            // The choice is stored on the roof's frame as its spacing type.
            Assert.Equal(SpacingType.Both, StoredFrame(roof).CommonWallFrameInfo.StudSpacingType);
            // Left of the middle (5) at 2 and 4; from the right end the mirror images of these, their right sides 2 and 4
            // from it, with their places 0.15 left of their right sides.
            Assert.Equal(new[] { 2.0, 4, 5.85, 7.85 }, RafterPlaces(roof));
            // The same ids in the same order show that the rafters were moved, not deleted and
            // laid again.
            Assert.Equal(ids, Rafters().Select(x => x.Id));
        }

        [Fact]
        public void Aligning_cripples_with_studs_is_stored_on_the_frames_of_the_selected_roof_and_disaligning_clears_it()
        {
            var roof = FramedRoof();

            Assert.Equal(Result.Succeeded, Run("cAllignCripplesWithStuds", roof));
            Assert.True(StoredFrame(roof).CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds);

            // The flag was set through the roof and is cleared through one of its rafters; both
            // reach the same stored frame.
            Assert.Equal(Result.Succeeded, Run("cDisAllignCripplesWithStuds", Rafters()[0]));
            Assert.False(StoredFrame(roof).CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds);
        }

        [Fact]
        public void Aligning_a_frame_by_the_main_frame_gives_the_secondary_frame_of_the_selected_roof_the_main_frames_stud_layout_again()
        {
            ConfigureTimber = (config, _) => config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.SecondaryFrame;
            var roof = Roof(out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame),
                (0.2, MaterialFunctionAssignment.Substrate, FrameLayerType.SecondaryFrame));
            // Frames both layers, the 0.5 structure layer and the 0.2 substrate layer, so two
            // frames are stored.
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            var frames = new FramingHost(roof).GetTotalFramesFromElement();
            Assert.Equal(2, frames.Count);
            // The secondary frame is the one not marked as inside the core boundary; != true takes
            // both false and null.
            var secondary = frames.Single(x => x.LayerInfo.IsInCoreBoundary != true);
            secondary.CommonWallFrameInfo.Spacing = 3;
            // Persisted so that the changed spacing of 3 is what the command reads from the roof.
            secondary.PersistOn(new FramingHost(roof), secondary.LayerInfo.MainLayer);

            Assert.Equal(Result.Succeeded, Run("cAllignFrameByMainFrame", roof));

            // Read again through a new host so the stored value is checked; the spacing is back at
            // the main frame's 2.
            Assert.Equal(2, new FramingHost(roof).GetTotalFramesFromElement().Single(x => x.LayerInfo.IsInCoreBoundary != true).CommonWallFrameInfo.Spacing);
        }
    }
}
