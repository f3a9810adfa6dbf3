/*
 * Checks how rule settings move from bare numeric keys to the newer keyed form, and how an old
 * single filter becomes a new filter list. DimensionBuiltinFiltersMigrator.Migrate walks the
 * configuration's rules in order and rewrites host filter ids and horizontal text note parameter
 * ids in place. FilteringConfiguration.Migrate turns an old filter, or null, into a new one.
 */
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Services.Migration;
using EltaTo.WorkshopDrawings.TextNote;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class BuiltinFiltersMigrationTests
    {
        /// <summary>
        /// Builds a rule with one horizontal view tab whose host filter holds a single filter id,
        /// and whose horizontal and diagonal text notes point at the given parameter ids. The
        /// display name "p" plays no part in the checks.
        /// </summary>
        private static MeasureRule Rule(string hostFilter, string horizontal, string diagonal)
        {
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal });
            rule.CommonDetails.HostFilter.Filters.Add(new PersistedFilterWithBooleanOperation { FilterByGuid = hostFilter });
            rule.MeasureDetails[0].HorizontalDetails.TextNoteText = new TextNoteText { Parameter = new DisplayModel(horizontal, "p") };
            rule.MeasureDetails[0].DiagonalAcrossDetails.TextNoteText = new TextNoteText { Parameter = new DisplayModel(diagonal, "p") };
            return rule;
        }

        [Fact]
        public void BuiltInFiltersAreMigratedFromTheOldFormToTheNew()
        {
            var rule = Rule("-1010103", "-1002500", "-1002500");
            var configuration = new MeasureConfiguration { Rules = { rule } };

            DimensionBuiltinFiltersMigrator.Migrate(configuration);

            // The new key keeps the old id as its tail after "-Type--1-", so the filter given as
            // -1010103 ends up with a key ending in "--1010103".
            Assert.Equal("ALL_MODEL_DESCRIPTION-Type--1--1010103", rule.CommonDetails.HostFilter.Filters[0].FilterByGuid);
            Assert.Equal("UNIFORMAT_CODE-Type--1--1002500", rule.MeasureDetails[0].HorizontalDetails.TextNoteText.Parameter.Id);
            // Diagonal details are not migrated; keys already new, or unknown, stay.
            Assert.Equal("-1002500", rule.MeasureDetails[0].DiagonalAcrossDetails.TextNoteText.Parameter.Id);
        }

        [Fact]
        public void ANullFilterIdStopsTheMigrationOfTheRulesAfterIt()
        {
            // The first rule's host filter id is null. The assertions show that neither this
            // rule's horizontal parameter nor the later rule's host filter is rewritten.
            var broken = Rule(null, "-1010104", "x");
            var later = Rule("-1140422", "-1010104", "x");

            DimensionBuiltinFiltersMigrator.Migrate(new MeasureConfiguration { Rules = { broken, later } });

            Assert.Equal("-1010104", broken.MeasureDetails[0].HorizontalDetails.TextNoteText.Parameter.Id);
            Assert.Equal("-1140422", later.CommonDetails.HostFilter.Filters[0].FilterByGuid);
        }

        /// <summary>
        /// The old ids "1" and "12" map to fixed new filter keys, while any other id, such as "77",
        /// falls back to the old display name as the key. In every case the criteria text is
        /// carried over and the comparison becomes string equality.
        /// </summary>
        [Theory]
        [InlineData("1", "", "-1002500")]
        [InlineData("12", "", "-1002050")]
        [InlineData("77", "Mark", "Mark")]
        public void AnOldFilterBecomesTheFirstItemOfATypesFilter(string id, string name, string expected)
        {
            var old = new FilteringConfiguration { FilterBy = new DisplayModel(id, name), FilterCriteria = "W1" };

            var filter = FilteringConfiguration.Migrate(old);

            Assert.Equal(expected, filter.Filters[0].FilterByGuid);
            Assert.Equal("W1", filter.Filters[0].Criteria);
            Assert.Equal(new EltaTo.Common.Filtering.Implementations.CriteriaComparers.StringComparers.IsStringEqual<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>().Guid,
                         filter.Filters[0].FilterCriteriaGuid);
        }

        [Fact]
        public void AnOldFilterWithoutParameterOrNoneChoosesNone()
        {
            var none = FilteringConfiguration.Migrate(new FilteringConfiguration { FilterBy = new DisplayModel("0", "None") });
            var empty = FilteringConfiguration.Migrate(null);

            Assert.Equal(empty.Filters[0].FilterByGuid, none.Filters[0].FilterByGuid);
            // Migrating null gives a list of three filters, and its first filter matches the one
            // produced by the "None" choice with id "0".
            Assert.Equal(3, empty.Filters.Count);
        }
    }
}
