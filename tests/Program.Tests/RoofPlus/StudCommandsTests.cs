/*
 * Frames a wall with two studs and deletes one of them with cDeleteStuds. The test checks that the
 * element is gone while the other stud stays. The stored frame keeps a record of the deleted
 * stud's beam with the deleted flag set, and the kept stud's flag stays false.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The stud commands on a framed host.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class StudCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Deleting_a_stud_removes_its_member_and_marks_it_deleted_in_the_stored_frame()
        {
            var wall = Frames.Wall(Doc);
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            var kept = Frames.Member(Doc, new XYZ(4, 0, 0), new XYZ(4, 0, 8));
            Frames.FrameStuds(wall, stud, kept);
            // The UniqueId is taken before the run, because the stud is then deleted and the test
            // looks it up by this string.
            string uid = stud.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteStuds", stud));

            Assert.Null(Doc.GetElement(uid));
            Assert.NotNull(Doc.GetElement(kept.UniqueId));
            var frame = Frames.StoredFrame(wall);
            // The beam record is still in the stored frame after the deletion, found by the old
            // UniqueId, and carries the deleted flag.
            Assert.True(frame.FindAnySegmentByBeamUid(uid).ProfileCurve.FramingBeamsMngr.Find(uid).GetBoolSetting(DeleteStudService.DeletedStudSettingKey));
            Assert.False(frame.FindAnySegmentByBeamUid(kept.UniqueId).ProfileCurve.FramingBeamsMngr.Find(kept.UniqueId).GetBoolSetting(DeleteStudService.DeletedStudSettingKey));
        }
    }
}
