/*
 * Sets up a filter screen with exactly three rule slots. Each slot is a FilterVmModelExtended that
 * starts non-null, and all three are filled with the same choice of filter-bys.
 */
using System.Collections.Generic;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// The fixed three-rule filter screen.
    /// </summary>
    public class FilteringBy3ViewModel<T, TSource, TValue>
    {
        public FilterVmModelExtended<T, TSource, TValue> Filter1 { get; set; } = new FilterVmModelExtended<T, TSource, TValue>();
        public FilterVmModelExtended<T, TSource, TValue> Filter2 { get; set; } = new FilterVmModelExtended<T, TSource, TValue>();
        public FilterVmModelExtended<T, TSource, TValue> Filter3 { get; set; } = new FilterVmModelExtended<T, TSource, TValue>();

        /// <summary>
        /// A screen whose three rules each offer the given filter-bys.
        /// </summary>
        public static FilteringBy3ViewModel<T, TSource, TValue> ConstructFilteringViewModel(List<IFilterBy<T, TSource, TValue>> availableFilters)
        {
            var viewModel = new FilteringBy3ViewModel<T, TSource, TValue>();
            // The same list reference is passed to each of the three slots. A null list is passed
            // on unchanged, because nothing here checks for it.
            viewModel.Filter1.AvailableFilters = availableFilters;
            viewModel.Filter2.AvailableFilters = availableFilters;
            viewModel.Filter3.AvailableFilters = availableFilters;
            return viewModel;
        }
    }
}
