using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The commands that take beams of no frame into the frame of a framed roof as its horizontal additional elements,
    /// and take them out again.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class ExternalHorizontalCommandsTests : FramedRoofCommands
    {
        /// <summary>A beam of no frame across the rafters, at the given distance up the slope.</summary>
        private FamilyInstance Beam(double y) => Frames.Member(Doc, new XYZ(0, y, 3 + y / 2), new XYZ(10, y, 3 + y / 2));

        /// <summary>The beam, as an external horizontal additional element of the roof's stored frame (null when not).</summary>
        private AdditionalElementCreateData External(RoofBase roof, FamilyInstance beam) =>
            ExternalAdditionalElementInFrameSelectionFilter.GetAdditionalExternal(StoredFrame(roof), beam);

        /// <summary>The roof framed, with the beams added to its frame by the first adding command.</summary>
        private RoofBase FramedRoofWith(params FamilyInstance[] beams)
        {
            var roof = FramedRoof();
            UiApp.ActiveUIDocument.Selection.ClickNext(Rafters()[1].Id);
            Assert.Equal(Result.Succeeded, Run("cAddExternalElementsAssHorAdditional", beams));
            return roof;
        }

        [Fact]
        public void Adding_selected_beams_to_a_picked_rafters_frame_stores_them_as_external_elements_splitting_the_studs_they_cross_vertically_on_the_sloped_command()
        {
            var beam = Beam(2);
            var sloped = Beam(4);
            var roof = FramedRoofWith(beam);
            UiApp.ActiveUIDocument.Selection.ClickNext(Rafters()[1].Id);

            Assert.Equal(Result.Succeeded, Run("cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically", sloped));

            Assert.Equal(AdditionalHorizontalElementType.AddedAsExternalElement, External(roof, beam).HorizontalAdditionalElementType);
            Assert.True(External(roof, beam).SplitCrossedStuds);
            Assert.False(External(roof, beam).SplitCrossedStudsVertically);
            Assert.True(External(roof, sloped).SplitCrossedStudsVertically);
            // The roof's six members and the two beams stay.
            Assert.Equal(8, Members().Length);
        }

        [Fact]
        public void Removing_an_external_element_takes_it_out_of_the_frame_as_a_beam_of_no_frame_and_deleting_one_takes_it_out_of_the_model()
        {
            var removed = Beam(2);
            var deleted = Beam(4);
            var roof = FramedRoofWith(removed, deleted);
            string uid = deleted.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cRemoveExternalElementsAssHorAdditional", removed));
            Assert.Equal(Result.Succeeded, Run("cDeleteExternalElementsAssHorAdditional", deleted));

            Assert.Null(External(roof, removed));
            Assert.Null(StudInfo.GetStudInfoFromElement(removed));
            Assert.NotNull(Doc.GetElement(removed.UniqueId));
            Assert.Null(Doc.GetElement(uid));
            Assert.Empty(StoredFrame(roof).AdditionalElementsManager.Horizontal);
        }

        [Fact]
        public void Removing_a_selected_rafter_as_an_external_element_ends_without_taking_it_out_of_its_frame()
        {
            var beam = Beam(2);
            var roof = FramedRoofWith(beam);
            var rafter = Rafters()[0];

            Assert.Equal(Result.Cancelled, Run("cRemoveExternalElementsAssHorAdditional", rafter));

            Assert.NotNull(StudInfo.GetStudInfoFromElement(rafter));
            Assert.NotNull(External(roof, beam));
        }
    }
}
