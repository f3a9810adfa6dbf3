/*
 * Turns the first three persisted rules of an IFilters into one element filter. Each rule is
 * converted to a ParameterValueFilter, and a null result drops that rule. A single surviving rule
 * is returned as is, several are combined in composition filters built by
 * CompositionElementFilterFactory, and no survivors give an EmptyFilter.
 */
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.BimCore.Filtering.ParameterFilters;
using System;
using System.Collections.Generic;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Model;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class FilteringRulesConverterToFilter<TElement, TParameter>
    {
        /// <summary>
        /// Rule 0's BooleanOperation joins rule 0 with the rest, and rule 1's joins rules 1 and 2.
        /// All three give f1 op0 (f2 op1 f3), f1 and f3 give f1 op0 f3, and f2 and f3 give f2 op1
        /// f3.
        /// </summary>
        public static IFilter<TElement> ConstructFilter(IFilters filterRules, List<IFilterBy<TElement, TParameter, object>> availableFilters)
        {
            // Any exception, including an index error when fewer than three rules are stored, ends
            // in the EmptyFilter return below.
            try
            {
                ParameterValueFilter<TElement, TParameter> filter1 = PersitedFilterWithBooleanOperationManager<TElement, TParameter>.ConvertToParameterValueFilter(availableFilters, filterRules.Filters[0]);
                ParameterValueFilter<TElement, TParameter> filter2 = PersitedFilterWithBooleanOperationManager<TElement, TParameter>.ConvertToParameterValueFilter(availableFilters, filterRules.Filters[1]);
                ParameterValueFilter<TElement, TParameter> filter3 = PersitedFilterWithBooleanOperationManager<TElement, TParameter>.ConvertToParameterValueFilter(availableFilters, filterRules.Filters[2]);

                if (filter1 != null || filter2 != null || filter3 != null)
                {
                    if (filter1 != null && filter2 == null && filter3 == null)
                        return filter1;
                    if (filter2 != null && filter1 == null && filter3 == null)
                        return filter2;
                    if (filter3 != null && filter1 == null && filter2 == null)
                        return filter3;

                    IFactory<ICompositionFilter<TElement>, FilterBooleanOperation> compositionFactory = new CompositionElementFilterFactory<TElement>();

                    ICompositionFilter<TElement> compositionFilter = null;
                    if (filter1 != null)
                    {
                        compositionFilter = compositionFactory.Construct(filterRules.Filters[0].BooleanOperation);
                        compositionFilter.Filters.Add(filter1);

                        if (filter2 != null && filter3 == null)
                        {
                            compositionFilter.Filters.Add(filter2);
                        }
                        else if (filter2 == null)
                        {
                            // filter2 is null here, and filter1 alone would already have been
                            // returned above, so filter3 is non-null.
                            compositionFilter.Filters.Add(filter3);
                        }
                        else
                        {
                            ICompositionFilter<TElement> secondAndThirdFilter = compositionFactory.Construct(filterRules.Filters[1].BooleanOperation);
                            secondAndThirdFilter.Filters.Add(filter2);
                            secondAndThirdFilter.Filters.Add(filter3);
                            compositionFilter.Filters.Add(secondAndThirdFilter);
                        }
                    }
                    else
                    {
                        // Reached only when filter1 is null, which with two or more survivors
                        // means filter2 and filter3 are both set; rule 1's operation joins them.
                        compositionFilter = compositionFactory.Construct(filterRules.Filters[1].BooleanOperation);
                        compositionFilter.Filters.Add(filter2);
                        compositionFilter.Filters.Add(filter3);
                    }

                    return compositionFilter;
                }
            }
            catch (Exception)
            {
            }
            return new EmptyFilter<TElement>();
        }
    }
}
