using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Xunit;

namespace Program.Tests._017
{
    /// <summary>Details given to a frame by a details configuration, and details taken off its members.</summary>
    public class DetailsOnFramesTests
    {
        private readonly Document doc = new Document();

        private FamilyInstance Member()
        {
            var member = new FamilyInstance(doc) { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming) };
            StudInfo.PersistOn(member, "frame host");
            return member;
        }

        private FamilySymbol DetailType(string name) => new FamilySymbol(doc)
        {
            Name = name,
            Family = new Family(doc) { Name = name, FamilyPlacementType = FamilyPlacementType.WorkPlaneBased },
            Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel)
        };

        private FamilyInstance Detail(FamilySymbol type, Element member) => new FamilyInstance(doc) { Symbol = type, Host = member };

        [Fact]
        public void A_selected_detail_takes_the_details_of_its_type_off_its_member_and_a_selected_member_all_its_details()
        {
            var stud = Member();
            var otherStud = Member();
            var nailPlate = DetailType("Nail plate");
            var hole = DetailType("Hole");
            var plate1 = Detail(nailPlate, stud);
            var plate2 = Detail(nailPlate, stud);
            var holeInStud = Detail(hole, stud);
            var plateOnOther = Detail(nailPlate, otherStud);
            var uiDoc = new UIDocument(doc);

            uiDoc.Selection.SetElementIds(new[] { plate1.Id });
            Assert.Equal(Result.Succeeded, AdditionalDetailsService.PromptToDeleteDetails(uiDoc));

            Assert.Null(doc.GetElement(plate1.Id));
            Assert.Null(doc.GetElement(plate2.Id));
            Assert.NotNull(doc.GetElement(holeInStud.Id));
            Assert.NotNull(doc.GetElement(plateOnOther.Id));

            uiDoc.Selection.SetElementIds(new[] { stud.Id });
            AdditionalDetailsService.PromptToDeleteDetails(uiDoc);

            Assert.Null(doc.GetElement(holeInStud.Id));
            Assert.NotNull(doc.GetElement(stud.Id));
            Assert.NotNull(doc.GetElement(plateOnOther.Id));
        }

        [Fact]
        public void Another_details_configuration_replaces_a_frames_settings_and_keeps_what_was_placed_so_it_is_deleted_before_the_details_are_made_again()
        {
            var frame = new TotalFrame();
            AddDetailsInFrame.AssignDetailsConfiguration(frame, new FrameDetailsConfiguration { ConfigurationName = "Nailing" });
            var placed = Detail(DetailType("Nail plate"), Member());
            frame.DetailsOnStudsJoistsManager.PlacedElements.Add(placed.UniqueId);
            var onStuds = frame.DetailsOnStudsJoistsManager;
            var screwing = new FrameDetailsConfiguration { ConfigurationName = "Screwing" };

            AddDetailsInFrame.AssignDetailsConfiguration(frame, screwing);

            Assert.Equal(screwing.GUID, frame.FrameDetailsId.GUID);
            Assert.Same(onStuds, frame.DetailsOnStudsJoistsManager);
            Assert.Same(screwing.DetailsOnStud, frame.DetailsOnStudsJoistsManager.VertHoleSettings);
            Assert.Same(screwing.DetailsOnPlates, frame.DetailsOnHorizontalManager.VertHoleSettings);
            Assert.Same(screwing.HolesOnPlates, frame.VerticalHoleManager.VertHoleSettings);
            Assert.Same(screwing.AdditionalDetails, frame.AdditionalDetailsManager.Settings);
            Assert.Equal((true, false), (frame.DetailsOnHorizontalManager.DetailsOnHorizontal, frame.DetailsOnHorizontalManager.DetailsOnStuds));
            Assert.Equal((false, true), (onStuds.DetailsOnHorizontal, onStuds.DetailsOnStuds));

            FramingUpdater.DeleteAllDetails(frame, doc);

            Assert.Null(doc.GetElement(placed.Id));
        }
    }
}
