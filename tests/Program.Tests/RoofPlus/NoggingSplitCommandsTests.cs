/*
 * Tests the nogging split commands on roofs framed with one long nogging row. The constructor sets
 * ConfigureTimber to add that row and to copy the two timber length fields into the wall frame
 * tool settings. A test that changes those fields before calling FramedRoof therefore frames with
 * its own limits. Noggings reads the first nogging manager's beams back as x ends, rounded and
 * sorted by start, which is the form every assert compares.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The nogging split commands on framed roofs whose configuration has a row of long noggings counted from the
    /// eave at an offset of 1: one nogging along the whole eave, 10 long, crossing the rafters.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class NoggingSplitCommandsTests : FramedRoofCommands
    {
        /// <summary>
        /// By default timber may be up to 20 long with no shortest split, so the 10 long nogging is
        /// laid whole until a test lowers these values.
        /// </summary>
        private double _longestTimber = 20;
        private double _shortestSplit;

        public NoggingSplitCommandsTests()
        {
            // The lambda reads the fields when it runs, not when it is assigned, which is why the
            // auto split test can change them after construction.
            ConfigureTimber = (config, _) =>
            {
                var row = NoggingInfo.GetConfig();
                row.BayType = NoggingBayType.Long;
                // A count of 1 from the bottom at offset 1 gives the single eave nogging described
                // above the class.
                row.Array1 = new ArrayNoggings { ArrayDirection = ArrayFromTopBottom.FromBottom, Number = 1, Offset = 1, Spacing = 2 };
                config.NoggingsConfiguration.Noggings.Add(new NoggingSettings(row, (TotalFrame)null));
                config.DefaultWallFrame.ToolsSettings.MaximumLegthOfTimber = _longestTimber;
                config.DefaultWallFrame.ToolsSettings.MinimumLegthOfTimberSplit = _shortestSplit;
            };
        }

        /// <summary>The members of the roof's row of noggings, as their start and end along the eave.</summary>
        private double[][] Noggings(Element roof) => StoredFrame(roof).NoggingManagers.Managers[0].GetAllBeams(Doc)
            .Select(x => ((LocationCurve)x.Location).Curve).Select(x => new[] { System.Math.Round(x.GetEndPoint(0).X, 6), System.Math.Round(x.GetEndPoint(1).X, 6) })
            .OrderBy(x => x[0]).ToArray();

        [Fact]
        public void Splitting_a_nogging_at_a_rafter_lays_it_in_two_pieces_meeting_at_the_rafter_which_an_update_of_the_roof_keeps()
        {
            var roof = FramedRoof();
            // Queues the nogging as the next pick for the command's prompt, while the rafter is
            // passed as the selection.
            UiApp.ActiveUIDocument.Selection.ClickNext(StoredFrame(roof).NoggingManagers.Managers[0].GetAllBeams(Doc).Single().Id);

            Assert.Equal(Result.Succeeded, Run("cSplitNogging", Rafters()[1]));

            // The break falls at the picked rafter: one piece ends and the next starts at the same
            // x.
            double[][] split = { new[] { 0, 4.075 }, new[] { 4.075, 10.0 } };
            Assert.Equal(split, Noggings(roof));
            // Updating after the split shows that the split is kept with the frame and not lost
            // when the roof is updated.
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            Assert.Equal(split, Noggings(roof));
        }

        [Fact]
        public void Splitting_a_nogging_of_another_roof_than_the_rafters_ends_without_a_split()
        {
            var roof = FramedRoof();
            var other = FramedRoof(new XYZ(0, 20, 0), 10);
            // A rafter of the first roof, which lies below y 10, while the second roof starts at y
            // 20.
            var rafter = Rafters().First(x => Start(x).Y < 10);
            UiApp.ActiveUIDocument.Selection.ClickNext(StoredFrame(other).NoggingManagers.Managers[0].GetAllBeams(Doc).Single().Id);

            // A nogging and a rafter from different roofs make the command cancel, and neither
            // roof's nogging changes.
            Assert.Equal(Result.Cancelled, Run("cSplitNogging", rafter));

            Assert.Equal(new[] { new[] { 0.0, 10 } }, Noggings(roof));
            Assert.Equal(new[] { new[] { 0.0, 10 } }, Noggings(other));
        }

        [Fact]
        public void Auto_splitting_noggings_lays_the_selected_roofs_noggings_in_pieces_no_longer_than_the_longest_timber_nor_shorter_than_the_shortest_split_and_for_all_frames_every_roofs()
        {
            // Set before FramedRoof so that the ConfigureTimber lambda picks up these limits when
            // the roofs are framed.
            _longestTimber = 4;
            _shortestSplit = 2.5;
            var roof = FramedRoof();
            var other = FramedRoof(new XYZ(0, 20, 0), 10);
            // 10 long: a piece of 4, then 6 left; a second piece of 4 would leave 2, so it is 3.5 and the last 2.5.
            double[][] split = { new[] { 0.0, 4 }, new[] { 4.0, 7.5 }, new[] { 7.5, 10 } };

            // Only the passed roof is split; the other stays whole until the all-frames command
            // runs.
            Assert.Equal(Result.Succeeded, Run("cAutoSplitNoggings", roof));
            Assert.Equal(split, Noggings(roof));
            Assert.Equal(new[] { new[] { 0.0, 10 } }, Noggings(other));

            Assert.Equal(Result.Succeeded, Run("cAutoSplitAllFramesNoggings"));
            Assert.Equal(split, Noggings(roof));
            Assert.Equal(split, Noggings(other));
        }
    }
}
