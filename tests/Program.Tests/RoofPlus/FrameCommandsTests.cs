/*
 * Checks that deleting the frame of a wall, reached through one of its studs, deletes the frame's
 * other members and leaves no frame stored on the wall.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The frame commands on a framed host.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FrameCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Deleting_the_frame_of_a_selected_stud_removes_the_frames_members_and_the_stored_frame()
        {
            var wall = Frames.Wall(Doc);
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            var other = Frames.Member(Doc, new XYZ(4, 0, 0), new XYZ(4, 0, 8));
            Frames.FrameStuds(wall, stud, other);
            // The other stud's uid is read before the command so it can be looked up after
            // deletion.
            string uid = other.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteFrame", stud));

            Assert.Null(Doc.GetElement(uid));
            Assert.Empty(new FramingHost(wall).GetTotalFramesFromElement());
        }
    }
}
