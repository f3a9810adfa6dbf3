/*
 * Splits the front slope panel between layout lines at x = 1 and x = 11 by each SplitBy rule and
 * reads back the x positions of the new layout lines. The saved panel settings supply the offsets
 * and spacing, so each case saves them before the manager runs, and the selection picks the panel.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.RoofSplit.SplitManager;
using EltaTo.SplitExtentions;
using EltaTo.SplitExtentions.Enums;
using EltaTo.SplitExtentions.Models;
using Xunit;

namespace Program.Tests.RoofSplit
{
    public class PanelSplitTests
    {
        /// <summary>The panel between x = 1 and x = 11 of the front slope, split by the rule with the saved panel settings.</summary>
        private static double[] Split(SplitBy splitBy, LayoutSplitOptions options, double startOffset, double endOffset, double spacing)
        {
            // DGL1 takes the start offset and DGR1 the end offset. They are saved before the
            // manager is built, so the split uses these values.
            var settings = SplitPanelSettings.Open();
            settings.DGL1 = startOffset;
            settings.DGR1 = endOffset;
            settings.Spacing = spacing;
            settings.Save();
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var first = RoofModel.LayoutLine(doc, roof, new XYZ(1, 0, 0), new XYZ(1, 4, 3));
            var second = RoofModel.LayoutLine(doc, roof, new XYZ(11, 0, 0), new XYZ(11, 4, 3));

            new RoofSplitManager(RoofModel.Select(doc, first, second)).SplitPanelToPanels(splitBy, options);

            // Only curves other than the two selected ones are new, so they are the result;
            // sorting by x fixes their order.
            return RoofModel.LayoutCurves(doc, roof).Where(c => c.Id != first.Id && c.Id != second.Id)
                .Select(c => System.Math.Round(((Line)c.GeometryCurve).Origin.X, 6)).OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Here the panel is 10 wide, with offsets 1.5 and 2 and spacing 4. The middle is 6. From
        /// both ends gives 1 + 1.5 = 2.5 and 11 - 2 = 9. Maximal spacing needs three parts of 10 /
        /// 3, giving 4.333 and 7.667. The array from the middle gives 4 and 8, and middle and array
        /// gives 6 with 6 - 4 and 6 + 4.
        /// </summary>
        [Theory]
        [InlineData(SplitBy.Middle, new[] { 6.0 })]
        [InlineData(SplitBy.FromBothEnds, new[] { 2.5, 9.0 })]
        [InlineData(SplitBy.ByMaximalSpacingWhenNecessary, new[] { 4.333333, 7.666667 })]
        [InlineData(SplitBy.ByArrayFromMiddle, new[] { 4.0, 8.0 })]
        [InlineData(SplitBy.ByMiddleAndArray, new[] { 2.0, 6.0, 10.0 })]
        public void A_panel_is_split_by_its_rule(SplitBy splitBy, double[] expected)
        {
            Assert.Equal(expected, Split(splitBy, new LayoutSplitOptions(false, false), 1.5, 2, 4));
        }

        [Fact]
        public void End_offsets_that_leave_no_panel_split_in_the_middle_only_when_the_options_allow_it()
        {
            // Offsets 6 and 5 add up to 11, more than the width of 10. The first option true turns
            // this into one split at the middle, x = 6; without it, nothing is split.
            Assert.Equal(new[] { 6.0 }, Split(SplitBy.FromBothEnds, new LayoutSplitOptions(true, false), 6, 5, 4));
            Assert.Empty(Split(SplitBy.FromBothEnds, new LayoutSplitOptions(false, false), 6, 5, 4));
        }

        [Fact]
        public void A_panel_needs_two_layout_curves_of_one_roof()
        {
            var doc = new Document();
            var roof = RoofModel.NewGableRoof(doc);
            var other = RoofModel.NewGableRoof(doc);
            var first = RoofModel.LayoutLine(doc, roof, new XYZ(1, 0, 0), new XYZ(1, 4, 3));
            var foreign = RoofModel.LayoutLine(doc, other, new XYZ(11, 0, 0), new XYZ(11, 4, 3));

            // One curve alone, or two curves of different roofs, makes no panel, so the split
            // returns false.
            Assert.False(new RoofSplitManager(RoofModel.Select(doc, first)).SplitPanelToPanels(SplitBy.Middle, null));
            Assert.False(new RoofSplitManager(RoofModel.Select(doc, first, foreign)).SplitPanelToPanels(SplitBy.Middle, null));
        }

        [Fact]
        public void A_panel_split_from_the_first_selected_curve_lies_at_the_start_offset_or_in_the_middle_when_it_leaves_no_panel()
        {
            // From the first curve at x = 1, offset 1.5 gives 2.5. Offset 12 overshoots the width
            // of 10, giving the middle 6 when the first option allows it and nothing otherwise.
            foreach (var (offset, options, expected) in new[] { (1.5, new LayoutSplitOptions(false, false), new[] { 2.5 }), (12.0, new LayoutSplitOptions(true, false), new[] { 6.0 }), (12.0, new LayoutSplitOptions(false, false), new double[0]) })
            {
                var settings = SplitPanelSettings.Open();
                settings.DGL1 = offset;
                settings.Save();
                var doc = new Document();
                var roof = RoofModel.NewGableRoof(doc);
                var first = RoofModel.LayoutLine(doc, roof, new XYZ(1, 0, 0), new XYZ(1, 4, 3));
                var second = RoofModel.LayoutLine(doc, roof, new XYZ(11, 0, 0), new XYZ(11, 4, 3));

                new RoofSplitManager(RoofModel.Select(doc, first, second)).SplitPanelBySelected(options);

                Assert.Equal(expected, RoofModel.LayoutCurves(doc, roof).Where(c => c.Id != first.Id && c.Id != second.Id)
                    .Select(c => System.Math.Round(((Line)c.GeometryCurve).Origin.X, 6)));
            }
        }
    }
}
