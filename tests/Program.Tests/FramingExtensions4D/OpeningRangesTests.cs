/*
 * Checks that a configuration's from–to opening widths stay contiguous after Refresh, after
 * removing selected ranges and after moving a range's end. It also checks that removal never
 * leaves the list empty. Each range is read back as a (From, To) pair.
 */
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The opening widths of a framing configuration that pick an opening's configuration.</summary>
    public class OpeningRangesTests
    {
        [Fact]
        public void The_width_ranges_stay_gapless_when_a_range_is_removed_or_its_end_moved_and_one_range_is_always_kept()
        {
            var ranges = new ConfigurationRanges
            {
                Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>
                {
                    new CobnfigurationFromToItem(0, 2), new CobnfigurationFromToItem(3, 5), new CobnfigurationFromToItem(4, 6)
                }
            };
            (double, double)[] Widths() => ranges.Ranges.Select(x => (x.From, x.To)).ToArray();

            // Refresh is expected to start each range where the previous one ends: (3,5) becomes
            // (2,5) and (4,6) becomes (5,6), while the first start and last end stay.
            ranges.Refresh();
            Assert.Equal(new[] { (0.0, 2.0), (2.0, 5.0), (5.0, 6.0) }, Widths());

            ranges.Ranges[1].IsSelected = true;
            // Removing the selected middle range stretches the next one back to its start, so
            // (5,6) becomes (2,6).
            ranges.RemoveItem();
            Assert.Equal(new[] { (0.0, 2.0), (2.0, 6.0) }, Widths());

            // No Refresh call follows this change; the new end alone is expected to move the next
            // range's start to 3.
            ranges.Ranges[0].To = 3;
            Assert.Equal(new[] { (0.0, 3.0), (3.0, 6.0) }, Widths());

            // The first removal drops (0,3) and leaves (3,6) starting at 3, not 0. The second
            // removal targets the only range left and is expected to keep it.
            ranges.Ranges[0].IsSelected = true;
            ranges.RemoveItem();
            ranges.Ranges[0].IsSelected = true;
            ranges.RemoveItem();
            Assert.Equal(new[] { (3.0, 6.0) }, Widths());
        }

        [Fact]
        public void Removing_every_range_at_once_keeps_them_all()
        {
            var ranges = new ConfigurationRanges
            {
                Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>
                {
                    new CobnfigurationFromToItem(0, 2) { IsSelected = true }, new CobnfigurationFromToItem(2, 4) { IsSelected = true }
                }
            };

            // With every range selected, nothing is removed and both ranges stay.
            ranges.RemoveItem();
            Assert.Equal(2, ranges.Ranges.Count);
        }
    }
}
