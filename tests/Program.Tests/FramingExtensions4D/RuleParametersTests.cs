/*
 * Checks length rule parameters, which show their values in the document's units and report bad
 * text through the name indexer, and checks that a handler set on the list hears changes from
 * inside a group once.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class RuleParametersTests
    {
        [Fact]
        public void ALengthShowsInTheDocumentsUnitsAndTextThatIsNoLengthIsFlagged()
        {
            var doc = new Document();
            // 2.0 is in feet; the asserts imply millimetre display, so 2 × 304.8 = 609.6 is shown
            // rounded as 610.
            var spacing = RuleParameterExtended.CreateDoubleLengthParameter("SPACING", "Spacing", 2.0, doc);

            Assert.Equal("610", spacing.ValueString);
            // Indexing by a property name returns that property's error text, which is null while
            // the value parses.
            Assert.Null(spacing[nameof(spacing.ValueString)]);

            spacing.ValueString = "1200";
            // 1200 mm reads back as 1200 / 304.8 ≈ 3.937 feet, compared to nine decimal places.
            Assert.Equal(1200 / 304.8, spacing.GetLenghtValueDoubleFromDoubleOfFractional(doc, 0), 9);

            spacing.ValueString = "wide";
            Assert.NotNull(spacing[nameof(spacing.ValueString)]);
            // The fallback is taken in the document's units too.
            Assert.Equal(100 / 304.8, spacing.GetLenghtValueDoubleFromDoubleOfFractional(doc, 100), 9);
        }

        [Fact]
        public void AHandlerSetOnTheListHearsTheParametersOfItsGroupsOnce()
        {
            var noggings = RuleParameterExtended.CreateBooleanParameter("NOGGINGS", "Noggings", true);
            var group = new RuleParameterGroup("GROUP", "Group");
            group.Add(noggings);
            // The null entry is dropped, because the group is later found to hold only the
            // noggings parameter.
            group.Add(null);
            var parameters = new ObservableCollectionEx<RuleParameterExtended> { group };

            var heard = new List<string>();
            System.ComponentModel.PropertyChangedEventHandler handler =
                (s, e) => heard.Add(((RuleParameterExtended)s).Name + "." + e.PropertyName);
            parameters.SetPropertyChangedEventHandler(handler);
            // Setting the same handler twice must not subscribe it twice; the assert below hears
            // it only once.
            parameters.SetPropertyChangedEventHandler(handler);

            // The list's top level holds only the group, so the name is found inside the group.
            parameters.SetValueStringForParameter("NOGGINGS", "False");

            Assert.Single(group.GroupParameters);
            Assert.Equal(new[] { "NOGGINGS.ValueString" }, heard);
            Assert.False(noggings.GetValueBoolean());
        }
    }
}
