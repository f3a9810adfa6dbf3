/*
 * Tests of the bracing commands on a framed roof. They use helpers inherited from
 * FramedRoofCommands to frame the roof, list its members, plates and rafters, queue picks and run
 * commands by name. Each test queues clicks, runs a command or a creator, then compares the
 * members and the stored frame with those before. ConfigureTimber settles the configuration that
 * the roof is framed with.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The bracing commands on a framed roof: braces between its rafters, corner braces from its plates and brace
    /// groups; the modifications past their windows.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class BraceCommandsTests : FramedRoofCommands
    {
        /// <summary>The roof's configuration braces with its timber, corner braces starting 1 from the corner.</summary>
        public BraceCommandsTests()
        {
            ConfigureTimber = (config, timber) =>
            {
                config.BracingSettings.TypeUID = config.CornerBracingSettings.TypeUID = config.BraceGroupSettings.TypeUID = timber.UniqueId;
                // This offset of 1 is the XYZ.BasisX that AssertCornerBrace steps back from the
                // corner.
                config.CornerBracingSettings.HorizontalOffset = 1;
            };
        }

        /// <summary>The member clicked at the distance along it from its start.</summary>
        private void Click(FamilyInstance member, double distance) => UiApp.ActiveUIDocument.Selection.ClickNext(member.Id,
            Start(member) + ((Line)((LocationCurve)member.Location).Curve).Direction * distance);

        /// <summary>The member the command lays, the first rafter clicked low and the third high.</summary>
        private FamilyInstance BraceBetweenRafters(string action, out FamilyInstance[] rafters)
        {
            rafters = Rafters();
            var before = Members();
            // The clicks sit 1 and 5 along the first and third rafters, leaving the second rafter
            // between them.
            Click(rafters[0], 1);
            Click(rafters[2], 5);
            Assert.Equal(Result.Succeeded, Run(action));
            // Except keeps only what the command added, and Single fails if the command added no
            // member or more than one.
            return Members().Except(before).Single();
        }

        /// <summary>The members of the brace group the command lays between the first two rafters.</summary>
        private FamilyInstance[] BraceGroupBetweenRafters()
        {
            var rafters = Rafters();
            var before = Members();
            Click(rafters[0], 1);
            Click(rafters[1], 1);
            Assert.Equal(Result.Succeeded, Run("cAutoAddBracesBetweenTwo"));
            // Every member the command adds counts as part of the group.
            return Members().Except(before).ToArray();
        }

        /// <summary>
        /// The argument order matters: the check is true when cutting is among the solids that cut
        /// the cut element.
        /// </summary>
        private static bool Cuts(Element cutting, Element cut) => SolidSolidCutUtils.GetCuttingSolids(cut).Contains(cutting.Id);

        /// <summary>
        /// The corner brace starts on the eave plate 1 (the horizontal offset) beside the rafter, toward the plate's pick,
        /// and ends on the rafter as far up it from the plate as given.
        /// </summary>
        private void AssertCornerBrace(FamilyInstance brace, FamilyInstance rafter, double up)
        {
            var plate = Plates()[0];
            // The corner is where the rafter's X meets the plate's Y and Z.
            var corner = new XYZ(Start(rafter).X, Start(plate).Y, Start(plate).Z);
            var line = (Line)((LocationCurve)brace.Location).Curve;
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(corner - XYZ.BasisX));
            Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(corner + ((Line)((LocationCurve)rafter.Location).Curve).Direction * up));
            // If the rafter runs square to X, the brace rises up over a run of 1, so its angle to
            // X is atan(up). The assert compares to 9 decimal places.
            Assert.Equal(System.Math.Atan(up), line.Direction.AngleTo(XYZ.BasisX), 9);
        }

        [Fact]
        public void Adding_a_brace_lays_it_from_the_eave_plate_on_the_first_rafter_to_the_ridge_plate_on_the_second_cutting_the_rafters_it_crosses()
        {
            var roof = FramedRoof();
            var plates = Plates();

            var brace = BraceBetweenRafters("cAddBracingBetweenStuds", out var rafters);

            var line = ((LocationCurve)brace.Location).Curve;
            // The brace starts on the eave plate at the first rafter's X and ends on the ridge
            // plate at the third rafter's X.
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(Start(rafters[0]).X, Start(plates[0]).Y, Start(plates[0]).Z)));
            Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(Start(rafters[2]).X, Start(plates[1]).Y, Start(plates[1]).Z)));
            Assert.Equal(BraceAddPossiton.ToCenter, StoredFrame(roof).BracingManager.Braces.Single().BracingPossition);
            // The brace cuts the rafter it crosses, but not the fourth rafter outside its span.
            Assert.True(Cuts(brace, rafters[1]));
            Assert.False(Cuts(brace, rafters[3]));
        }

        [Fact]
        public void Adding_an_internal_brace_puts_it_to_the_internal_side()
        {
            var roof = FramedRoof();

            // The rafters are not needed here, so they are discarded with out _.
            BraceBetweenRafters("cAddBracingBetweenStudsInternal", out _);

            Assert.Equal(BraceAddPossiton.ToInternalSide, StoredFrame(roof).BracingManager.Braces.Single().BracingPossition);
        }

        [Fact]
        public void Adding_a_non_continuous_brace_puts_it_in_the_centre_cut_by_the_rafter_it_crosses()
        {
            var roof = FramedRoof();

            var brace = BraceBetweenRafters("cAddBracingBetweenStudsCenterNonContinious", out var rafters);

            Assert.Equal(BraceAddPossiton.ToCenter, StoredFrame(roof).BracingManager.Braces.Single().BracingPossition);
            // Here the cut runs the other way: the rafter cuts the brace.
            Assert.True(Cuts(rafters[1], brace));
            Assert.False(Cuts(brace, rafters[1]));
        }

        [Fact]
        public void Adding_a_brace_with_the_roof_picked_in_place_of_a_member_ends_without_a_change()
        {
            var roof = FramedRoof();
            int members = Members().Length;

            // The roof itself is passed as the pick, and the command must neither add a member nor
            // store a brace.
            Assert.Equal(Result.Cancelled, Run("cAddBracingBetweenStuds", roof));

            Assert.Equal(members, Members().Length);
            Assert.Empty(StoredFrame(roof).BracingManager.Braces);
        }

        [Fact]
        public void Adding_corner_braces_to_the_external_and_the_internal_side_lays_each_up_the_rafter_at_the_fixed_slope_and_stores_its_side()
        {
            var roof = FramedRoof();
            var plates = Plates();
            var rafters = Rafters();
            var before = Members();

            // The plate clicks at 3 and at 7 along its length choose the two places on the eave
            // plate.
            Click(plates[0], 3);
            Click(rafters[1], 1.5);
            Assert.Equal(Result.Succeeded, Run("cAddCornerBraceExternalSide"));
            Click(plates[0], 7);
            Click(rafters[3], 1.5);
            Assert.Equal(Result.Succeeded, Run("cAddCornerBraceInternalSide"));

            // At the default slope of 45°, as far up the rafter as the start is beside it.
            var braces = Members().Except(before).ToArray();
            // braces[0] and braces[1] are taken in the order Members() lists them.
            AssertCornerBrace(braces[0], rafters[1], 1);
            AssertCornerBrace(braces[1], rafters[3], 1);
            Assert.Equal(new[] { BraceAddPossiton.ToExternalSide, BraceAddPossiton.ToInternalSide },
                StoredFrame(roof).BracingManager.Braces.Select(x => x.BracingPossition).ToArray());
        }

        [Fact]
        public void Adding_a_corner_brace_with_both_ends_by_offsets_ends_it_the_vertical_offset_up_the_rafter()
        {
            // += adds a second handler, so the constructor's settings are applied first and these
            // settings after them. Both are in place before FramedRoof() is called.
            ConfigureTimber += (config, _) =>
            {
                config.CornerBracingSettings.CornerBracePlacementType = CornerBracePlacementType.BothEndsByOffsets;
                config.CornerBracingSettings.VerticalOffset = 0.5;
            };
            FramedRoof();
            var rafters = Rafters();
            var before = Members();

            Click(Plates()[0], 3);
            Click(rafters[1], 1.5);
            Assert.Equal(Result.Succeeded, Run("cAddCornerBrace"));

            // Here the end lies 0.5 up the rafter, the vertical offset, in place of 1.
            AssertCornerBrace(Members().Except(before).Single(), rafters[1], 0.5);
        }

        [Fact]
        public void Deleting_a_brace_group_removes_all_its_members_and_the_group_from_the_stored_frame()
        {
            var roof = FramedRoof();
            int members = Members().Length;
            var group = BraceGroupBetweenRafters();

            // Deleting any one member of the group is expected to remove the whole group.
            Assert.Equal(Result.Succeeded, Run("cDeleteBraceGroup", group[0]));

            // The member count must return to its value from before the group was laid.
            Assert.Equal(members, Members().Length);
            Assert.Empty(StoredFrame(roof).BracingGroupManager.Groups);
        }

        [Fact]
        public void A_brace_group_laid_between_four_members_ends_as_done_and_one_bounded_by_a_single_rafter_as_cancelled()
        {
            FramedRoof();
            var rafters = Rafters();
            var plates = Plates();
            var before = Members();
            // The creator is used directly on the active UI document, and PromptToCreate takes the
            // four queued clicks.
            var creator = new BracingBetweenFourCreator(UiApp.ActiveUIDocument);

            // The two sides, then the bottom and the top.
            Click(rafters[0], 1);
            Click(rafters[1], 1);
            Click(plates[0], 1);
            Click(plates[1], 1);
            Assert.Equal(Result.Succeeded, creator.PromptToCreate());
            Assert.NotEmpty(Members().Except(before));

            // One rafter picked as both sides bounds no bay, so nothing is laid.
            before = Members();
            Click(rafters[2], 1);
            // The same rafter picked twice gives no bay, for both the creator and the command.
            Click(rafters[2], 1);
            Click(plates[0], 1);
            Click(plates[1], 1);
            Assert.Equal(Result.Cancelled, creator.PromptToCreate());
            Click(rafters[2], 1);
            Click(rafters[2], 1);
            Assert.Equal(Result.Cancelled, Run("cAutoAddBracesBetweenTwo"));
            // Neither cancelled attempt may leave a member behind.
            Assert.Equal(before.Length, Members().Length);
        }

        [Fact]
        public void Modifying_a_brace_lays_its_member_again_with_the_type_and_on_the_side_its_settings_now_name()
        {
            var roof = FramedRoof();
            var member = BraceBetweenRafters("cAddBracingBetweenStuds", out _);
            var frame = StoredFrame(roof);
            var brace = frame.BracingManager.Braces.Single();
            // The new type shares the member's family and category, and its b and h parameters are
            // set as lengths.
            var type = new FamilySymbol(Doc) { Name = "45x145", Family = member.Symbol.Family, Category = member.Symbol.Category };
            type.AddParameter(new InternalDefinition("b", SpecTypeId.Length), StorageType.Double).Set(0.15);
            type.AddParameter(new InternalDefinition("h", SpecTypeId.Length), StorageType.Double).Set(0.45);
            brace.BracingSettings.TypeUID = type.UniqueId;
            brace.BracingSettings.AddToSide = BraceAddPossiton.ToExternalSide;

            // What the brace window hands on when it is accepted.
            BraceModify.ApplyBraceSettings(new FramingHost(roof), frame, brace);

            // The same member object is expected to now carry the new type.
            Assert.Equal(type.Id, member.GetTypeId());
            Assert.Equal(BraceAddPossiton.ToExternalSide, StoredFrame(roof).BracingManager.Braces.Single().BracingPossition);
        }

        [Fact]
        public void Modifying_a_brace_with_a_rafter_picked_in_place_of_a_brace_ends_without_a_change()
        {
            FramedRoof();
            var rafter = Rafters()[0];
            var type = rafter.GetTypeId();

            // A rafter picked in place of a brace ends the command, and the rafter's type stays as
            // it was.
            Assert.Equal(Result.Cancelled, Run("cModifyBrace", rafter));

            Assert.Equal(type, rafter.GetTypeId());
        }

        [Fact]
        public void Modifying_a_brace_group_lays_its_braces_again_at_the_spacing_its_settings_now_name()
        {
            var roof = FramedRoof();
            int members = Members().Length;
            int laid = BraceGroupBetweenRafters().Length;
            var frame = StoredFrame(roof);
            var group = frame.BracingGroupManager.Groups.Single();
            // Halving the spacing should fit more braces into the same bay.
            group.Settings.Spacing /= 2;

            // What the brace group window hands on when it is accepted.
            BraceModify.ApplyBraceGroupSettings(new FramingHost(roof), frame, group);

            // The group must now hold more members than were first laid.
            Assert.True(Members().Length - members > laid);
            // Every new member must be counted among the group's beams.
            Assert.Equal(Members().Length - members, StoredFrame(roof).BracingGroupManager.Groups.Single().GetAllBeams(Doc).Count);
        }
    }
}
