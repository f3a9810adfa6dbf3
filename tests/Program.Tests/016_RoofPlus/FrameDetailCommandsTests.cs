using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>The commands on the details placed in the frames of a framed roof.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FrameDetailCommandsTests : FramedRoofCommands
    {
        [Fact]
        public void Deleting_the_frame_details_of_a_selected_roof_deletes_the_details_and_drops_their_settings_from_the_stored_frame()
        {
            var roof = FramedRoof();
            var detail = Frames.Member(Doc, new XYZ(1, 0, 3), new XYZ(1, 1, 3.5));
            var frame = StoredFrame(roof);
            frame.DetailsOnHorizontalManager = new VerticalHolesManager { PlacedElements = { detail.UniqueId } };
            frame.PersistOn(new FramingHost(roof), frame.LayerInfo.MainLayer);
            string uid = detail.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteFrameDetails", roof));

            Assert.Null(Doc.GetElement(uid));
            Assert.Null(StoredFrame(roof).DetailsOnHorizontalManager);
            Assert.Equal(6, Members().Length);
        }
    }
}
