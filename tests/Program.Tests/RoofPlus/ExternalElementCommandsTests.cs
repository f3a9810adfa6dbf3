/*
 * Checks that removing an external free element from a frame drops it from the stored frame but
 * keeps it in the document. The setup adds a beam to the frame's external element list with the
 * free element type and records the wall's uid on the beam through StudInfo. It then persists the
 * frame on the wall before the command runs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The commands on elements added to a frame from outside it.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class ExternalElementCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Removing_a_selected_external_free_element_takes_it_out_of_the_stored_frame_and_leaves_it_in_the_model()
        {
            var wall = Frames.Wall(Doc);
            var stud = Frames.Member(Doc, new XYZ(2, 0, 0), new XYZ(2, 0, 8));
            var beam = Frames.Member(Doc, new XYZ(0, 0, 4), new XYZ(10, 0, 4));
            var frame = Frames.FrameStuds(wall, stud);
            frame.ExternalAdditionalFrameElements.AddedExternalFrameElements.Add(beam, StudType.AddedExternalFreeFrameElement);
            StudInfo.PersistOn(beam, wall.UniqueId, string.Empty);
            // Persisting after the additions stores the frame with the beam in its external list,
            // which is what the command then edits.
            frame.PersistOn(new FramingHost(wall), frame.LayerInfo.MainLayer);

            Assert.Equal(Result.Succeeded, Run("cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional", beam));

            // The beam must still be found by its uid, so the command only unlinks it and does not
            // delete it.
            Assert.NotNull(Doc.GetElement(beam.UniqueId));
            Assert.Empty(Frames.StoredFrame(wall).ExternalAdditionalFrameElements.AddedExternalFrameElements.Elements);
        }
    }
}
