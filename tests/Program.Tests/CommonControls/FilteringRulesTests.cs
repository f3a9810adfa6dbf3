/*
 * Tests how saved FilteringRules become a filter over the four shared items. ConstructFilter joins
 * up to three persisted rules by their boolean operations and drops rules it cannot resolve
 * against Available. When nothing usable is left, it falls back to an EmptyFilter that keeps
 * everything. Other tests check the per-rule conversion through the manager, the uid that
 * identifies a rule, and the round trip between a saved rule and its view model.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Filtering.ParameterFilters;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using Xunit;
using static Program.Tests.CommonControls.Rules;

namespace Program.Tests.CommonControls
{
    public class FilteringRulesTests
    {
        /// <summary>
        /// Kept items stay in array order, so expected arrays list them as A10, B10, C10, A5 with
        /// the rejected ones left out.
        /// </summary>
        private static string[] Selected(IFilter<Item> filter)
            => Items.Where(filter.Belongs).Select(x => $"{x.Values["Mark"]}{x.Values["Width"]}").ToArray();

        [Fact]
        public void SavedRulesJoinedByAndThenOrSelectTheRightItems()
        {
            // Width = 10 AND (Mark = A OR Mark = B)
            var rules = new FilteringRules
            {
                Filters = new List<PersistedFilterWithBooleanOperation>
                {
                    Rule("Width", "10", FilterBooleanOperation.And),
                    Rule("Mark", "A", FilterBooleanOperation.Or),
                    Rule("Mark", "B"),
                }
            };

            // Width 10 keeps A10, B10 and C10; the Or pair on Mark keeps A10, B10 and A5; their
            // intersection is A10 and B10.
            var filter = FilteringRulesConverterToFilter<Item, string>.ConstructFilter(rules, Available);

            Assert.Equal(new[] { "A10", "B10" }, Selected(filter));
        }

        [Fact]
        public void MissingRulesLeaveTheOthersOnTheirOwnOrJoinedBySlotTwo()
        {
            // The indexer initializer only works because a new FilteringRules already holds three
            // slots; setting index 2 on a shorter list would throw.
            var single = new FilteringRules { Filters = { [0] = None(), [1] = Rule("Mark", "C"), [2] = None() } };
            var filter = FilteringRulesConverterToFilter<Item, string>.ConstructFilter(single, Available);
            // With one real rule, the converter returns that rule's own ParameterValueFilter
            // rather than a combined filter.
            Assert.IsType<ParameterValueFilter<Item, string>>(filter);
            Assert.Equal(new[] { "C10" }, Selected(filter));

            // Without rule 1, rules 2 and 3 are joined by the operation of slot 2.
            var lastTwo = new FilteringRules { Filters = { [0] = None(), [1] = Rule("Mark", "A", FilterBooleanOperation.Or), [2] = Rule("Width", "5") } };
            // Mark A Or Width 5 keeps both A items; no item has width 5 with another mark, so
            // nothing else passes.
            Assert.Equal(new[] { "A10", "A5" }, Selected(FilteringRulesConverterToFilter<Item, string>.ConstructFilter(lastTwo, Available)));
        }

        [Fact]
        public void NothingUsableOrTooFewSlotsGiveTheFilterThatKeepsEverything()
        {
            var blank = new FilteringRules();
            Assert.False(blank.HasFilters());
            // A fresh instance reports no filters, and the converter gives the keep-everything
            // EmptyFilter.
            Assert.IsType<EmptyFilter<Item>>(FilteringRulesConverterToFilter<Item, string>.ConstructFilter(blank, Available));

            // A rule whose filter-by is no longer offered is dropped.
            var unknown = new FilteringRules { Filters = { [0] = Rule("Height", "3") } };
            Assert.True(unknown.HasFilters());
            // HasFilters still counts the Height rule, yet no filter-by has Guid by-Height, so all
            // four items pass.
            Assert.Equal(4, Selected(FilteringRulesConverterToFilter<Item, string>.ConstructFilter(unknown, Available)).Length);

            var twoSlots = new FilteringRules { Filters = new List<PersistedFilterWithBooleanOperation> { Rule("Mark", "A"), Rule("Mark", "B") } };
            // A list of only two slots is not enough, so even two valid rules give the
            // EmptyFilter.
            Assert.IsType<EmptyFilter<Item>>(FilteringRulesConverterToFilter<Item, string>.ConstructFilter(twoSlots, Available));
        }

        [Fact]
        public void ARuleBecomesAFilterOnlyWhenItsFilterByStillOffersItsComparer()
        {
            // The cast gives the lambda a delegate type so that var can hold it.
            var convert = (System.Func<PersistedFilterWithBooleanOperation, ParameterValueFilter<Item, string>>)(rule =>
                PersitedFilterWithBooleanOperationManager<Item, string>.ConvertToParameterValueFilter(Available, rule));

            var filter = convert(Rule("Mark", "B"));
            Assert.NotNull(filter);
            Assert.Equal(new[] { "B10" }, Selected(filter));

            var otherComparer = Rule("Mark", "B");
            otherComparer.FilterCriteriaGuid = "greater-than";
            // The filter-by exists but offers only the equals comparer, so a rule naming another
            // comparer converts to null, as the empty rule does.
            Assert.Null(convert(otherComparer));
            Assert.Null(convert(None()));
            Assert.True(None().IsEmpty());
        }

        [Fact]
        public void TheOperationIsPartOfARulesKeyAndTheApiFormWinsOverTheText()
        {
            var and = Rule("Mark", "A", FilterBooleanOperation.And);
            var or = Rule("Mark", "A", FilterBooleanOperation.Or);
            Assert.NotEqual(and.GetUid(), or.GetUid());

            var rule = Rule("Width", "10");
            rule.Criteria = "10 mm";
            // The uid is built from the filter-by Guid, the comparer Guid, CriteriaApi and the
            // operation, so changing Criteria alone leaves it unchanged.
            Assert.Equal("by-Width-equals-10-And", rule.GetUid());
        }

        [Fact]
        public void ASavedRuleIsRestoredIntoItsViewModelOnlyWhileItsFilterByIsStillOffered()
        {
            var rule = Rule("Width", "10", FilterBooleanOperation.Or);
            var vm = new FilterVmModelExtended<Item, string, object> { AvailableFilters = Available };

            Assert.True(PersitedFilterWithBooleanOperationManager<Item, string>.SetValuesByConfig(vm, rule));
            Assert.Equal(("by-Width", EqualsComparer.Id, "10", FilterBooleanOperation.Or),
                (vm.CurrentFilter.Guid, vm.CurrentCriteria.Guid, vm.CurrentSearchTerm, vm.CurrentBooleanOperation));
            // Converting the filled view model back gives a rule with the same uid, so a save and
            // restore keeps everything the uid covers.
            Assert.Equal(rule.GetUid(), PersitedFilterWithBooleanOperationManager<Item, string>.Convert(vm).GetUid());

            // A filter-by no longer offered falls back to the first one, with an empty search term.
            var stale = new FilterVmModelExtended<Item, string, object> { AvailableFilters = Available };
            // False reports that the rule could not be applied, yet the view model is still marked
            // loaded and left on the first available filter-by.
            Assert.False(PersitedFilterWithBooleanOperationManager<Item, string>.SetValuesByConfig(stale, Rule("Height", "3")));
            Assert.Equal(("by-Mark", ""), (stale.CurrentFilter.Guid, stale.CurrentSearchTerm));
            Assert.True(stale.Lodaded);

            // A view model that cannot be read is saved as the empty rule.
            Assert.True(PersitedFilterWithBooleanOperationManager<Item, string>.Convert(new FilterVmModelExtended<Item, string, object>()).IsEmpty());
        }
    }
}
