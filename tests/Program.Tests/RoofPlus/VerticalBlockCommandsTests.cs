/*
 * Adds a vertical block at a rafter of a framed roof through its service, as the block window
 * would, and checks that the block's member takes the rafter's place. Places are compared as
 * strings of the location line's end points and the member's facing, so a member counts as in the
 * place only when all three print alike. The other tests check the command's cancel path and how
 * each insert direction maps the frame's axis.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>A vertical block added to a framed roof, past the window of its members.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class VerticalBlockCommandsTests : FramedRoofCommands
    {
        [Fact]
        public void Adding_a_vertical_block_at_a_rafter_puts_its_member_in_the_rafters_place_and_keeps_it_there_through_an_update_of_the_frame()
        {
            var roof = FramedRoof();
            var rafter = Rafters()[1];
            // Taken before the add, because the add deletes the rafter.
            string place = Place(rafter);
            var frame = StoredFrame(roof);
            // The additional elements manager is read on the next line, so it has to exist first.
            frame.InitAdditionalManagerIfEmpty();

            // What the block window hands on when it is accepted: the members of the frame's additional vertical elements.
            AdditionalVerticalBlockServices.Add(new FramingHost(roof), frame, rafter,
                new AdditionalVerticalBlockSettings(frame.AdditionalElementsManager.AdditionalVerElementSettings.Settings));

            AssertTheBlocksMemberAloneIn(place, roof);
            // The block replaces the rafter rather than standing beside it.
            Assert.Null(Doc.GetElement(rafter.Id));
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            // An update of the frame neither moves the block's member nor lays a rafter again
            // beside it.
            AssertTheBlocksMemberAloneIn(place, roof);
        }

        [Fact]
        public void Adding_a_vertical_block_with_the_roof_picked_in_place_of_a_member_ends_without_a_change()
        {
            var roof = FramedRoof();
            int members = Members().Length;

            // The roof is not a member, so the command cancels.
            Assert.Equal(Result.Cancelled, Run("cAddVerticalBlock", roof));

            // No member was added and no block was stored.
            Assert.Equal(members, Members().Length);
            Assert.Empty(StoredFrame(roof).AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks);
        }

        [Fact]
        public void An_insert_direction_keeps_the_frames_left_to_right_axis_and_only_left_reverses_it()
        {
            var leftToRight = new XYZ(1, 0, 0);

            Assert.True(InsertDirection.LeftToRight.PickDirection(leftToRight).IsAlmostEqualTo(leftToRight));
            Assert.True(InsertDirection.Right.PickDirection(leftToRight).IsAlmostEqualTo(leftToRight));
            // Right keeps the axis as LeftToRight does; only Left gives (-1, 0, 0).
            Assert.True(InsertDirection.Left.PickDirection(leftToRight).IsAlmostEqualTo(leftToRight.Negate()));
        }

        /// <summary>The roof's one block has one member, in the place, and no other member stands there.</summary>
        private void AssertTheBlocksMemberAloneIn(string place, Element roof)
        {
            // Single on the blocks and on their members fails the test if more than one was made.
            var member = StoredFrame(roof).AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.Single().CreatedSegment.GetAllBeams(Doc).Single();
            Assert.Equal(place, Place(member));
            // Rafters() holds the block's member, and no other rafter matches its place.
            Assert.Equal(member.Id, Rafters().Single(x => Place(x) == place).Id);
        }

        /// <summary>The member's location line (start, end) and facing.</summary>
        private static string Place(FamilyInstance member)
        {
            var line = ((LocationCurve)member.Location).Curve;
            // Both end points and the facing go into one string, so two members match only when
            // all three print alike.
            return $"{line.GetEndPoint(0)} {line.GetEndPoint(1)} {member.FacingOrientation}";
        }
    }
}
