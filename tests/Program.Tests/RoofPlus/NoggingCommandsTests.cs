/*
 * Runs the delete plates and noggings command on a stud and a nogging selected together, and
 * checks that only the nogging is deleted. Beyond the document, the stored wall frame must flag
 * the nogging's beam entry with the deleted stud setting and leave the stud's entry unflagged.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The nogging commands on a framed host.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class NoggingCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Deleting_plates_and_noggings_takes_the_selected_nogging_and_leaves_a_selected_stud()
        {
            var wall = Frames.Wall(Doc);
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            var nogging = Frames.Member(Doc, new XYZ(2, 0, 4), new XYZ(4, 0, 4));
            Frames.Nogging(wall, Frames.FrameStuds(wall, stud), nogging);
            // Taken before the run because the nogging element is gone afterwards and the stored
            // frame is searched by this uid.
            string uid = nogging.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeletePlates", stud, nogging));

            Assert.Null(Doc.GetElement(uid));
            Assert.NotNull(Doc.GetElement(stud.UniqueId));
            var frame = Frames.StoredFrame(wall);
            // The frame still holds an entry for the deleted nogging, flagged rather than removed.
            Assert.True(frame.FindNoggingsByBeamUid(uid).ProfileCurve.FramingBeamsMngr.Find(uid).GetBoolSetting(DeleteStudService.DeletedStudSettingKey));
            Assert.False(frame.FindAnySegmentByBeamUid(stud.UniqueId).ProfileCurve.FramingBeamsMngr.Find(stud.UniqueId).GetBoolSetting(DeleteStudService.DeletedStudSettingKey));
        }
    }
}
