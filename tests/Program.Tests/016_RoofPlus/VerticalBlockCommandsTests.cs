using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>A vertical block added to a framed roof, past the window of its members.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class VerticalBlockCommandsTests : FramedRoofCommands
    {
        [Fact]
        public void Adding_a_vertical_block_at_a_rafter_lays_its_member_up_the_slope_there_and_keeps_it_through_an_update_of_the_frame()
        {
            var roof = FramedRoof();
            var rafter = Rafters()[1];
            var before = Members();
            var frame = StoredFrame(roof);
            frame.InitAdditionalManagerIfEmpty();

            // What the block window hands on when it is accepted: the members of the frame's additional vertical elements.
            AdditionalVerticalBlockServices.Add(new FramingHost(roof), frame, rafter,
                new AdditionalVerticalBlockSettings(frame.AdditionalElementsManager.AdditionalVerElementSettings.Settings));

            var member = Members().Except(before).Single();
            Assert.InRange(Start(member).X - Start(rafter).X, 0, 0.15);
            Assert.Equal(Start(rafter).Z, Start(member).Z, 6);
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            var block = StoredFrame(roof).AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks.Single();
            Assert.True(Start(block.CreatedSegment.GetAllBeams(Doc).Single()).IsAlmostEqualTo(Start(member)));
        }

        [Fact]
        public void Adding_a_vertical_block_with_the_roof_picked_in_place_of_a_member_ends_without_a_change()
        {
            var roof = FramedRoof();
            int members = Members().Length;

            Assert.Equal(Result.Cancelled, Run("cAddVerticalBlock", roof));

            Assert.Equal(members, Members().Length);
            Assert.Empty(StoredFrame(roof).AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks);
        }
    }
}
