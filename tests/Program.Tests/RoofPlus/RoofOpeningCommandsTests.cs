using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Program.Tests.Utilities;
using Xunit;
using static Program.Tests.FramingExtensions4D.FramedWalls;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// Roof windows framed with their roof by the framing command, each as the opening configuration that the range of
    /// window widths of the roof's framing configuration names. Sizes in metres.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class RoofOpeningCommandsTests : FramedRoofCommands
    {
        private const double M = 1 / 0.3048;

        // A mono-pitch roof 5 along the eave, rising 2 over 4.
        public RoofOpeningCommandsTests() =>
            Corners = new[] { new XYZ(0, 0, 3 * M), new XYZ(5 * M, 0, 3 * M), new XYZ(5 * M, 4 * M, 5 * M), new XYZ(0, 4 * M, 5 * M) };

        /// <summary>
        /// The roof, its structure layer 0.195 linked to a configuration of 45x195 rafters 0.9 apart whose window widths
        /// range up to each To in turn, each range naming a configuration (trimmers, header, sill and cripples the
        /// spacing given apart, the top ones leaning by the diagonal offset when one is given; the items of the last
        /// one's header, sill and trimmer blocks turned a quarter when asked) or none; and a window in the roof for each span along
        /// the eave, 1.5 to 2.5 up in plan.
        /// </summary>
        private RoofBase WindowRoof((double To, double? CrippleSpacing)[] ranges, params (double From, double To)[] windows) =>
            WindowRoof(ranges, null, windows);

        private RoofBase WindowRoof((double To, double? CrippleSpacing)[] ranges, double? diagonalOffset, params (double From, double To)[] windows) =>
            WindowRoof(ranges, diagonalOffset, false, windows);

        private RoofBase WindowRoof((double To, double? CrippleSpacing)[] ranges, double? diagonalOffset, bool turned,
            params (double From, double To)[] windows)
        {
            ConfigureTimber = (config, timber) =>
            {
                timber.LookupParameter("b").Set(0.045 * M);
                timber.LookupParameter("h").Set(0.195 * M);
                config.DefaultWallFrame.Spacing = 0.9 * M;
                config.WindowOpeningsRanges.NonBearingWalls.Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(
                    ranges.Select((range, i) => Range(config, timber, i == 0 ? 0 : ranges[i - 1].To, range.To, range.CrippleSpacing, diagonalOffset, turned && i == ranges.Length - 1)));
            };
            var roof = Roof(out _, (0.195 * M, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            foreach (var (from, to) in windows)
            {
                _ = new FamilyInstance(Doc)
                {
                    Host = roof, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Windows),
                    BoundingBox = new BoundingBoxXYZ { Min = new XYZ(from * M, 1.5 * M, 3.55 * M), Max = new XYZ(to * M, 2.5 * M, 4.25 * M) }
                };
            }

            return roof;
        }

        private static CobnfigurationFromToItem Range(FrameConfigurationInfo config, FamilySymbol timber, double from, double to, double? crippleSpacing,
            double? diagonalOffset, bool turned)
        {
            var range = new CobnfigurationFromToItem(from * M, to * M);
            if (crippleSpacing != null)
            {
                var opening = new FrameInfoOpeningConfig
                {
                    ConfigurationName = "Window up to " + to, OpeningType = WallOpeningType.Window,
                    HeaderType = OpeningHeaderType.CustomHeaderType, CustommHeaderType = Block(timber),
                    SillType = OpeningSillType.CustomSillType, CustomSillType = Block(timber),
                    CustomTrimmerType =
                    {
                        CustomTypeLeft = new CustomTrimmerConnection { Definition = Block(timber).Definition },
                        CustomTypeRight = new CustomTrimmerConnection { Definition = Block(timber).Definition }
                    },
                    TopCrippleBlock = new TopCrippleBlock { CustomConnection = Block(timber), Settings = new TopCrippleSettings
                    {
                        Spacing = crippleSpacing.Value * M, DiagonalPlacing = diagonalOffset != null, DiagonalOffset = (diagonalOffset ?? 0) * M
                    } },
                    BottomCrippleBlock = new BottomCrippleBlock { CustomConnection = Block(timber), Settings = new BottomCrippleSettings { Spacing = crippleSpacing.Value * M } }
                };
                foreach (var block in new[] { opening.CustommHeaderType, opening.CustomSillType, opening.CustomTrimmerType.CustomTypeLeft, opening.CustomTrimmerType.CustomTypeRight })
                {
                    block.Definition.Items.Single().JoinItemDefinition.Rotate90 = turned;
                }

                opening.Persist(new FrameConfigurationData { ConfigurationName = config.ConfigurationName, BearingTypeOf = BearingType.NonBearing });
                range.ConfigurationGUID = new GuidAndName(opening.GUID, opening.ConfigurationName);
            }

            return range;
        }

        private static double[] Along(FamilyInstance member, Func<XYZ, double> coordinate)
        {
            var curve = ((LocationCurve)member.Location).Curve;
            return new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) }.Select(x => Math.Round(coordinate(x) / M, 4)).OrderBy(x => x).ToArray();
        }

        private static double X(FamilyInstance member) => Along(member, x => x.X)[0];

        [Fact]
        public void A_roof_window_framed_with_its_roof_takes_the_configuration_its_width_names_trimmers_beside_it_headers_over_and_under_it_and_cripples_where_rafters_crossed_it()
        {
            var roof = WindowRoof(new (double, double?)[] { (1.5, 0.9), (3, null) }, (1.8, 3.0));

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));

            // Eave plate, the sill under the window between the trimmers, the header over it and the top plate.
            var plates = Plates();
            Assert.Equal(new[] { 1.8, 3.0 }, Along(plates[1], x => x.X));
            Assert.Equal(new[] { 1.4435, 2.5637 }, new[] { Along(plates[1], x => x.Y)[0], Along(plates[2], x => x.Y)[0] });
            // The header lies on the trimmers: the window's width and a trimmer's width (0.045) at each side.
            Assert.Equal(new[] { 1.755, 3.045 }, Along(plates[2], x => x.X));
            // The rafters at 1.8225 and 2.7225 that crossed the window are gone: trimmers stand beside it up to the
            // header, and one cripple (0.9 apart, centred) under the sill and one over the header.
            var rafters = Rafters();
            Assert.Equal(new[] { 0.9225, 1.7775, 2.4225, 2.4225, 3.0225, 3.6225, 4.5225 }, rafters.Select(X));
            double Top(FamilyInstance member) => Along(member, y => y.Y)[1];
            Assert.Equal(new[] { 2.5436, 2.5436 }, new[] { Top(rafters[1]), Top(rafters[4]) });
            Assert.Equal(new[] { 1.4234, 4.0436 }, new[] { Top(rafters[2]), Top(rafters[3]) }.OrderBy(x => x));
            // The cripple over the header starts on the header's top face: its centre (2.5637 up, 4.1729 high) and half
            // its 0.045 up the slope (0.0225 × 2/√5 = 0.0201 in plan, 0.0225 × 1/√5 = 0.0101 higher).
            var over = new[] { rafters[2], rafters[3] }.OrderBy(Top).Last();
            Assert.Equal(new[] { 2.5839, 4.1829 }, new[] { Along(over, x => x.Y)[0], Along(over, x => x.Z)[0] });
            Assert.Equal("Window up to 1.5", StoredFrame(roof).FrameOpenings.Single().InitialConfigurationName);
        }

        [Fact]
        public void Moved_cripples_over_and_under_a_roof_window_keep_their_move_when_their_frame_is_updated()
        {
            var roof = WindowRoof(new (double, double?)[] { (1.5, 0.9), (3, null) }, (1.8, 3.0));
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            var cripples = Rafters().Where(x => X(x) == 2.4225).ToArray();

            Assert.Equal(Result.Succeeded, RunPastWindow(uiDoc => MoveStudService.MoveStuds(uiDoc, 0.1 * M), cripples));

            Assert.Equal(new[] { 2.5225, 2.5225 }, cripples.Select(X));
        }

        [Fact]
        public void Diagonal_top_cripples_over_a_roof_window_start_on_the_headers_top_face_as_straight_ones_do_and_lean_by_their_offset()
        {
            var roof = WindowRoof(new (double, double?)[] { (0.8, null), (2, 0.6) }, 0.1, (1.8, 3.0));

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));

            // Two cripples, 0.6 apart and centred over the header, each leaning 0.1 along the eave. The one at 2.1 starts
            // on the header's top face as a straight one does (2.5839 up, 4.1829 high) and reaches the rafters' top.
            var cripple = Rafters().Single(x => X(x) == 2.1);
            double[] End(int end) => new[] { Along(cripple, x => x.X)[end], Along(cripple, x => x.Y)[end], Along(cripple, x => x.Z)[end] };
            Assert.Equal(new[] { new[] { 2.1, 2.5839, 4.1829 }, new[] { 2.2, 4.0436, 4.9128 } }, new[] { End(0), End(1) });
        }

        [Fact]
        public void Each_roof_window_takes_the_configuration_of_the_range_its_width_falls_in_and_one_whose_range_names_none_is_left_unframed()
        {
            var roof = WindowRoof(new (double, double?)[] { (1.5, null), (3, 0.45) }, (0.2, 1.4), (2.3, 4.3));

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));

            // The narrow window is left as before: the rafter at 0.9225 that crossed it is gone and nothing frames it.
            // The wide one has trimmers beside it and cripples 0.45 apart, centred, under and over it.
            Assert.Equal(new[] { 1.8225, 2.2775, 2.6475, 2.6475, 3.0975, 3.0975, 3.5475, 3.5475, 3.9975, 3.9975, 4.3225, 4.5225 },
                Rafters().Select(X));
            Assert.Equal(new[] { null, "Window up to 3" }, StoredFrame(roof).FrameOpenings.Select(x => x.InitialConfigurationName).OrderBy(x => x));
        }

        [Fact]
        public void Framing_a_roof_lays_its_plates_sill_and_header_up_the_roofs_plane_and_an_update_turns_none_of_them_again()
        {
            var roof = WindowRoof(new (double, double?)[] { (1.5, 0.9), (3, null) }, (1.8, 3.0));
            // Eave plate, sill, header and top plate each face up the slope, (0, 2, 1)/√5, square to the roof's normal.
            var upTheSlope = Enumerable.Repeat(new[] { 0, 0.8944, 0.4472 }, 4);
            double[][] Facings() => Plates().Select(x => x.FacingOrientation).Select(x => new[] { x.X, x.Y, x.Z }.Select(c => Math.Round(c, 4)).ToArray()).ToArray();

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            Assert.Equal(upTheSlope, Facings());
            // The update lays new plates and the header again, and keeps the sill turned as it stands.
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            Assert.Equal(upTheSlope, Facings());
        }

        [Fact]
        public void Roof_window_trimmers_and_sill_turn_as_their_block_items_say_and_its_cripples_meet_the_turned_header_and_sill_after_an_update_too()
        {
            // The window at 1.8 takes the configuration up to 2, the items of its header, sill and trimmer blocks turned a
            // quarter; the one at 3.7 takes the one up to 0.8, not turned.
            var roof = WindowRoof(new (double, double?)[] { (0.8, 0.6), (2, 0.6) }, null, true, (1.8, 3.0), (3.7, 4.3));
            double[] Facing(FamilyInstance member) => new[] { member.FacingOrientation.X, member.FacingOrientation.Y, member.FacingOrientation.Z }
                .Select(c => Math.Round(c, 4)).ToArray();
            FamilyInstance Rafter(double x) => Rafters().Single(r => X(r) == x);
            void AssertTurned()
            {
                // The trimmers (their 0.195 along the eave, centred 0.0975 beside the window) face into the roof along its
                // normal, (0, 1, -2)/√5, as quarter-turned cripples do, and so does the sill, as the turned header does. The
                // other window's trimmers face away from it, the right one turned the other way.
                var intoTheRoof = new[] { 0, 0.4472, -0.8944 };
                Assert.Equal(new[] { intoTheRoof, intoTheRoof, intoTheRoof, new[] { -1.0, 0, 0 }, new[] { 1.0, 0, 0 } },
                    new[] { Rafter(1.7025), Rafter(3.0975), Plates().Single(x => X(x) == 1.8), Rafter(3.6775), Rafter(4.3225) }.Select(Facing));
                // The turned header takes 0.195 up the slope from the window's top edge (2.5436 up, 4.1628 high, where the
                // trimmers end), the turned sill 0.195 down it from the bottom edge (1.4636 up, 3.6228 high, 0.0225 up the
                // slope from a straight sill's centre): 0.195 × 2/√5 = 0.1744 in plan and 0.195 × 1/√5 = 0.0872 in height.
                // The cripple over the header starts on its top face, the one under the sill ends on its underside.
                var cripples = Rafters().Where(x => X(x) == 2.1225).OrderBy(x => Along(x, y => y.Y)[0]).ToArray();
                Assert.Equal(new[] { 2.718, 4.25, 1.2892, 3.5356 }, new[]
                {
                    Along(cripples[1], x => x.Y)[0], Along(cripples[1], x => x.Z)[0], Along(cripples[0], x => x.Y)[1], Along(cripples[0], x => x.Z)[1]
                });
            }

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            AssertTurned();
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            AssertTurned();
        }
    }
}
