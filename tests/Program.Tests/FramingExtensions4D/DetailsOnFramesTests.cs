/*
 * Checks how details on framing members are deleted, replaced and updated. A selected detail or
 * member has its details deleted, a frame given another details configuration loses the details
 * placed before, and updating a selected framed wall clears its old details. Member makes a
 * structural framing instance carrying StudInfo frame data. DetailType makes a work-plane-based
 * generic model type, and Detail hosts an instance of it on a member. All of them live in the one
 * shared document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Details given to a frame by a details configuration, and details taken off its members.</summary>
    public class DetailsOnFramesTests
    {
        /// <summary>
        /// Every helper builds into this one document, so id lookups in each test see all the
        /// elements it made.
        /// </summary>
        private readonly Document doc = new Document();

        private FamilyInstance Member()
        {
            var member = new FamilyInstance(doc) { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming) };
            // Writes StudInfo frame data onto the instance under the "frame host" value, as frame
            // members carry it.
            StudInfo.PersistOn(member, "frame host");
            return member;
        }

        /// <summary>
        /// The family is work-plane-based and in the generic model category, the kind of type the
        /// details here use.
        /// </summary>
        private FamilySymbol DetailType(string name) => new FamilySymbol(doc)
        {
            Name = name,
            Family = new Family(doc) { Name = name, FamilyPlacementType = FamilyPlacementType.WorkPlaneBased },
            Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel)
        };

        /// <summary>
        /// The detail's Host is the member it sits on; deletion by member follows this link.
        /// </summary>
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

            // Selecting one nail plate deletes both nail plates on the same stud. The hole on that
            // stud and the nail plate on the other stud stay.
            uiDoc.Selection.SetElementIds(new[] { plate1.Id });
            Assert.Equal(Result.Succeeded, AdditionalDetailsService.PromptToDeleteDetails(uiDoc));

            Assert.Null(doc.GetElement(plate1.Id));
            Assert.Null(doc.GetElement(plate2.Id));
            Assert.NotNull(doc.GetElement(holeInStud.Id));
            Assert.NotNull(doc.GetElement(plateOnOther.Id));

            // Selecting the stud deletes every remaining detail hosted on it but keeps the stud
            // itself; details on other members are untouched.
            uiDoc.Selection.SetElementIds(new[] { stud.Id });
            AdditionalDetailsService.PromptToDeleteDetails(uiDoc);

            Assert.Null(doc.GetElement(holeInStud.Id));
            Assert.NotNull(doc.GetElement(stud.Id));
            Assert.NotNull(doc.GetElement(plateOnOther.Id));
        }

        [Fact]
        public void Details_added_with_another_configuration_delete_those_placed_before_and_the_frame_is_stored_with_a_copy_of_it()
        {
            // Frames the shared test wall. The manager holds the frame and the framing host it was
            // built on.
            var manager = FramedWalls.Frame(doc);
            var frame = manager.Frame;
            AddDetailsInFrame.AssignDetailsConfiguration(frame, new FrameDetailsConfiguration { ConfigurationName = "Nailing" });
            var placed = Detail(DetailType("Nail plate"), Member());
            // The detail is recorded by unique id in the frame's placed elements, and the frame is
            // persisted on its host's main layer, so a later update can find the detail and delete
            // it.
            frame.DetailsOnStudsJoistsManager.PlacedElements.Add(placed.UniqueId);
            frame.PersistOn(manager.FrameHost, frame.LayerInfo.MainLayer);
            var screwing = new FrameDetailsConfiguration { ConfigurationName = "Screwing" };
            screwing.DetailsOnStud.TypeName = "Screw 6x90";

            // Applying the Screwing configuration to the wall's frames deletes the recorded detail
            // and stores the frame again. It is read back below through TotalFrameUtils.
            Assert.Equal(Result.Succeeded, new AddDetailsInFrame(doc, new List<WallAndFrames> { WallAndFrames.Get(manager.FrameHost) }, screwing).AddUpdateDetails(false));

            Assert.Null(doc.GetElement(placed.Id));
            var stored = TotalFrameUtils.GetTotalFrameFromElement(manager.FrameHost, frame.LayerInfo.MainLayer);
            // The stored frame refers to the new configuration by GUID. The stud detail type name
            // lands in the vertical hole settings, and both stud and horizontal details are
            // switched on.
            Assert.Equal(screwing.GUID, stored.FrameDetailsId.GUID);
            Assert.Equal("Screw 6x90", stored.DetailsOnStudsJoistsManager.VertHoleSettings.TypeName);
            Assert.True(stored.DetailsOnStudsJoistsManager.DetailsOnStuds);
            Assert.True(stored.DetailsOnHorizontalManager.DetailsOnHorizontal);
        }

        [Fact]
        public void Updating_the_details_of_a_selected_framed_wall_deletes_the_details_placed_before_and_nothing_selected_cancels()
        {
            var manager = FramedWalls.Frame(doc);
            var frame = manager.Frame;
            AddDetailsInFrame.AssignDetailsConfiguration(frame, new FrameDetailsConfiguration { ConfigurationName = "Nailing" });
            var placed = Detail(DetailType("Nail plate"), Member());
            frame.DetailsOnStudsJoistsManager.PlacedElements.Add(placed.UniqueId);
            frame.PersistOn(manager.FrameHost, frame.LayerInfo.MainLayer);
            // Selects the element behind the framing host's ParentHost, which is what
            // UpdateDetails reads from the selection.
            new UIDocument(doc).Selection.SetElementIds(new[] { manager.FrameHost.ParentHost.Id });

            // The first update deletes the old detail and clears the selection. The second call
            // therefore finds nothing selected and returns Cancelled.
            Assert.Equal(Result.Succeeded, AddDetailsShow.UpdateDetails(doc));

            Assert.Null(doc.GetElement(placed.Id));
            Assert.Empty(new UIDocument(doc).Selection.GetElementIds());
            Assert.Equal(Result.Cancelled, AddDetailsShow.UpdateDetails(doc));
        }
    }
}
