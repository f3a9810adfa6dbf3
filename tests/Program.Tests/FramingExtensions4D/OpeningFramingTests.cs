/*
 * Frames a window in a 10-long, 8-high framed wall the way the modify-opening command does, then
 * checks the member geometry and the frame kept on the wall. The steps depend on their order:
 * frame the wall, find the window's opening in the frame, apply the default opening settings,
 * apply this opening's configuration, update the frame, and read it back from the wall. The wall,
 * type, configuration and timber blocks come from the FramedWalls and Walls helpers, and Members
 * lists the framing lines.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;
using static Program.Tests.FramingExtensions4D.FramedWalls;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// A window of a framed wall framed as the modify-opening command frames it: the wall framed,
    /// the opening configuration applied to the window's opening of the frame, then the frame
    /// updated and kept on the wall.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class OpeningFramingTests : UserFolders
    {
        private readonly Document doc = new Document();

        [Fact]
        public void A_window_given_its_configuration_is_framed_with_trimmers_under_a_header_kings_beside_them_and_a_sill_and_the_wall_keeps_one_frame_with_its_studs_moved()
        {
            // The timber returned here is used below for every custom header, sill, king and
            // trimmer type.
            var config = TimberConfig(doc, out var timber);
            // The wall type has one structural layer, 0.3 thick.
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);
            // The window spans X from 3 to 6 and Z from 2 to 5, through the full wall thickness.
            var window = new FamilyInstance(doc)
            {
                Host = wall, Category = Category.GetCategory(doc, BuiltInCategory.OST_Windows),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(3, -0.15, 2), Max = new XYZ(6, 0.15, 5) }
            };
            var host = new FramingHost(wall);
            var layer = HostObjectProfileUtilities.GetAllLayers(type)[0];
            var manager = new WallFramingManager(host, layer, config);
            manager.FrameWall();
            // The id of the first stud is kept so the last geometry check can show that this same
            // element was moved, not replaced.
            string firstStud = manager.Frame.GetStudSegments(false)[0].GetAllBeams(doc)[0].UniqueId;
            var openingConfig = new FrameInfoOpeningConfig
            {
                HeaderType = OpeningHeaderType.CustomHeaderType, CustommHeaderType = Block(timber),
                SillType = OpeningSillType.CustomSillType, CustomSillType = Block(timber),
                CustomKingType = { CustomKingTypeLeft = Block(timber), CustomKingTypeRight = Block(timber) },
                CustomTrimmerType =
                {
                    CustomTypeLeft = new CustomTrimmerConnection { Definition = Block(timber).Definition },
                    CustomTypeRight = new CustomTrimmerConnection { Definition = Block(timber).Definition }
                }
            };

            TotalFrame frame = manager.Frame;
            FrameOpening opening = FrameOpeningUtils.FindOpening(frame, window.UniqueId);
            // The defaults are applied first, then this configuration's custom types on top of
            // them.
            FrameOpeningSettingsApplier.ApplyDefault(opening, openingConfig, doc, frame);
            new OpeningSettingApplyer(doc, frame).Apply(opening, openingConfig);
            FramingUpdater.GetUpdaterForFrame(host, frame).Update(frame);

            var members = Members(doc);
            // Members are split by direction: horizontal lines have Z direction 0, and vertical
            // lines have a Z direction of 1 up to rounding.
            var horizontals = members.Where(x => Math.Abs(x.Direction.Z) < 1e-9).OrderBy(x => x.Origin.Z).ToArray();
            var verticals = members.Where(x => Math.Abs(x.Direction.Z) > 1 - 1e-9).OrderBy(x => x.Origin.X).ToArray();
            // The plates lie 0.075 inside the wall's edges, at 0.075 and 7.925. The sill lies
            // 0.075 below the window's bottom at 2, and the header 0.075 above its top at 5.
            Assert.Equal(new[] { 0.075, 1.925, 5.075, 7.925 }, horizontals.Select(x => x.Origin.Z).ToArray(), new Tolerance());
            // The sill runs exactly across the window width, from 3 to 6.
            Assert.Equal(new[] { 3.0, 6 }, Xs(horizontals[1]), new Tolerance());
            // The header reaches at least to 2.85 and 6.15, which covers the trimmers beside the
            // window.
            Assert.True(Xs(horizontals[2])[0] <= 2.85 && Xs(horizontals[2])[1] >= 6.15);
            // The trimmers sit 0.075 outside the window edges, at 2.925 and 6.075. The kings are
            // 0.15 further out, at 2.775 and 6.225. The wall studs are at 2.075 and 8.075.
            Assert.Equal(new[] { 2.075, 2.775, 2.925, 6.075, 6.225, 8.075 }, verticals.Select(x => x.Origin.X).ToArray(), new Tolerance());
            // The trimmers stop at Z=5, under the header, while the kings run up to 8.
            Assert.Equal(new[] { 5.0, 5 }, new[] { verticals[2], verticals[3] }.Select(x => Zs(x)[1]).ToArray(), new Tolerance());
            Assert.All(new[] { verticals[1], verticals[4] }, x => Assert.Equal(8, Zs(x)[1], 6));
            // The first stud kept its id but now starts at X=2.075.
            Assert.Equal(2.075, ((LocationCurve)doc.GetElement(firstStud).Location).Curve.GetEndPoint(0).X, 6);

            // The frame is read back from the wall's stored data to check that it was kept.
            var stored = TotalFrameUtils.GetTotalFrameFromElement(host, layer);
            var storedOpening = FrameOpeningUtils.FindOpening(stored, window.UniqueId);
            Assert.Equal(OpeningHeaderType.CustomHeaderType, Assert.IsType<FrameInfoOpeningConfig>(storedOpening.OpeningSettings).HeaderType);
            // The stored opening has two horizontal beams, the header and the sill.
            Assert.Equal(2, storedOpening.GetAllBeams(doc, false, false).Count(x => Math.Abs(((Line)((LocationCurve)x.Location).Curve).Direction.Z) < 1e-9));
            Assert.Equal(2, stored.GetStudSegments(false).Count());
        }

        /// <summary>
        /// The endpoints are sorted so the checks do not depend on which way a line points.
        /// </summary>
        private static double[] Xs(Line line) => new[] { line.GetEndPoint(0).X, line.GetEndPoint(1).X }.OrderBy(v => v).ToArray();

        private static double[] Zs(Line line) => new[] { line.GetEndPoint(0).Z, line.GetEndPoint(1).Z }.OrderBy(v => v).ToArray();

        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-6;
            /// <summary>
            /// Every value hashes to 0, so equality is always left to Equals and its 1e-6
            /// tolerance.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }
    }
}
