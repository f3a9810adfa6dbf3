/*
 * Tests Legacy3FilterConverter, which turns the old flat list of three persisted rules into a
 * RecursiveFilterSetModel. It also tests the recursive converter that builds a filter from that
 * model. Each test checks the shape of the model and then which items its filter keeps, compared
 * as Mark plus Width strings. The last test covers FixModelFor3Filters, which reduces a recursive
 * model to the slots the three-rule screen shows.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using Xunit;
using static Program.Tests.CommonControls.Rules;

namespace Program.Tests.CommonControls
{
    public class LegacyFilterTests
    {
        private static string[] Selected(IFilter<Item> filter)
            => Items.Where(filter.Belongs).Select(x => $"{x.Values["Mark"]}{x.Values["Width"]}").ToArray();

        /// <summary>
        /// Every recursive filter is resolved against the same Available filter-bys as the flat
        /// converter, so the two can be compared item for item.
        /// </summary>
        private static IFilter<Item> Recursive(RecursiveFilterSetModel model)
            => RecursiveFilteringRulesConverterToFilter<Item, string>.ConstructRecursiveFilter(model, Available);

        [Fact]
        public void ALegacyThreeRuleFilterBecomesANestedSetThatSelectsTheSameItems()
        {
            var legacy = new FilteringRules
            {
                Filters = new List<PersistedFilterWithBooleanOperation>
                {
                    Rule("Width", "10", FilterBooleanOperation.And),
                    Rule("Mark", "A", FilterBooleanOperation.Or),
                    Rule("Mark", "B"),
                }
            };

            // Width 10 And (A Or B) comes back as a top And set holding the Width rule and one Or
            // child holding both Mark rules.
            var model = Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(legacy);

            Assert.Equal(FilterBooleanOperation.And, model.BooleanOperation);
            Assert.Equal(new[] { "10" }, model.Filters.Select(f => f.Criteria));
            var child = Assert.Single(model.RecursiveSets);
            Assert.Equal(FilterBooleanOperation.Or, child.BooleanOperation);
            Assert.Equal(new[] { "A", "B" }, child.Filters.Select(f => f.Criteria));
            // The flat filter and the recursive filter must agree on the items they keep, here A10
            // and B10.
            Assert.Equal(Selected(FilteringRulesConverterToFilter<Item, string>.ConstructFilter(legacy, Available)),
                Selected(Recursive(model)));
            Assert.Equal(new[] { "A10", "B10" }, Selected(Recursive(model)));
        }

        [Fact]
        public void EqualOperationsStayOnOneLevelAndEmptyOrMissingRulesAreDropped()
        {
            var legacy = new FilteringRules
            {
                Filters = new List<PersistedFilterWithBooleanOperation>
                {
                    Rule("Mark", "A", FilterBooleanOperation.Or),
                    None(),
                }
            };
            // None() is built with the And default; setting it to Or makes both supplied rules use
            // Or.
            legacy.Filters[1].BooleanOperation = FilterBooleanOperation.Or;

            // The converter works on the list it is given, so this call changes the legacy rules
            // as well as building the model.
            var model = Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(legacy);

            // The missing third rule was padded with an empty one, then both empty rules trimmed.
            Assert.Equal(3, legacy.Filters.Count);
            Assert.Empty(model.RecursiveSets);
            Assert.Equal(new[] { "A" }, model.Filters.Select(f => f.Criteria));
            // Only Mark A remains, so both A items pass whatever their width.
            Assert.Equal(new[] { "A10", "A5" }, Selected(Recursive(model)));
        }

        [Fact]
        public void ASetWithoutRulesOfItsOwnTakesItsNameAndFiltersFromItsChild()
        {
            // The top set's only rule is empty, so everything it selects comes from its Or child.
            var model = new RecursiveFilterSetModel
            {
                BooleanOperation = FilterBooleanOperation.And,
                Filters = new List<PersistedFilterWithBooleanOperation> { None() },
                RecursiveSets = new List<RecursiveFilterSetModel>
                {
                    new RecursiveFilterSetModel
                    {
                        BooleanOperation = FilterBooleanOperation.Or,
                        Filters = new List<PersistedFilterWithBooleanOperation> { Rule("Mark", "A"), Rule("Mark", "C") },
                        RecursiveSets = new List<RecursiveFilterSetModel>()
                    }
                }
            };

            Assert.True(model.HasFilters());
            // The active name joins the child's criteria with a semicolon and a space.
            Assert.Equal("A; C", model.GetActiveFilterName());
            // Mark A Or Mark C keeps A10, C10 and A5, in the shared items' order.
            Assert.Equal(new[] { "A10", "C10", "A5" }, Selected(Recursive(model)));
        }

        [Fact]
        public void TheScreenIsGivenThreeRuleSlotsOnlyWhereTheSetIsFlatOrOneRuleDeep()
        {
            var flat = new RecursiveFilterSetModel { Filters = { Rule("Mark", "A") }, RecursiveSets = new List<RecursiveFilterSetModel>() };
            // A flat set with one rule is padded to three slots, while its own list still holds
            // only one real rule.
            Assert.Equal(3, RecursiveFilterSetModel.FixModelFor3Filters(flat).Filters.Count);
            Assert.Equal(1, flat.Filters.Count(f => !f.IsEmpty()));

            var nested = new RecursiveFilterSetModel
            {
                Filters = { Rule("Mark", "A") },
                RecursiveSets = new List<RecursiveFilterSetModel> { new RecursiveFilterSetModel { Filters = { Rule("Mark", "B") } } }
            };
            // With a child set the result has two slots, and adding a second rule to the child
            // keeps it at two.
            Assert.Equal(2, RecursiveFilterSetModel.FixModelFor3Filters(nested).Filters.Count);

            nested.RecursiveSets[0].Filters.Add(Rule("Mark", "C"));
            Assert.Equal(2, RecursiveFilterSetModel.FixModelFor3Filters(nested).Filters.Count);
        }
    }
}
