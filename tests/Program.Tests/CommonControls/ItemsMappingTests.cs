/*
 * Checks the two-textbox mapping list: a builder and the mapping share one event aggregator. A
 * newly added row starts empty with the builder's source watermark. Executing a row's own remove
 * command takes it out of the mapping's Items, leaving only the row that was built beforehand.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping;
using Prism.Events;
using Xunit;

namespace Program.Tests.CommonControls
{
    public class ItemsMappingTests
    {
        [Fact]
        public void RowsAreAddedEmptyAndRemoveThemselvesThroughTheEventAggregator()
        {
            var aggregator = new EventAggregator();
            var builder = new TextBoxMappingEntryViewModelBuilder(aggregator, "source name", "target name");
            var kept = builder.Build("1", "Stud", "STD");
            var mapping = TextBoxMappingViewModel.Create(aggregator, builder, new List<TextBoxMappingEntryViewModel> { kept });

            mapping.AddNewItemCommand.Execute(null);
            var added = mapping.Items.Last();
            Assert.Equal((null, null, "source name"), (added.Source, added.Target, added.EmptyWaterMarkSource));

            added.RemoveItemCommand.Execute(null);

            Assert.Equal(new[] { "Stud" }, mapping.Items.Select(x => x.Source));
        }
    }
}
