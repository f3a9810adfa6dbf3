/*
 * Translates between a filter view model's live selection and its persisted rule form, in both
 * directions. Convert reads the current filter, criteria, search term and boolean operation into a
 * PersistedFilterWithBooleanOperation. SetValuesByConfig pushes such a rule back into a view model
 * and falls back to the first available choices when the saved filter is unknown. The three-slot
 * overloads apply the same conversions to Filter1, Filter2 and Filter3 by positions 0, 1 and 2.
 * ConvertToParameterValueFilter instead turns a saved rule straight into a ParameterValueFilter,
 * using a list of available filters rather than a view model.
 */
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.BimCore.Filtering.ParameterFilters;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.ValueProviders.Implementations;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class PersitedFilterWithBooleanOperationManager<TElement, TParameter>
    {
        /// <summary>
        /// The search term is stored twice: once as entered, and once converted by the current
        /// filter's to-API converter, with a null conversion stored as an empty string.
        /// </summary>
        public static PersistedFilterWithBooleanOperation Convert(
            FilterVmModelExtended<TElement, TParameter, object> filterBy)
        {
            PersistedFilterWithBooleanOperation? fo = null;

            try
            {
                fo = new PersistedFilterWithBooleanOperation()
                {
                    FilterByGuid = filterBy.CurrentFilter.Guid,
                    FilterCriteriaGuid = filterBy.CurrentCriteria.Guid,
                    Criteria = filterBy.CurrentSearchTerm,
                    CriteriaApi = filterBy.CurrentFilter.CriteriaValueConverterToApi.Convert(filterBy.CurrentSearchTerm, true)
                        ?.ToString() ?? "",
                    BooleanOperation = filterBy.CurrentBooleanOperation
                };
            }
            catch
            {
                // Any exception while reading the view model, such as a null current filter,
                // yields the same empty rule that GetNone returns, with no criteria or operation
                // set.
                fo = new PersistedFilterWithBooleanOperation()
                {
                    FilterByGuid = FilterByConstants.EmptyFilterByGuid,
                    FilterCriteriaGuid = CriteriaComparersConstants.EmptyCriteriaComparerGuid,
                };
            }

            return fo;
        }

        public static PersistedFilterWithBooleanOperation GetNone()
        {
            return new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = FilterByConstants.EmptyFilterByGuid,
                FilterCriteriaGuid = CriteriaComparersConstants.EmptyCriteriaComparerGuid,
            };
        }

        /// <summary>
        /// Returns false only when a rule is given but its filter guid is not among
        /// AvailableFilters; a null rule changes nothing but the loaded flag and still returns
        /// true.
        /// </summary>
        public static bool SetValuesByConfig(FilterVmModelExtended<TElement, TParameter, object> filterVm,
            PersistedFilterWithBooleanOperation? filterRule)
        {
            var applied = true;

            if (filterRule != null && filterVm.AvailableFilters.Any(x => x.Guid == filterRule.FilterByGuid))
            {
                filterVm.CurrentFilter =
                    filterVm.AvailableFilters.Find(x => x.Guid == filterRule.FilterByGuid);

                filterVm.CurrentCriteria = filterVm.AvailableCriterias.Any(x => x.Guid == filterRule.FilterCriteriaGuid)
                    ? filterVm.AvailableCriterias.Find(x => x.Guid == filterRule.FilterCriteriaGuid)
                    : filterVm.AvailableCriterias.First();
                // The saved search term is restored, converted back from API form, only when the
                // saved criteria guid exists; otherwise the term is cleared, because the criteria
                // fell back to the first one.
                if (filterVm.AvailableCriterias.Any(x => x.Guid == filterRule.FilterCriteriaGuid))
                {
                    filterVm.CurrentSearchTerm = filterVm.CurrentFilter.CriteriaValueConverterFromApi
                        .Convert(filterRule.CriteriaApi, true)?.ToString() ?? "";
                }
                else
                {
                    filterVm.CurrentSearchTerm = "";
                }

                filterVm.CurrentBooleanOperation = filterRule.BooleanOperation;

                filterVm.CheckIfSearchCriteriasAreAvailable();
            }
            else if (filterRule != null)
            {
                // Unknown filter guid: the view model is reset to its first filter and first
                // criteria with an empty term; First throws if AvailableFilters is empty.
                filterVm.CurrentFilter = filterVm.AvailableFilters.First();
                filterVm.CurrentCriteria = filterVm.AvailableCriterias?.First();
                filterVm.CurrentSearchTerm = "";
                applied = false;
            }

            if (filterVm is not null)
            {
                filterVm.Lodaded = true;
            }

            return applied;
        }

        public static ParameterValueFilter<TElement, TParameter>? ConvertToParameterValueFilter(
            List<IFilterBy<TElement, TParameter, object>> availableFilters,
            PersistedFilterWithBooleanOperation persistedFilter)
        {
            // A rule is usable only if both guids differ from those of the empty filter and the
            // empty comparer, the filter is in the list, it has a value provider and it owns the
            // saved criteria; otherwise null is returned.
            var hasFilterByGuid = persistedFilter.FilterByGuid != new EmptyFilterBy<TElement, TParameter>().Guid;
            var hasCriteriaGuid =
                persistedFilter.FilterCriteriaGuid != new EmptyCriteriaComparer<TElement, TParameter>().Guid;
            var foundFilter = availableFilters.FirstOrDefault(x => x.Guid == persistedFilter.FilterByGuid);
            var filterExists = foundFilter is not null;
            if (hasFilterByGuid && hasCriteriaGuid && filterExists)
            {
                var filterBy = availableFilters.Find(x => x.Guid == persistedFilter.FilterByGuid);

                if (filterBy.ValueProvider != null &&
                    filterBy.Criterias.Any(x => x.Guid == persistedFilter.FilterCriteriaGuid))
                {
                    // The criteria goes in exactly as stored, in its API form, with the comparer
                    // looked up by the saved criteria guid.
                    return new ParameterValueFilter<TElement, TParameter>()
                    {
                        Criteria = persistedFilter.CriteriaApi,
                        CriteriaValueConverterToApi = new EmptyValueConverter(),
                        ValueProvider = filterBy.ValueProvider ?? new EmptyValueProvider<TElement, TParameter, object>(),
                        CriteriaComparer = filterBy.Criterias.Find(x =>
                            x.Guid == persistedFilter.FilterCriteriaGuid),
                    };
                }
            }

            return null;
        }

        public static void SetValuesByConfig(FilteringBy3ViewModel<TElement, TParameter, object> filteringVm,
            FilteringRules? filterRules)
        {
            // Slots are matched by position; with null rules each slot receives null and only gets
            // its loaded flag set. Filters must hold at least three entries when rules are
            // present.
            SetValuesByConfig(filteringVm.Filter1, filterRules?.Filters?[0]);
            SetValuesByConfig(filteringVm.Filter2, filterRules?.Filters?[1]);
            SetValuesByConfig(filteringVm.Filter3, filterRules?.Filters?[2]);
        }

        public static FilteringRules Convert(FilteringBy3ViewModel<TElement, TParameter, object> filteringVm)
        {
            // The indexed initializer writes into the Filters collection that FilteringRules
            // already holds rather than creating a new one, so that collection must have at least
            // three slots.
            return new FilteringRules()
            {
                Filters =
                {
                    [0] = Convert(filteringVm.Filter1),
                    [1] = Convert(filteringVm.Filter2),
                    [2] = Convert(filteringVm.Filter3)
                }
            };
        }
    }
}
