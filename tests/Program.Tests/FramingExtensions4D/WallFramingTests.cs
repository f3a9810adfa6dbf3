/*
 * Frames a 10 by 8 wall through the framing manager and reads its stored frame back from the host.
 * The tests then check the placed plates and studs, a brace group created between the first two
 * studs, and a failing frame update. Each test calls FramedWall on its own document. The tests run
 * in the named xUnit collection, so they do not run in parallel with other tests of that
 * collection.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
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
    /// A wall framed as the framing command frames each valid layer (the wall framing manager
    /// made with the layer's configuration, then FrameWall), and a brace group added between two
    /// of its studs as the bracing command does.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class WallFramingTests : UserFolders
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts from an empty
        /// document.
        /// </summary>
        private readonly Document doc = new Document();

        /// <summary>A wall 10 long, 8 high, framed with one timber 0.15 by 0.3 for studs, plates and braces, studs 2 apart.</summary>
        private (FramingHost Host, TotalFrame Stored) FramedWall()
        {
            // TimberConfig returns the configuration and the timber type. Braces use that same
            // timber, with diagonal bracing and a spacing of 2.
            var config = TimberConfig(doc, out var timber);
            config.BraceGroupSettings.TypeUID = timber.UniqueId;
            config.BraceGroupSettings.AddDiagonalBracing = true;
            config.BraceGroupSettings.Spacing = 2;
            // A single structural layer 0.3 thick, of the material "Studs".
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var host = new FramingHost(Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8));
            var layer = HostObjectProfileUtilities.GetAllLayers(type)[0];

            new WallFramingManager(host, layer, config).FrameWall();

            // The frame is read back from the host for this layer, so assertions see what was
            // stored rather than the manager's own state.
            return (host, TotalFrameUtils.GetTotalFrameFromElement(host, layer));
        }

        /// <summary>
        /// End points are returned in stored order; callers sort them because a member's direction
        /// is not fixed.
        /// </summary>
        private static double[] Xs(Line line) => new[] { line.GetEndPoint(0).X, line.GetEndPoint(1).X };

        private static double[] Zs(Line line) => new[] { line.GetEndPoint(0).Z, line.GetEndPoint(1).Z };

        [Fact]
        public void A_wall_is_framed_with_its_plates_and_studs_at_the_configured_spacing_between_them_and_keeps_its_frame()
        {
            var (_, stored) = FramedWall();

            var members = Members(doc);
            // Plates are the members with a level direction and studs the vertical ones. A 1e-9
            // tolerance absorbs rounding in the direction vector.
            var plates = members.Where(x => Math.Abs(x.Direction.Z) < 1e-9).OrderBy(x => x.Origin.Z).ToArray();
            var studs = members.Where(x => Math.Abs(x.Direction.Z) > 1 - 1e-9).OrderBy(x => x.Origin.X).ToArray();
            Assert.Equal(2, plates.Length);
            Assert.All(plates, x => Assert.Equal(new[] { 0.0, 10 }, Xs(x).OrderBy(v => v).ToArray(), new Tolerance()));
            // Worked: the timber is 0.15 deep, so the bottom plate's axis is at 0.075 and the top
            // plate's at 8 − 0.075 = 7.925.
            Assert.Equal(new[] { 0.075, 7.925 }, plates.Select(x => x.Origin.Z).ToArray(), new Tolerance());
            // Studs are 2 apart, offset by half the 0.15 width (2 + 0.075 = 2.075). A 10-long wall
            // gets four studs, with none at 0 or 10. They run between the plates' inner faces,
            // 0.15 and 8 − 0.15 = 7.85.
            Assert.Equal(new[] { 2.075, 4.075, 6.075, 8.075 }, studs.Select(x => x.Origin.X).ToArray(), new Tolerance());
            Assert.All(studs, x => Assert.Equal(new[] { 0.15, 7.85 }, Zs(x).OrderBy(v => v).ToArray(), new Tolerance()));

            // The stored frame records one segment for each of the four studs.
            Assert.Equal(4, stored.GetStudSegments(false).Count());
            Assert.IsType<FrameConfigurationInfo>(stored.DefaultFrameInfo);
        }

        [Fact]
        public void A_brace_group_between_two_studs_runs_diagonals_from_one_to_the_other_no_higher_apart_than_its_spacing()
        {
            var (host, frame) = FramedWall();
            // Vertical family instances sorted by start X, so studs[0] is at 2.075 and studs[1] at
            // 4.075.
            var studs = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => Math.Abs(((Line)((LocationCurve)x.Location).Curve).Direction.Z) > 1 - 1e-9).OrderBy(x => ((LocationCurve)x.Location).Curve.GetEndPoint(0).X).ToArray();
            // Members created after this count are taken as the new braces.
            int before = Members(doc).Length;

            new BracingBetweenTwoCreator(new UIDocument(doc)).CreateBracingBetweenTwo(frame, host, studs[0], studs[1]);

            var braces = Members(doc).Skip(before).ToArray();
            Assert.Equal(4, braces.Length);
            Assert.All(braces, x => Assert.Equal(new[] { 2.075, 4.075 }, Xs(x).OrderBy(v => v).ToArray(), new Tolerance()));
            // Worked: the studs span 0.15 to 7.85, which is 7.7. Splitting it into four steps of
            // 1.925 keeps each under the spacing of 2, giving ends at 0.15, 2.075, 4.0, 5.925 and
            // 7.85.
            Assert.Equal(new[] { 0.15, 2.075, 4.0, 5.925, 7.85 }, braces.SelectMany(Zs).Distinct(new Tolerance()).OrderBy(z => z).ToArray(), new Tolerance());
            // The frame re-read from the host must hold exactly one brace group.
            Assert.Single(TotalFrameUtils.GetTotalFrameFromElement(host, frame.LayerInfo.MainLayer).BracingGroupManager.Groups);
        }

        [Fact]
        public void An_update_whose_framing_fails_passes_the_error_on_and_does_not_finish()
        {
            var (host, stored) = FramedWall();
            // Framing can't rebuild a frame whose axes are lost.
            stored.CommonWallFrameInfo.FrameV = null;
            // This flag turns true only if the completion callback runs.
            bool finished = false;

            // The exception must reach the caller rather than being caught inside UpdateFrame.
            Assert.Throws<NullReferenceException>(() => FramingUpdater.GetUpdaterForFrame(host, stored).UpdateFrame(stored, false, null, false, () => finished = true));

            Assert.False(finished);
        }

        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Doubles within 1e-6 count as equal.
            /// </summary>
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-6;
            public int GetHashCode(double value) => 0;
        }
    }
}
