/*
 * Checks the frames group commands on roofs built by the inherited FramedRoof and RoofLike
 * helpers. Grouped frames a roof, makes a like roof shifted along x, queues that roof as the next
 * pick and runs the group command on the original; most tests start from it. Links are read back
 * both ways: MirroredFrameHostInfoProvider gives a copy's original, and MirrorHostInfoProvider
 * gives an original's copies. Frames are compared by member starts, with the copy's taken back by
 * its offset.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>Frames groups: roofs whose frames are copies of the frame of one original roof, linked to it.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FramesGroupCommandsTests : FramedRoofCommands
    {
        private static readonly XYZ Offset = new XYZ(20, 0, 0);

        /// <summary>
        /// Returns null when the host has no stored info, which the tests use to see a copy
        /// unlinked.
        /// </summary>
        private static string OriginalOf(Element host) => new MirroredFrameHostInfoProvider().Provide(host)?.OriginalHost;

        /// <summary>The framed roof and a roof like it, by the offset, made a copy of it in its frames group.</summary>
        private RoofBase Grouped(out RoofBase copy)
        {
            var roof = FramedRoof();
            copy = RoofLike(roof, Offset);
            // ClickNext supplies the pick the command asks for, so it must be queued before Run.
            UiApp.ActiveUIDocument.Selection.ClickNext(copy.Id);
            Assert.Equal(Result.Succeeded, Run("cCreateFramesGroup", roof));
            return roof;
        }

        [Fact]
        public void Creating_a_frames_group_copies_the_selected_roofs_frame_onto_the_picked_roof_and_links_it_to_the_original()
        {
            var roof = Grouped(out var copy);

            Assert.Equal(Starts(roof), Starts(copy, Offset));
            // Twelve members: the roof's six and the six copied onto the other roof.
            Assert.Equal(12, Members().Length);
            Assert.Equal(roof.UniqueId, OriginalOf(copy));
            Assert.Equal(new[] { copy.UniqueId }, new MirrorHostInfoProvider().Provide(roof).MirroredFromThis);
        }

        [Fact]
        public void Adding_to_a_frames_group_through_a_copy_links_the_picked_roof_to_the_groups_original()
        {
            var roof = Grouped(out var copy);
            // Twice the offset keeps the new roof clear of both grouped roofs.
            var added = RoofLike(roof, Offset * 2);
            UiApp.ActiveUIDocument.Selection.ClickNext(added.Id);

            // The command runs on the copy, yet the new roof ends up linked to the copy's original
            // and not to the copy.
            Assert.Equal(Result.Succeeded, Run("cAddNewFrameHostToFramesGroup", copy));

            Assert.Equal(Starts(roof), Starts(added, Offset * 2));
            Assert.Equal(roof.UniqueId, OriginalOf(added));
        }

        [Fact]
        public void Finding_takes_the_copies_of_an_original_and_the_original_of_a_copy()
        {
            var roof = Grouped(out var copy);

            Assert.Equal(Result.Succeeded, Run("cFindFrameHostMirrors", roof));
            Assert.Equal(new[] { copy.Id }, UiApp.ActiveUIDocument.Selection.GetElementIds());
            Assert.Equal(Result.Succeeded, Run("cFindOriginalFrameGroup", copy));
            Assert.Equal(new[] { roof.Id }, UiApp.ActiveUIDocument.Selection.GetElementIds());
        }

        [Fact]
        public void Removing_a_copy_from_its_frames_group_unlinks_it_and_leaves_its_frame()
        {
            var roof = Grouped(out var copy);

            Assert.Equal(Result.Succeeded, Run("cRemoveFromFramesGroup", copy));

            Assert.Null(OriginalOf(copy));
            Assert.Empty(new MirrorHostInfoProvider().Provide(roof).MirroredFromThis);
            // The copy's frame still matches the original after unlinking.
            Assert.Equal(Starts(roof), Starts(copy, Offset));
        }

        [Fact]
        public void Updating_by_the_host_link_copies_the_changed_frame_of_the_original_anew_onto_its_copies()
        {
            var roof = Grouped(out var copy);
            // Moving a rafter of the original by 0.5 along x makes the two frames differ until the
            // update.
            ElementTransformUtils.MoveElement(Doc, Rafters()[0].Id, new XYZ(0.5, 0, 0));

            Assert.Equal(Result.Succeeded, Run("cUpdateSimilarByHostLink", copy));

            Assert.Equal(Starts(roof), Starts(copy, Offset));
            // There are still twelve members, so the update replaces the copy's members instead of
            // adding to them.
            Assert.Equal(12, Members().Length);
            Assert.Equal(roof.UniqueId, OriginalOf(copy));
        }

        [Fact]
        public void Copying_a_frame_copies_the_selected_roof_with_its_frame_along_the_picked_line()
        {
            var roof = FramedRoof();
            // The picked line, from the origin to the offset, gives the direction and distance of
            // the copy.
            var line = new ModelLine(Doc) { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, Offset)) };
            UiApp.ActiveUIDocument.Selection.ClickNext(line.Id);

            Assert.Equal(Result.Succeeded, Run("cCopyFrame", roof));

            // Single fails unless the command made exactly one new roof.
            var copy = new FilteredElementCollector(Doc).OfClass(typeof(RoofBase)).Single(x => x.Id != roof.Id);
            Assert.Equal(Starts(roof), Starts(copy, Offset));
            Assert.Equal(roof.UniqueId, OriginalOf(copy));
        }

        [Fact]
        public void A_frames_group_command_with_nothing_selected_ends_cancelled_without_a_change()
        {
            FramedRoof();

            Assert.Equal(Result.Cancelled, Run("cCreateFramesGroup"));

            // Still six members: nothing was framed or copied.
            Assert.Equal(6, Members().Length);
        }
    }
}
