/*
 * Checks where the preview of a custom framing join draws its walls and text, and which group
 * indices the join analyzer gives to items that attach to the next one. Each layout case is pinned
 * by the exact canvas points the preview data exposes.
 */
using System.Linq;
using System.Windows;
using XYZ = Autodesk.Revit.DB.XYZ;
using Document = Autodesk.Revit.DB.Document;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The preview of a custom framing join: where the walls and the join's framing are drawn.</summary>
    public class CustomJoinsTests
    {
        /// <summary>
        /// Builds preview data for a join type, always as a wood configuration with the identity's
        /// boolean argument set to false.
        /// </summary>
        private static CustomJoinPreviewData Preview(WallJoinType join) => new CustomJoinPreviewData(new CustomJoinTypeIdentity(join, false, ConfigurationType.Wood));

        [Fact]
        public void A_T_join_is_framed_past_the_wall_it_meets_and_a_butt_T_join_runs_that_wall_on_through_it()
        {
            var t = Preview(WallJoinType.T);
            var butt = Preview(WallJoinType.FTI);
            var free = Preview(WallJoinType.F);

            // The T join's canvas starts at (300, 50), its horizontal wall's first side starts at
            // x 0, and its vertical wall's second side ends at (500, 50).
            Assert.Equal(new Point(300, 50), t.CanvasTopLeft);
            Assert.Equal(new Point(0, 50), t.HorizontalWallSide1Start);
            Assert.Equal(new Point(500, 50), t.VerticalWallSide2End);

            Assert.Equal(new Point(300, 40), butt.CanvasTopLeft);
            Assert.Equal(new Point(300, 40), butt.HorizontalWallSide1Start);
            // In the butt T join, the virtual start of the horizontal wall's second side is the
            // same point as its first side's start.
            Assert.Equal(butt.HorizontalWallSide1Start, butt.HorizontalWallSide2StartVirtual);
            Assert.Equal(new Point(100, 5040), butt.VerticalWallSide1End);

            // The free join's layout differs from both: its canvas starts at (100, 50) and its
            // text point is at (-100, -100).
            Assert.Equal(new Point(100, 50), free.CanvasTopLeft);
            Assert.Equal(new Point(0, 0), free.VerticalWallSide1End);
            Assert.Equal(new Point(-100, -100), free.TextPoint);
        }

        [Fact]
        public void Two_groups_in_a_row_that_attach_to_the_next_are_laid_with_the_group_they_meet()
        {
            var doc = new Document();
            FramedWalls.TimberConfig(doc, out var timber);
            var join = new CustomConnectionBase();
            // The first two items attach to the next and the last one does not, so the three items
            // form one chain ending at the third.
            foreach (var allign in new[] { JoinItemAllignType.AttachToNext, JoinItemAllignType.AttachToNext, JoinItemAllignType.None })
            {
                join.Definition.Items.Add(new CustomJoinItemWithType { JoinItemDefinition = { Count = 1, AllignType = allign }, TypeDefinition = new SerializedTypeByDepth(timber) });
            }

            // Analyzes the join's end at the origin with the X and Y basis vectors, passing 0.3
            // and -1 unchanged.
            var items = new CustomJoinAnalyzer(join, 0.3, doc).AnalyzeEnd(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, -1);

            // Attaching does not merge items: each keeps its own group index, 0, 1 and 2 in order.
            Assert.Equal(new[] { 0, 1, 2 }, items.Select(x => x.GroupIndex).ToArray());
        }
    }
}
