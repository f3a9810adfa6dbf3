/*
 * Calls the stud move and stud split services on a framed roof with the values their windows would
 * hand on, and checks the stored frame afterwards. The move tests read rafter line X values, 0.075
 * right of their places, so the default rafters show at 2.075, 4.075, 6.075 and 8.075. The split
 * tests check the splits stored on the frame, which are found through the segment that carries a
 * rafter.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The stud move and stud split commands on a framed roof, past the windows that ask for their settings.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class StudMoveSplitCommandsTests : FramedRoofCommands
    {
        [Fact]
        public void Moving_studs_moves_the_selected_rafter_along_the_eave_by_the_distance_given_and_keeps_the_move_on_its_frame()
        {
            var roof = FramedRoof();
            var rafter = Rafters()[1];

            // Only the selected second rafter moves, from 4.075 to 4.575.
            Assert.Equal(Result.Succeeded, RunPastWindow(uiDoc => MoveStudService.MoveStuds(uiDoc, 0.5), rafter));

            Assert.Equal(new[] { 2.075, 4.575, 6.075, 8.075 }, Rafters().Select(x => System.Math.Round(Start(x).X, 6)));
            // The move is kept as a setting on the rafter's member record, which is found through
            // the segment that holds its unique id.
            var member = StoredFrame(roof).FindAnySegmentByBeamUid(rafter.UniqueId).ProfileCurve.FramingBeamsMngr.Find(rafter.UniqueId);
            Assert.True(member.GetBoolSetting(MoveStudService.MoveThisElementSettingKey));
        }

        [Fact]
        public void A_moved_rafter_whose_member_was_deleted_by_hand_is_laid_again_moved_and_keeps_its_move_on_later_updates()
        {
            var roof = FramedRoof();
            var rafter = Rafters()[1];
            Assert.Equal(Result.Succeeded, RunPastWindow(uiDoc => MoveStudService.MoveStuds(uiDoc, 0.5), rafter));
            // Deleting the element by hand leaves the move on the frame's record of the member.
            Doc.Delete(rafter.Id);

            // Two updates: the first lays the deleted rafter again, and the second shows that the
            // move survives an update of a rafter that already stands.
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));

            Assert.Equal(new[] { 2.075, 4.575, 6.075, 8.075 }, Rafters().Select(x => System.Math.Round(Start(x).X, 6)));
        }

        [Fact]
        public void Splitting_a_stud_stores_a_split_of_its_member_with_the_settings_given_in_place_of_its_earlier_split()
        {
            var roof = FramedRoof();
            var rafter = Rafters()[1];
            // The stored frame is read again on each call, so the second split sees the first.
            Result Split(double offset) => RunPastWindow(uiDoc =>
                StudSplitService.SplitStud(new FramingHost(roof), StoredFrame(roof), rafter, new StudSplitSettings { Offset = offset, Number = 1 }));

            Assert.Equal(Result.Succeeded, Split(2));
            Assert.Equal(Result.Succeeded, Split(3));

            var frame = StoredFrame(roof);
            // One split remains, because the offset 3 split took the place of the offset 2 one.
            var split = Assert.Single(frame.SplitsOfFrame.StudSplits.Splits);
            Assert.Equal(3, split.SplitSettings.Offset);
            // The lookup by the rafter's segment returns this very split.
            Assert.Same(split, frame.SplitsOfFrame.StudSplits.GetOriginalStudSplit(frame.FindAnySegmentByBeamUid(rafter.UniqueId).UID, "0"));
        }

        [Fact]
        public void Deleting_a_stud_split_removes_the_split_of_the_selected_rafter_and_keeps_the_others()
        {
            // The maximum timber length of 3 is set before framing, so that cAutoSplitStud has
            // members to split.
            ConfigureTimber = (config, _) => config.DefaultWallFrame.ToolsSettings.MaximumLegthOfTimber = 3;
            var roof = FramedRoof();
            Assert.Equal(Result.Succeeded, Run("cAutoSplitStud", roof));
            var rafter = Rafters()[1];
            // Taken before the delete, because the test then checks that no split of this segment
            // is left.
            string segment = StoredFrame(roof).FindAnySegmentByBeamUid(rafter.UniqueId).UID;
            // A split for each upright of the frame: the rafters and the roof's two ends.
            Assert.Equal(6, StoredFrame(roof).SplitsOfFrame.StudSplits.Splits.Count);

            Assert.Equal(Result.Succeeded, Run("cPromptToDeleteStudSplit", rafter));

            var splits = StoredFrame(roof).SplitsOfFrame.StudSplits.Splits;
            Assert.Equal(5, splits.Count);
            // No split points at the rafter's segment any more, while the other five stay.
            Assert.DoesNotContain(splits, x => x.GetOriginalSegmentUid() == segment);
        }
    }
}
