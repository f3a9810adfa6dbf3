/*
 * Tests two delete commands on a brace stored in a framed roof's frame. Each test frames a roof,
 * adds a brace member between two rafters, and runs a command with that member selected. It then
 * checks that the member is gone from the model, that the rafter the brace starts at stays, and
 * that the stored frame holds no braces. Brace reads the stored frame, so it must run after
 * FramedRoof.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The bracing commands on a framed host.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class BracingCommandsTests : FramedRoofCommands
    {
        /// <summary>A member from the eave end of the first rafter to the ridge end of the second, a brace of the roof's stored frame.</summary>
        private FamilyInstance Brace(RoofBase roof, FamilyInstance[] rafters)
        {
            var member = Frames.Member(Doc, Start(rafters[0]), ((LocationCurve)rafters[1].Location).Curve.GetEndPoint(1));
            // Frames.Brace gives the frame a new BracingManager, so this member is its only brace
            // and an empty list afterwards means it was removed.
            Frames.Brace(roof, Frames.StoredFrame(roof), member);
            return member;
        }

        [Fact]
        public void Deleting_a_brace_removes_its_member_and_the_brace_from_the_stored_frame()
        {
            var roof = FramedRoof();
            var stud = Rafters()[0];
            var member = Brace(roof, Rafters());
            // Kept before the run so the lookup after deletion has an id to use.
            string uid = member.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteAdditionalElementsOrBraceOrCopiedElements", member));

            Assert.Null(Doc.GetElement(uid));
            // The brace starts at this rafter, so deleting the brace must not take the rafter with
            // it.
            Assert.NotNull(Doc.GetElement(stud.UniqueId));
            Assert.Empty(Frames.StoredFrame(roof).BracingManager.Braces);
        }

        [Fact]
        public void Deleting_a_brace_takes_the_selected_brace_and_leaves_a_selected_stud()
        {
            var roof = FramedRoof();
            var stud = Rafters()[0];
            var member = Brace(roof, Rafters());
            string uid = member.UniqueId;

            // The rafter is selected with the brace, and only the brace may go.
            Assert.Equal(Result.Succeeded, Run("cDeleteBrace", stud, member));

            Assert.Null(Doc.GetElement(uid));
            Assert.NotNull(Doc.GetElement(stud.UniqueId));
            Assert.Empty(Frames.StoredFrame(roof).BracingManager.Braces);
        }
    }
}
