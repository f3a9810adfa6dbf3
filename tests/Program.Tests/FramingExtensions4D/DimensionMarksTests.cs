/*
 * Checks that a dimension chosen for a mark is no longer offered, and that GetCopy carries the
 * chosen item with its start number.
 */
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks;
using EltaTo.WorkshopDrawings.Features.TextNoteFormula;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class DimensionMarksTests
    {
        [Fact]
        public void ADimensionChosenForTheMarkIsNoLongerOfferedAndTheCopyKeepsTheChoice()
        {
            var marks = new DimensionMarksVm();
            marks.SelectedItems.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.DEPTH) { StartNr = 3 });

            // After syncing, DEPTH is gone from the available items, leaving BOTTOM then VERTIC.
            marks.SynchronizeSelectedWithAvailabale();

            Assert.Equal(new[] { DimensionMarkMajorItemType.BOTTOM, DimensionMarkMajorItemType.VERTIC },
                marks.AvailableItems.Select(x => x.Parameter).ToArray());
            var chosen = marks.GetCopy().SelectedItems.Single();
            Assert.Equal(DimensionMarkMajorItemType.DEPTH, chosen.Parameter);
            Assert.Equal(3, chosen.StartNr);
        }
    }
}
