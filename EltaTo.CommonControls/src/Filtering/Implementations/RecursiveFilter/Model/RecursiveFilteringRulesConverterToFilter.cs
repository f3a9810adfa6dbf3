/*
 * Converts a filter-set tree into nested composition filters, one per node. Each node's
 * composition uses the node's BooleanOperation and holds the converted ParameterValueFilters of
 * its rules, followed by the filters built from its child sets.
 */
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.BimCore.Filtering.ParameterFilters;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Repository.Data.Factory.Interfaces;
using System;
using System.Collections.Generic;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model
{
    public static class RecursiveFilteringRulesConverterToFilter<TElement, TParameter>
    {
        /// <summary>
        /// A rule whose conversion gives null is skipped, and a node with no usable rules or
        /// children still yields its composition. An exception at any level is caught at that level
        /// and replaced by an EmptyFilter. A failing child therefore becomes an EmptyFilter entry
        /// in its parent, while its siblings are kept.
        /// </summary>
        public static IFilter<TElement> ConstructRecursiveFilter(RecursiveFilterSetModel model,
            List<IFilterBy<TElement, TParameter, object>> availableFilters,
            ICompositionFilter<TElement> filterComposition = null)
        {
            try
            {
                IFactory<ICompositionFilter<TElement>, FilterBooleanOperation> fFactory = new CompositionElementFilterFactory<TElement>();
                filterComposition = fFactory.Construct(model.BooleanOperation);

                foreach (PersistedFilterWithBooleanOperation filter in model.Filters)
                {
                    ParameterValueFilter<TElement, TParameter> parameterFilter =
                        PersitedFilterWithBooleanOperationManager<TElement, TParameter>.ConvertToParameterValueFilter(availableFilters, filter);
                    if (parameterFilter != null)
                    {
                        filterComposition.Filters.Add(parameterFilter);
                    }
                }

                if (model.RecursiveSets != null)
                {
                    foreach (RecursiveFilterSetModel set in model.RecursiveSets)
                    {
                        IFilter<TElement> filter = ConstructRecursiveFilter(set, availableFilters, filterComposition);
                        filterComposition.Filters.Add(filter);
                    }
                }
                
                return filterComposition;
            }
            catch (Exception)
            {
            }
            return new EmptyFilter<TElement>();
        }
    }
}
