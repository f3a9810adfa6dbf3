/*
 * Checks that deleting an additional horizontal element's member through cDeleteDetails removes
 * both the member and its record from the frame stored on the wall. The test frames a wall and
 * adds one member. It registers that member as a horizontal additional element whose profile holds
 * it as a framing beam, then persists the stud info and the frame before running the command.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using Program.Tests.FramingExtensions4D;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The additional element commands on a wall framed by the framing manager.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class AdditionalElementCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Deleting_a_selected_additional_element_removes_its_member_and_the_element_from_the_stored_frame()
        {
            var manager = FramedWalls.Frame(Doc);
            var wall = manager.FrameHost.ParentHost;
            // Counted before the extra member is made, so equality afterwards shows that only that
            // member was removed.
            int members = FramedWalls.Members(Doc).Length;
            var member = Frames.Member(Doc, new XYZ(0, 0, 5), new XYZ(10, 0, 5));
            var frame = Frames.StoredFrame(wall);
            // Makes sure the additional elements manager exists before its settings and lists are
            // used.
            frame.InitAdditionalManagerIfEmpty();
            var element = new AdditionalElementCreateData(frame.AdditionalElementsManager.AdditionalHorizontalElementSettings) { GroupUid = "Group", Number = 1 };
            element.InitAndSetCurve(((LocationCurve)member.Location).Curve);
            element.CreatedSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(member));
            frame.AdditionalElementsManager.Horizontal.Add(element);
            StudInfo.PersistOn(member, wall.UniqueId);
            frame.PersistOn(manager.FrameHost, frame.LayerInfo.MainLayer);
            // Kept because the element can no longer be asked for its unique id once it is
            // deleted.
            string uid = member.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteDetails", member));

            Assert.Null(Doc.GetElement(uid));
            Assert.Equal(members, FramedWalls.Members(Doc).Length);
            Assert.Empty(Frames.StoredFrame(wall).AdditionalElementsManager.Horizontal);
        }
    }
}
