/*
 * Builds walls with the Walls helpers and frames each one with WallFramingManager, using a timber
 * configuration with a set longest timber. It then runs the split commands by name. Results are
 * read back either as plate rows of start X, end X and height, or as the stud splits stored on the
 * frame. StudOf finds an upright member on a wall's line, and selecting it points a command at
 * that wall's frame. Plates sorts rows by height, then by start X, so the bottom plate pieces come
 * first.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Program.Tests.FramingExtensions4D;
using Program.Tests.Utilities;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The automatic split commands on two walls 10 long and 8 high along X, one at Y 0 and one at
    /// Y 20, framed with plates and studs 2 apart, whose frames allow timber of the given length.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SplitCommandsTests : RoofPlusCommands
    {
        private Wall FramedWall(double y, double longestTimber)
        {
            // One 0.3 structural layer with the material Studs, which is the layer framed below.
            var type = WallType(Doc, (0.3, MaterialFunctionAssignment.Structure, Material(Doc, "Studs")));
            var wall = Wall(Doc, type, new XYZ(0, y, 0), new XYZ(10, y, 0), 8);
            wall.Category = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var config = FramedWalls.TimberConfig(Doc, out _);
            // The longest timber set here decides where plates are cut and how far apart stud
            // splits are stored.
            config.DefaultWallFrame.ToolsSettings.MaximumLegthOfTimber = longestTimber;
            new WallFramingManager(new FramingHost(wall), HostObjectProfileUtilities.GetAllLayers(type)[0], config).FrameWall();
            return wall;
        }

        /// <summary>
        /// Takes the first instance whose location is a line with a Z direction over 0.9 and an
        /// origin Y within 1e-6 of the wall's start Y. It throws if none matches.
        /// </summary>
        private FamilyInstance StudOf(Wall wall) => new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .First(x => ((LocationCurve)x.Location).Curve is Line line && Math.Abs(line.Direction.Z) > 0.9 && Math.Abs(line.Origin.Y - ((LocationCurve)wall.Location).Curve.GetEndPoint(0).Y) < 1e-6);

        /// <summary>The plates along the wall at Y, as their start and end X and their height, bottom first.</summary>
        private double[][] Plates(double y) => FramedWalls.Members(Doc).Where(x => Math.Abs(x.Direction.Z) < 1e-9 && Math.Abs(x.Origin.Y - y) < 1e-6)
            .Select(x => new[] { Math.Round(x.GetEndPoint(0).X, 6), Math.Round(x.GetEndPoint(1).X, 6), Math.Round(x.Origin.Z, 6) })
            .OrderBy(x => x[2]).ThenBy(x => x[0]).ToArray();

        [Fact]
        public void Auto_splitting_plates_cuts_the_selected_frames_plates_a_longest_timber_from_their_start_and_for_all_frames_every_frames()
        {
            var wall = FramedWall(0, 6);
            FramedWall(20, 6);
            // With a longest timber of 6 on a wall 10 long, each plate is cut 6 from its start
            // into pieces 0–6 and 6–10. This holds for the bottom plate at z 0.075 and the top
            // plate at 7.925.
            double[][] split = { new[] { 0.0, 6, 0.075 }, new[] { 6.0, 10, 0.075 }, new[] { 0.0, 6, 7.925 }, new[] { 6.0, 10, 7.925 } };

            Assert.Equal(Result.Succeeded, Run("cAutoSplitTopBottomPlates", StudOf(wall)));
            Assert.Equal(split, Plates(0));
            // The second wall was not selected, so its plates stay whole from 0 to 10.
            Assert.Equal(new[] { new[] { 0.0, 10, 0.075 }, new[] { 0.0, 10, 7.925 } }, Plates(20));

            Assert.Equal(Result.Succeeded, Run("cAutoSplitAllFramesTopBottomPlates"));
            Assert.Equal(split, Plates(0));
            Assert.Equal(split, Plates(20));

            // The splits are kept: an update lays the plates in the same pieces.
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", StudOf(wall)));
            Assert.Equal(split, Plates(0));
        }

        [Fact]
        public void Deleting_plate_splits_with_studs_of_two_walls_selected_lays_the_plates_of_both_whole_again()
        {
            var wall = FramedWall(0, 6);
            var other = FramedWall(20, 6);
            Assert.Equal(Result.Succeeded, Run("cAutoSplitAllFramesTopBottomPlates"));

            // One stud from each wall is selected, so the plate splits of both frames are removed.
            Assert.Equal(Result.Succeeded, Run("cDeleteTopBottomPlateSplits", StudOf(wall), StudOf(other)));

            double[][] whole = { new[] { 0.0, 10, 0.075 }, new[] { 0.0, 10, 7.925 } };
            Assert.Equal(whole, Plates(0));
            Assert.Equal(whole, Plates(20));
        }

        [Fact]
        public void Auto_splitting_studs_stores_splits_a_longest_timber_apart_for_each_upright_of_the_selected_frame_and_for_all_frames_of_every_frame()
        {
            var wall = FramedWall(0, 5);
            var other = FramedWall(20, 5);
            // True only when the frame has exactly one stud split for each segment GetSegments
            // returns with all flags on, and each split has offset and spacing 5, the longest
            // timber.
            bool SplitEveryUpright(Wall host)
            {
                var frame = Frames.StoredFrame(host);
                var splits = frame.SplitsOfFrame.StudSplits.Splits;
                return splits.Count == frame.GetSegments(Doc, true, true, true).Count && splits.All(x => x.SplitSettings.Offset == 5 && x.SplitSettings.Spacing == 5);
            }

            Assert.Equal(Result.Succeeded, Run("cAutoSplitStud", StudOf(wall)));
            Assert.True(SplitEveryUpright(wall));
            // Before the all-frames run, the other wall's frame has no stud splits stored.
            Assert.Empty(Frames.StoredFrame(other).SplitsOfFrame.StudSplits.Splits);

            Assert.Equal(Result.Succeeded, Run("cAutoSplitAllFramesStuds"));
            Assert.True(SplitEveryUpright(other));
        }
    }
}
