/*
 * Checks the two brace deletion commands on a wall whose stored frame holds a stud braced by a
 * sloping member. Each test builds the same frame with the Frames helpers and runs one command by
 * name through the inherited Run. It then checks that the brace member is gone, the stud remains
 * and the stored frame's bracing manager lists no braces.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The bracing commands on a framed host.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class BracingCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Deleting_a_brace_removes_its_member_and_the_brace_from_the_stored_frame()
        {
            var wall = Frames.Wall(Doc);
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            var member = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(6, 0, 8));
            // The stud is framed on the wall first and the member is then braced to that frame, so
            // the brace belongs to a frame already stored on the wall.
            Frames.Brace(wall, Frames.FrameStuds(wall, stud), member);
            // The uid is read before the command runs, so the deleted member can still be looked
            // up by it afterwards.
            string uid = member.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteAdditionalElementsOrBraceOrCopiedElements", member));

            Assert.Null(Doc.GetElement(uid));
            Assert.NotNull(Doc.GetElement(stud.UniqueId));
            Assert.Empty(Frames.StoredFrame(wall).BracingManager.Braces);
        }

        [Fact]
        public void Deleting_a_brace_takes_the_selected_brace_and_leaves_a_selected_stud()
        {
            var wall = Frames.Wall(Doc);
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            var member = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(6, 0, 8));
            Frames.Brace(wall, Frames.FrameStuds(wall, stud), member);
            string uid = member.UniqueId;

            // The stud is passed along with the brace, and the check on it shows the command
            // deletes only the brace among the elements it gets.
            Assert.Equal(Result.Succeeded, Run("cDeleteBrace", stud, member));

            Assert.Null(Doc.GetElement(uid));
            Assert.NotNull(Doc.GetElement(stud.UniqueId));
            Assert.Empty(Frames.StoredFrame(wall).BracingManager.Braces);
        }
    }
}
