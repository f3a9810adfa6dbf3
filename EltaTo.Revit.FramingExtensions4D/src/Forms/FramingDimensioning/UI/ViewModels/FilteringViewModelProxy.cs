/*
 * Binds the filter-editing view model to a PersistedFilterWithBooleanOperation, so that edits in
 * the filter window are written straight into that stored filter. The property setters copy the
 * chosen filter's Guid, the criteria's Guid, the boolean operation and the criteria text onto
 * _filter, and also convert the text to an API form when a converter is present. Init must be
 * called after construction: it sets AvailableFilters, either from the caller or from the
 * repository by category. FillFilterFields then selects the stored filter, criteria and value, and
 * hides the boolean-operation control when asked.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Repository.Repositories.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// This class will make it possible to fill the filter window with the data of the given filter.
    /// </summary>
    public class FilteringViewModelProxy : FilterVmModel<Element, Parameter, object>
    {
        private readonly PersistedFilterWithBooleanOperation _filter;
        private readonly IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;
        /// <summary>
        /// Category passed to the repository when Init receives no list.
        /// </summary>
        private readonly long _categoryId;
        private readonly bool _booleanOperationIsVisible;

        /// <summary>
        /// The current Filter Condition criteria value displayed in the filter.
        /// </summary>
        /// <value>
        /// The name of the current criteria.
        /// </value>
        public string CurrentSearchTerm
        {
            get
            {
                return _filter.Criteria;
            }
            set
            {
                var newValue = value;

                try
                {
                    // Conversion is skipped only when both the stored API value and the new value
                    // are null. If the converter throws, the exception is swallowed: CriteriaApi
                    // keeps its old value while Criteria still takes the new text.
                    if (_filter.CriteriaApi != null || value != null)
                    {
                        _filter.CriteriaApi = CurrentFilter?.CriteriaValueConverterToApi?.Convert(newValue, true).ToString();
                    }
                }
                catch
                { }

                _filter.Criteria = newValue;
                var oldValueCopy = "";
                SetProperty(ref oldValueCopy, value, nameof(CurrentSearchTerm));
            }
        }

        public override ICriteriaComparer<Element, Parameter, object> CurrentCriteria
        {
            get => base.CurrentCriteria;
            set
            {
                // A null selection leaves the stored Guid untouched, so the persisted criteria
                // survives a lookup that finds nothing.
                if (value != null)
                {
                    _filter.FilterCriteriaGuid = value.Guid;
                }

                base.CurrentCriteria = value;
            }
        }


        /// <summary>
        /// The current boolean operation.
        /// </summary>
        /// <value>
        /// The current boolean operation.
        /// </value>
        public FilterBooleanOperation CurrentBooleanOperation
        {
            get => _filter.BooleanOperation;
            set => _filter.BooleanOperation = value;
        }

        public IFilterBy<Element, Parameter, object> CurrentFilter
        {
            get => base.CurrentFilter;
            set

            {
                // As with the criteria, a null selection keeps the stored filter Guid.
                if (value != null)
                {
                    _filter.FilterByGuid = value.Guid;
                }

                base.CurrentFilter = value;
            }
        }

        public FilteringViewModelProxy()
        {
        }

        public FilteringViewModelProxy(PersistedFilterWithBooleanOperation filter, long categoryId, bool booleanOperationIsVisible = true,
            IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository = null)
        {
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            _categoryId = categoryId;
            _booleanOperationIsVisible = booleanOperationIsVisible;
            _filter = filter;
        }

        /// <summary>
        /// Initializes the specified available filters.
        /// </summary>
        /// <param name="availableFilters">Optional available filters.</param>
        public void Init(List<IFilterBy<Element, Parameter, object>> availableFilters = null)
        {
            // A caller-supplied list is used as is; otherwise the filters are fetched for the
            // category from the repository given to the constructor.
            if (availableFilters != null)
            {
                AvailableFilters = availableFilters;
            }
            else
            {
                AvailableFilters = _availableParameterFiltersRepository.GetForCatagory(_categoryId);
            }

            FillFilterFields();
        }

        private void FillFilterFields()
        {
            // An exact Guid match is tried first. Failing that, the code takes a filter whose Guid
            // extends the stored one with a dash; for example, stored "abc" matches "abc-2".
            CurrentFilter = AvailableFilters
                .Find(x => x.Guid == _filter.FilterByGuid);

            if (CurrentFilter == null)
            {
                CurrentFilter = AvailableFilters.FirstOrDefault(x => x.Guid.StartsWith(_filter.FilterByGuid + "-"));
            }

            // CurrentFilter is assigned before this lookup, so AvailableCriterias is read only
            // after the filter selection has been made.
            CurrentCriteria = AvailableCriterias
                .Find(x => x.Guid == _filter.FilterCriteriaGuid);

            var criteriaValue = _filter.Criteria;

            // A stored API-form value is converted back for display and takes precedence over
            // Criteria. If there is no filter or no converter, the null-conditional chain yields
            // null.
            if (_filter.CriteriaApi != null)
            {
                criteriaValue = CurrentFilter?.CriteriaValueConverterFromApi?.Convert(_filter.CriteriaApi, true).ToString();
            }

            // Going through the setter writes the display value back into Criteria and derives
            // CriteriaApi from it again.
            CurrentSearchTerm = criteriaValue;

            CurrentBooleanOperation = _filter.BooleanOperation;

            // The control is only ever collapsed here; when the flag is true, the base's
            // visibility is left as it is.
            if (!_booleanOperationIsVisible)
            {
                BooleanOperationVisibility = Visibility.Collapsed;
            }
        }
    }
}
